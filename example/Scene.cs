using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the level in code, as the editor's scene would: the player, the zombie spawner with its
/// inactive prefab and paths, the walking zombies of EnemyAI and EnemyAI1, and their targets.
/// </summary>
public static class Scene
{
    public static readonly AudioClip Die = new AudioClip { name = "die" };
    public static readonly AudioClip Attack = new AudioClip { name = "attack" };
    public static readonly AudioClip GetHit = new AudioClip { name = "get hit" };
    public static readonly AudioClip[] ZombieSounds =
    {
        GetHit, new AudioClip { name = "idle" }, Attack, Die
    };

    public static GameObject Player(int zombiesInRound)
    {
        var player = new GameObject("Player");
        player.AddComponent<MSPFps>();
        player.AddComponent<PlayerPosiToGenerateZombie>().zombiesInRound = zombiesInRound;
        player.AddComponent<Achievements>();
        return player;
    }

    public static GameObject Child(string name, Transform parent, Vector3 position)
    {
        var child = new GameObject(name);
        child.transform.position = position;
        child.transform.parent = parent;
        return child;
    }

    /// <summary>A path: an empty object whose children are its route points, in order.</summary>
    public static Transform Path(string name, params Vector3[] points)
    {
        var path = new GameObject(name).transform;
        for (int i = 0; i < points.Length; i++)
        {
            Child(name + " point " + i, path, points[i]);
        }
        return path;
    }

    public static InstantiatingZambie Spawner(GameObject player, params Transform[] paths)
    {
        var prefab = new GameObject("Zombie");
        prefab.SetActive(false);
        var ai = prefab.AddComponent<ZombieAI>();
        ai.enemyState = ZombieAI.EnemyState.WALK;
        ai.health = 100;
        ai.attackRate = 2;
        ai.attackAgainTime = 1;
        ai.destanceFromPlayer = 2;
        ai.followSpeed = 6;
        ai.DieSound = Die;
        ai.AttackSound = Attack;
        ai.GetHitSound = GetHit;
        ai.leftHand = Child("Left hand", prefab.transform, new Vector3(-0.5f, 1, 0));
        ai.righHand = Child("Right hand", prefab.transform, new Vector3(0.5f, 1, 0));
        Child("Head", prefab.transform, new Vector3(0, 2, 0));
        prefab.AddComponent<NavMeshAgent>().speed = 2;
        prefab.AddComponent<Animator>();
        prefab.AddComponent<AudioSource>();
        prefab.AddComponent<Collider>();

        var spawner = new GameObject("Spawner").AddComponent<InstantiatingZambie>();
        spawner.Zombie = new[] { prefab.transform };
        spawner.waypoints = paths;
        spawner.player = player.transform;
        spawner.playerForCarRound = player;
        return spawner;
    }

    /// <summary>Spawns as the level does and returns the new zombie.</summary>
    public static ZombieAI Spawn(InstantiatingZambie spawner)
    {
        spawner.Instantiating(spawner.player.position, spawner.player.position);
        return Object.FindObjectsOfType<ZombieAI>().Last();
    }

    /// <summary>Does the engine's part: runs frames of 0.05 s for the given time, calling eachFrame after each.</summary>
    public static void Run(float seconds, Action eachFrame = null)
    {
        for (float end = Time.time + seconds - 0.01f; Time.time < end;)
        {
            Engine.RunFrame(0.05f);
            eachFrame?.Invoke();
        }
    }

    /// <summary>
    /// A zombie of EnemyAI or EnemyAI1 with its "Zombie" child (legacy Animation and Animator), its
    /// own blood sprite and a target to walk to.
    /// </summary>
    public static T Enemy<T>(GameObject player, Vector3 start, Vector3 target, int health) where T : MonoBehaviour, new()
    {
        var body = new GameObject(typeof(T).Name);
        body.transform.position = start;
        var model = Child("Zombie", body.transform, start);
        model.AddComponent<Animation>();
        model.AddComponent<Animator>();
        body.AddComponent<AudioSource>();
        body.AddComponent<Rigidbody>();
        body.AddComponent<Collider>();
        dynamic enemy = body.AddComponent<T>();
        enemy.target = new GameObject(typeof(T).Name + " target").transform;
        enemy.target.position = target;
        enemy.speed = 2;
        enemy.health = health;
        enemy.Player = player.transform;
        enemy.ZombieSounds = ZombieSounds;
        enemy.blood = new GameObject("Blood").AddComponent<SpriteRenderer>();
        return enemy;
    }
}
