/*
 * Drives the game's scripts through one session on a scene built by Scene and prints what each
 * step changes. Random.InitState(3) fixes the random draws, so every run prints the same lines.
 * Each step acts as the level, the player or the weapon would: it adds progress, spawns zombies,
 * calls HitBody or HitHead, or sets a zombie state. Each step then advances time with Run, which
 * prints a status line only when that line changes. All steps share one player, so its MSPFps
 * counters add up across them, and later kill counts include the zombies of earlier steps.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// The engine's part: builds the level in code, runs frames of 0.05 s, spawns zombies as the level
// would, shoots them as the player's weapon would, and prints what happens.
Random.InitState(3);
// With 4 here, PlayerPosiToGenerateZombie.ZombiesEnd becomes true only once totalZombieKill
// reaches 4.
var player = Scene.Player(zombiesInRound: 4);
var stats = player.GetComponent<MSPFps>();
// A lambda, so each call reads the counters as they stand at that moment rather than at this line.
var kills = () => $"kills {stats.MSPControl.totalZombieKill}, headshots {stats.MSPControl.ZombieHeadShoots}, "
    + $"PlayerHealth {stats.MSPControl.PlayerHealth:0.##}, MissionAccomplished {stats.MissionAccomplished}";

Console.WriteLine("Progress");
var achievements = player.GetComponent<Achievements>();
// The test ProgressAddsToPlayerPrefs checks the same sums: cash 100 + 50 - 30 = 120 and xp 40 + 10
// = 50.
achievements.AddCashAndXp(100, 40);
achievements.AddCashAndXp(50, 10);
achievements.SubtractCash(30);
achievements.AddRank(1);
Console.WriteLine($"  cash {PlayerPrefs.GetFloat("cash")}, xp {PlayerPrefs.GetFloat("xp")}, rank {PlayerPrefs.GetFloat("rank")}");

Console.WriteLine("Spawn a zombie");
var spawner = Scene.Spawner(player,
    Scene.Path("Path A", new Vector3(0, 0, 12), new Vector3(0, 0, 8), new Vector3(0, 0, 4)),
    Scene.Path("Path B", new Vector3(12, 0, 0), new Vector3(8, 0, 0), new Vector3(4, 0, 0)));
// Set to true first, so the next line shows whether the spawner's Start cleared it; the test
// expects false.
AudioListener.pause = true;
Run(0.05f, null);
Console.WriteLine($"  AudioListener.pause after the spawner's Start: {AudioListener.pause}");
// The prefab is inactive, so FindObjectsOfType inside Scene.Spawn skips it and returns the new
// clone.
var walker = Scene.Spawn(spawner);
Console.WriteLine($"  spawned at {walker.transform.position} on {walker.waypoints.gameObject.name}, player {walker.player.gameObject.name}, active {walker.gameObject.activeSelf}");

Console.WriteLine("The zombie walks its path, is shot on the way, attacks at the end, and dies");
Run(1, () => Walker(walker), walker.transform);
// In the test the same hit takes health from 100 to 70, sets the agent's speed to 0 and hides both
// hands for about a second.
walker.HitBody(30);
Console.WriteLine("  HitBody(30)");
Run(7, () => Walker(walker), walker.transform);
// Distinct keeps the triggers in the order they first fired; the test expects Walk_4, idle_1,
// Attack_1.
Console.WriteLine($"  facing {walker.transform.forward}, triggers: {string.Join(" ", walker.GetComponent<Animator>().triggers.Distinct())}");
walker.HitBody(30);
Console.WriteLine("  HitBody(30)");
Run(1.5f, () => Walker(walker));
walker.HitHead();
Console.WriteLine("  HitHead()");
Run(4.5f, () => Walker(walker) + ", " + kills());

Console.WriteLine("Car round: the zombie chases the player");
spawner.isCarRound = true;
var chaser = Scene.Spawn(spawner);
var agent = chaser.GetComponent<NavMeshAgent>();
Run(8, () => $"to {agent.destination}, speed {agent.speed}, acceleration {agent.acceleration}, Attack_1 fired {chaser.GetComponent<Animator>().triggers.Contains("Attack_1")}, "
    + $"attack sounds {chaser.GetComponent<AudioSource>().played.Count(c => c == Scene.Attack)}", chaser.transform);
chaser.HitHead();
Console.WriteLine("  HitHead()");
Run(4.5f, () => Walker(chaser) + ", " + kills());

Console.WriteLine("EnemyAI walks to its target, attacks, is shot three times and dies");
var enemy = Scene.Enemy<EnemyAI>(player, new Vector3(-8, 0, 0), new Vector3(-2, 0, 0), 20);
var animation = enemy.transform.Find("Zombie").GetComponent<Animation>();
Run(20, () => $"{enemy.zombieState}, {animation.playing}, health {enemy.health}, PlayerHealth {stats.MSPControl.PlayerHealth:0.##}");
Console.WriteLine($"  blood fade {enemy.FaderValue:0.##}, blood colour alpha {enemy.blood.color.a:0.##}");
// Each pass sets Hit as the weapon would. In the test one Hit took health from 20 to 10.
for (int shot = 1; shot <= 3; shot++)
{
    enemy.zombieState = EnemyAI.ZombieState.Hit;
    Console.WriteLine($"  shot {shot}");
    Run(1, () => $"{enemy.zombieState}, {animation.playing}, health {enemy.health}, " + kills());
}
Run(5, () => $"alive {Object.FindObjectsOfType<EnemyAI>().Length}, " + kills());

Console.WriteLine("EnemyAI1 does the same with Animator triggers, and dies of a headshot");
var enemy1 = Scene.Enemy<EnemyAI1>(player, new Vector3(0, 0, -8), new Vector3(0, 0, -2), 20);
var animator = enemy1.transform.Find("Zombie").GetComponent<Animator>();
Run(8, () => $"{enemy1.zombieState}, {animator.triggers.Last()}, PlayerHealth {stats.MSPControl.PlayerHealth:0.##}");
enemy1.zombieState = EnemyAI1.ZombieState.HitHead;
Console.WriteLine("  headshot");
Run(5.5f, () => $"{enemy1.zombieState}, {animator.triggers.Last()}, alive {Object.FindObjectsOfType<EnemyAI1>().Length}, " + kills());

Console.WriteLine("Move: forward at its speed, then turn toward the player");
var move = new GameObject("Mover").AddComponent<Move>();
move.transform.position = new Vector3(4, 0, 4);
move.speed = 1;
move.player = player.transform;
for (int second = 0; second < 4; second++)
{
    Run(1, null);
    Console.WriteLine($"  t={Time.time:0.00} at {move.transform.position}, facing {move.transform.forward}");
}

Console.WriteLine("MissionComplete: a new round starts, then its object becomes active");
stats.MissionAccomplished = false;
var missionComplete = new GameObject("Mission complete");
// An inactive object is skipped by FindObjectsOfType, so the frame loop does not call its Start
// until SetActive(true) below.
missionComplete.SetActive(false);
missionComplete.AddComponent<MissionComplete>().MissionCompleteS = player.GetComponent<PlayerPosiToGenerateZombie>();
Run(0.05f, null);
Console.WriteLine($"  before: MissionAccomplished {stats.MissionAccomplished}");
missionComplete.SetActive(true);
Run(0.05f, null);
Console.WriteLine($"  after: MissionAccomplished {stats.MissionAccomplished}");

// Runs frames for the given time and prints the status, and where the object is, whenever the status changes.
static void Run(float seconds, Func<string> status, Transform where = null)
{
    string last = null;
    Scene.Run(seconds, () =>
    {
        // With a null status, now stays null and equals last, so nothing prints; Run(…, null) only
        // advances time.
        var now = status?.Invoke();
        if (now != last)
        {
            Console.WriteLine($"  t={Time.time:0.00} {now}" + (where == null ? "" : $", at {where.position}"));
        }
        last = now;
    });
}

static string Walker(ZombieAI zombie)
{
    var agent = zombie.GetComponent<NavMeshAgent>();
    // GetChild(2) is the head, because Scene.Spawner adds Left hand, Right hand and Head in that
    // order and cloning keeps the order. The fields stay readable after Destroy, so alive is the
    // only part that shows the removal.
    return $"{zombie.enemyState}, to {agent.destination}, speed {agent.speed}, agent {agent.enabled}, "
        + $"health {zombie.health}, hands {zombie.leftHand.activeSelf}, head {zombie.transform.GetChild(2).gameObject.activeSelf}, "
        + $"sounds {string.Join(" ", zombie.GetComponent<AudioSource>().played.Select(c => c.name))}, "
        + $"alive {Object.FindObjectsOfType<ZombieAI>().Contains(zombie)}";
}
