using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class JobTests : SceneTest
{
    [Fact]
    public void SpawnedZombieGetsPlayerAndPathBeforeItsStart()
    {
        var player = Scene.Player(1);
        var spawner = Scene.Spawner(player, PathA());
        AudioListener.pause = true;
        Frames(0.05f);
        Assert.False(AudioListener.pause);

        spawner.Instantiating(player.transform.position, player.transform.position);
        var zombie = Object.FindObjectsOfType<ZombieAI>().Single();
        Assert.NotSame(spawner.Zombie[0].GetComponent<ZombieAI>(), zombie);
        Assert.Equal(new Vector3(0, 0, 12), zombie.transform.position);
        Assert.Same(player.transform, zombie.player);
        Frames(0.05f);
        Assert.Equal(3, zombie.points.Length);
        Assert.Equal(new Vector3(0, 0, 8), zombie.GetComponent<NavMeshAgent>().destination);
    }
}
