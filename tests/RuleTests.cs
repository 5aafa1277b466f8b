/*
 * Checks game rules by building players, spawners and enemies through Scene, changing a state or
 * shooting, advancing time with Scene.Run and then asserting on kill counts, round flags or
 * positions. Each change is made between runs, so it takes effect during the next simulated
 * stretch.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rules that the jobs rest on: health, kill counting, the round's end and empty paths.</summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void EnemyWithTwentyHealthDiesOnTheThirdHit()
    {
        var stats = Scene.Player(1).GetComponent<MSPFps>();
        var enemy = Scene.Enemy<EnemyAI>(stats.gameObject, new Vector3(-8, 0, 0), new Vector3(-2, 0, 0), 20);
        Scene.Run(0.05f);
        for (int hit = 1; hit <= 3; hit++)
        {
            // Checked before each hit, so the count must still be 0 after the first and second
            // hits and rise only on the third.
            Assert.Equal(0, stats.MSPControl.totalZombieKill);
            enemy.zombieState = EnemyAI.ZombieState.Hit;
            Scene.Run(1);
        }
        Assert.Equal(EnemyAI.ZombieState.Die, enemy.zombieState);
        Assert.Equal(1, stats.MSPControl.totalZombieKill);
    }

    [Fact]
    public void ZombieKillIsCountedOnceNeverInAttackRoundsAndOnTheCarInCarRounds()
    {
        var player = Scene.Player(3);
        var car = Scene.Player(3);
        var spawner = Scene.Spawner(player, PathA());
        spawner.playerForCarRound = car;
        var zombie = Scene.Spawn(spawner);
        var attacker = Scene.Spawn(spawner);
        attacker.isZombieAttackRound = true;
        // Set only after the zombie and attacker have spawned; the expected counts credit the
        // chaser to the car and the zombie to the player.
        spawner.isCarRound = true;
        var chaser = Scene.Spawn(spawner);
        Scene.Run(1);
        // The zombie is shot twice. The player's count of 1 shows that the repeat shot adds
        // nothing and that the attacker's kill is never counted.
        foreach (var shot in new[] { zombie, attacker, chaser, zombie })
        {
            shot.HitHead();
            Scene.Run(1);
        }
        Assert.Equal(1, player.GetComponent<MSPFps>().MSPControl.totalZombieKill);
        Assert.Equal(1, car.GetComponent<MSPFps>().MSPControl.totalZombieKill);
        Assert.False(attacker.leftHand.activeSelf || attacker.righHand.activeSelf);
    }

    [Fact]
    public void OnlyTheLastKillOfTheRoundAccomplishesTheMission()
    {
        var player = Scene.Player(2);
        var stats = player.GetComponent<MSPFps>();
        var round = player.GetComponent<PlayerPosiToGenerateZombie>();
        var first = Scene.Enemy<EnemyAI>(player, new Vector3(-8, 0, 0), new Vector3(-2, 0, 0), 20);
        var last = Scene.Enemy<EnemyAI>(player, new Vector3(8, 0, 0), new Vector3(2, 0, 0), 20);
        Scene.Run(0.05f);
        first.zombieState = EnemyAI.ZombieState.Die;
        // A full 5.1 s passes after only one of the two deaths, so neither flag may be set until
        // every enemy is down.
        Scene.Run(5.1f);
        Assert.False(round.ZombiesEnd || stats.MissionAccomplished);
        last.zombieState = EnemyAI.ZombieState.Die;
        Scene.Run(0.05f);
        Assert.True(round.ZombiesEnd);
        // The mission flag lags ZombiesEnd: it is still false 0.05 s after the last death and true
        // after 5.1 s more.
        Assert.False(stats.MissionAccomplished);
        Scene.Run(5.1f);
        Assert.True(stats.MissionAccomplished);
    }

    [Fact]
    public void ZombieOnAPathWithNoChildrenStandsStill()
    {
        var spawner = Scene.Spawner(Scene.Player(1), PathA());
        var zombie = Object.Instantiate(spawner.Zombie[0], new Vector3(3, 0, 3), Quaternion.identity).GetComponent<ZombieAI>();
        zombie.waypoints = Scene.Path("Empty path");
        zombie.player = spawner.player;
        // Activated only after the waypoints and player are assigned, so the zombie starts out
        // with the childless path.
        zombie.gameObject.SetActive(true);
        Scene.Run(2);
        Assert.Equal(new Vector3(3, 0, 3), zombie.transform.position);
        Assert.Equal(ZombieAI.EnemyState.WALK, zombie.enemyState);
    }
}
