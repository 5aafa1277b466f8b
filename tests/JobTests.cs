/*
 * Checks one job of the game's scripts per fact, each on a fresh scene built with Scene's helpers.
 * Each fact advances time with Scene.Run in frames of 0.05 s and asserts on positions, counters,
 * animation triggers and the clips sent to AudioSource. Timings are read across frame boundaries;
 * for example Run(3.9) ends at the first frame where Time.time reaches start + 3.89. Several facts
 * first read the player's MSPFps counters or PlayerPrefs, then drive a zombie into the next state
 * by calling HitBody or HitHead or by setting zombieState.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test for each job that the scripts do, on the scene as the example builds it.</summary>
public class JobTests : SceneTest
{
    [Fact]
    public void ProgressAddsToPlayerPrefs()
    {
        var achievements = Scene.Player(1).GetComponent<Achievements>();
        achievements.AddCashAndXp(100, 40);
        achievements.AddCashAndXp(50, 10);
        achievements.SubtractCash(30);
        achievements.AddRank(2);
        // 100 + 50 - 30 = 120 cash and 40 + 10 = 50 xp; the rank is 2 on an empty store.
        Assert.Equal(new[] { 120f, 50f, 2f }, new[] { "cash", "xp", "rank" }.Select(PlayerPrefs.GetFloat));
    }

    [Fact]
    public void SpawnedZombieGetsPlayerAndPathBeforeItsStart()
    {
        var player = Scene.Player(1);
        var spawner = Scene.Spawner(player, PathA());
        AudioListener.pause = true;
        // One frame runs the spawner's Start, which must clear the pause.
        Scene.Run(0.05f);
        Assert.False(AudioListener.pause);

        var zombie = Scene.Spawn(spawner);
        // A different ZombieAI from the prefab's proves that a clone was made.
        Assert.NotSame(spawner.Zombie[0].GetComponent<ZombieAI>(), zombie);
        Assert.Equal(new Vector3(0, 0, 12), zombie.transform.position);
        Assert.Same(player.transform, zombie.player);
        // One frame runs the zombie's Start, which takes the path's 3 points and heads for the
        // second one, (0, 0, 8).
        Scene.Run(0.05f);
        Assert.Equal(3, zombie.points.Length);
        Assert.Equal(new Vector3(0, 0, 8), zombie.GetComponent<NavMeshAgent>().destination);
    }

    [Fact]
    public void ZombieWalksItsPathThenTurnsAndAttacks()
    {
        var zombie = Scene.Spawn(Scene.Spawner(Scene.Player(1), PathA()));
        // At speed 2 each 4-unit leg, 12 to 8 and then 8 to 4, takes 2 s, so after 3 s it is on
        // the second leg.
        Scene.Run(3);
        Assert.Equal(ZombieAI.EnemyState.WALK, zombie.enemyState);
        Assert.Equal(new Vector3(0, 0, 4), zombie.agent.destination);
        Scene.Run(3);
        Assert.Equal(ZombieAI.EnemyState.ATTACK, zombie.enemyState);
        Assert.Equal(1, zombie.agent.stoppingDistance);
        // A stopping distance of 1 before the point at z = 4 leaves it near z = 5. Facing -z means
        // facing the player at the origin.
        Assert.InRange(zombie.transform.position.z, 4.9f, 5f);
        Assert.True(zombie.transform.forward.z < -0.99f);
        Assert.Equal(new[] { "Walk_4", "idle_1", "Attack_1" }, zombie.GetComponent<Animator>().triggers.Distinct());
    }

    [Fact]
    public void CarRoundZombieChasesThePlayer()
    {
        var spawner = Scene.Spawner(Scene.Player(1), PathA());
        spawner.isCarRound = true;
        var zombie = Scene.Spawn(spawner);
        Scene.Run(0.05f);
        // After one frame the chaser runs at followSpeed 6 with acceleration 50 toward the
        // player's position.
        Assert.Equal((6f, 50f), (zombie.agent.speed, zombie.agent.acceleration));
        Assert.Equal(spawner.player.position, zombie.agent.destination);
        Scene.Run(7);
        Assert.Contains("Attack_1", zombie.GetComponent<Animator>().triggers);
        Assert.Equal(2, zombie.GetComponent<AudioSource>().played.Count(clip => clip == Scene.Attack));

        // One spawned within reach attacks from its first frame.
        spawner.waypoints = new[] { Scene.Path("Near", new Vector3(0, 0, 1)) };
        // Its only point, (0, 0, 1), is 1 unit from the player at the origin, inside the
        // destanceFromPlayer of 2 that Scene.Spawner sets.
        var near = Scene.Spawn(spawner);
        Scene.Run(0.05f);
        Assert.Equal("Attack_1", near.GetComponent<Animator>().triggers.First());
    }

    [Fact]
    public void ZombieIsShotThenDies()
    {
        var player = Scene.Player(1);
        var zombie = Scene.Spawn(Scene.Spawner(player, PathA()));
        Scene.Run(1);
        zombie.HitBody(30);
        Scene.Run(0.05f);
        // 100 - 30 = 70 health. The agent stops and both hands hide, but the state stays WALK.
        Assert.Equal((70, 0f, false), (zombie.health, zombie.agent.speed, zombie.leftHand.activeSelf || zombie.righHand.activeSelf));
        Assert.Equal(ZombieAI.EnemyState.WALK, zombie.enemyState);
        // After 1.1 s more the speed is back to 2 and both hands show again.
        Scene.Run(1.1f);
        Assert.Equal((2f, true), (zombie.agent.speed, zombie.leftHand.activeSelf && zombie.righHand.activeSelf));

        zombie.HitHead();
        Scene.Run(0.05f);
        // Child 2 is the head, the third child that Scene.Spawner adds.
        Assert.False(zombie.agent.enabled || zombie.GetComponent<Collider>().enabled || zombie.transform.GetChild(2).gameObject.activeSelf);
        // The get-hit clip comes from the body shot and the die clip from the headshot; no attack
        // clip plays, because the zombie never reached its last point.
        Assert.Equal(new[] { Scene.GetHit, Scene.Die }, zombie.GetComponent<AudioSource>().played);
        Assert.Equal("Dead_1_Falling_front", zombie.GetComponent<Animator>().triggers.Last());
        Assert.Equal(1, player.GetComponent<MSPFps>().MSPControl.totalZombieKill);
        // 0.05 + 3.9 = 3.95 s after the headshot the zombie is still found; 0.1 s later, at 4.05
        // s, it is gone, so removal falls between the two.
        Scene.Run(3.9f);
        Assert.Contains(zombie, Object.FindObjectsOfType<ZombieAI>());
        Scene.Run(0.1f);
        Assert.Empty(Object.FindObjectsOfType<ZombieAI>());
    }

    [Fact]
    public void EnemyWalksToTargetThenAttacks()
    {
        var stats = Scene.Player(1).GetComponent<MSPFps>();
        var enemy = Scene.Enemy<EnemyAI>(stats.gameObject, new Vector3(-8, 0, 0), new Vector3(-2, 0, 0), 20);
        var played = enemy.transform.Find("Zombie").GetComponent<Animation>().played;
        Scene.Run(3.5f);
        // The 6 units from x = -8 to x = -2 at speed 2 take 3 s, so 3.5 s is enough to arrive.
        Assert.Equal(enemy.target.position, enemy.transform.position);
        // Steps one frame at a time until the first damage lands, so the checks below see exactly
        // one attack.
        while (stats.MSPControl.PlayerHealth == 0)
        {
            Scene.Run(0.05f);
        }
        Assert.Contains("Walk_4", played);
        Assert.Equal("Attack_1", played.Last());
        Assert.Equal(2.78f, stats.MSPControl.PlayerHealth);
        Assert.Equal(Scene.Attack, enemy.GetComponent<AudioSource>().played.Single());
        Scene.Run(1);
        Assert.InRange(enemy.blood.color.a, 0.99f, 1.01f);

        // The count of 10 holds for EnemyAI here and for EnemyAI1 below.
        Assert.Equal(10, CyclesAfterTwoShots(() => enemy.zombieState = EnemyAI.ZombieState.Hit, played));
    }

    [Fact]
    public void EnemyIsShotThenDiesAndEndsTheRound()
    {
        var stats = Scene.Player(1).GetComponent<MSPFps>();
        var enemy = Scene.Enemy<EnemyAI>(stats.gameObject, new Vector3(-8, 0, 0), new Vector3(-2, 0, 0), 20);
        var animation = enemy.transform.Find("Zombie").GetComponent<Animation>();
        Scene.Run(1);
        enemy.zombieState = EnemyAI.ZombieState.Hit;
        Scene.Run(0.05f);
        // One Hit takes health from 20 to 10 and plays Getting_shot_1.
        Assert.Equal(("Getting_shot_1", 10), (animation.playing, enemy.health));
        Scene.Run(0.6f);
        // Within 0.6 s the enemy goes back to walking.
        Assert.Equal(EnemyAI.ZombieState.Walk, enemy.zombieState);

        enemy.zombieState = EnemyAI.ZombieState.Die;
        Scene.Run(0.05f);
        Assert.Equal("Dead_1_Falling_front", animation.playing);
        Assert.Equal(new[] { Scene.GetHit, Scene.Die }, enemy.GetComponent<AudioSource>().played);
        Assert.False(enemy.GetComponent<Collider>().enabled || enemy.GetComponent<Rigidbody>().detectCollisions);
        // A death from Die rather than a headshot adds a kill but no headshot.
        Assert.Equal((1, 0), (stats.MSPControl.totalZombieKill, stats.MSPControl.ZombieHeadShoots));
        // The mission is not reported on the frame of death; with Player(1), the single kill ends
        // the round by the end of the next 5 s.
        Assert.False(stats.MissionAccomplished);
        Scene.Run(5);
        Assert.Empty(Object.FindObjectsOfType<EnemyAI>());
        Assert.True(stats.MissionAccomplished);
    }

    [Fact]
    public void Enemy1UsesAnimatorTriggersAndItsZombieChild()
    {
        // Two zombies are needed, so one kill must not end the round.
        var stats = Scene.Player(2).GetComponent<MSPFps>();
        var found = Scene.Enemy<EnemyAI1>(stats.gameObject, new Vector3(-8, 0, 0), new Vector3(-2, 0, 0), 20);
        var assigned = Scene.Enemy<EnemyAI1>(stats.gameObject, new Vector3(8, 0, 0), new Vector3(2, 0, 0), 20);
        assigned.isNewZombie = true;
        // With isNewZombie set, the assigned Zombie child receives the triggers, and the found
        // "Zombie" child gets none, as the next asserts check.
        assigned.Zombie = Scene.Child("New zombie", assigned.transform, assigned.transform.position).AddComponent<Animator>().transform;
        Scene.Run(1);
        Assert.Equal("Walk_4", found.transform.Find("Zombie").GetComponent<Animator>().triggers.Distinct().Single());
        Assert.Empty(assigned.transform.Find("Zombie").GetComponent<Animator>().triggers);
        Assert.Equal("Walk_4", assigned.Zombie.GetComponent<Animator>().triggers.Distinct().Single());

        found.zombieState = EnemyAI1.ZombieState.HitHead;
        Scene.Run(0.05f);
        Assert.Equal("Dead_1_Falling_front", found.Zombie.GetComponent<Animator>().triggers.Last());
        // A headshot raises both totalZombieKill and ZombieHeadShoots.
        Assert.Equal((1, 1), (stats.MSPControl.totalZombieKill, stats.MSPControl.ZombieHeadShoots));
        Scene.Run(5);
        Assert.Single(Object.FindObjectsOfType<EnemyAI1>());

        var triggers = assigned.Zombie.GetComponent<Animator>().triggers;
        Assert.Equal(10, CyclesAfterTwoShots(() => assigned.zombieState = EnemyAI1.ZombieState.Hit, triggers));
        // The blood fade stops once it reaches 1; each later attack adds a single 0.1 step.
        Assert.InRange(assigned.blood.color.a, 1f, 2f);
    }

    [Fact]
    public void MoveGoesForwardThenTurnsToThePlayer()
    {
        var move = new GameObject("Mover").AddComponent<Move>();
        move.transform.position = new Vector3(4, 0, 4);
        move.speed = 1;
        move.player = Scene.Player(1).transform;
        Scene.Run(0.05f);
        // The default rotation faces +z, so one frame at speed 1 moves it 0.05 along z.
        Assert.Equal(new Vector3(4, 0, 4.05f), move.transform.position);
        Scene.Run(1);
        // From (4, 0, 4.05) the player at the origin is about 5.69 away; the range of 4.68 to 4.70
        // fits about one unit of travel toward the player in the second after it turns.
        Assert.InRange(Vector3.Distance(move.transform.position, move.player.position), 4.68f, 4.70f);
    }

    [Fact]
    public void MissionCompleteReportsWhenActivated()
    {
        var player = Scene.Player(1);
        var missionComplete = new GameObject("Mission complete");
        missionComplete.SetActive(false);
        missionComplete.AddComponent<MissionComplete>().MissionCompleteS = player.GetComponent<PlayerPosiToGenerateZombie>();
        // The object is inactive, so its Start is not called and nothing is reported.
        Scene.Run(0.05f);
        Assert.False(player.GetComponent<MSPFps>().MissionAccomplished);
        missionComplete.SetActive(true);
        Scene.Run(0.05f);
        // Start runs on the first frame after activation and sets MissionAccomplished.
        Assert.True(player.GetComponent<MSPFps>().MissionAccomplished);
    }
}
