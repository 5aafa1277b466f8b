using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene of the engine's stand-in and runs frames of 0.05 s.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Reset();
        Random.InitState(3);
    }

    protected static void Frames(float seconds)
    {
        for (float end = Time.time + seconds - 0.01f; Time.time < end;)
        {
            Engine.RunFrame(0.05f);
        }
    }

    /// <summary>Spawns as the level does and returns the new zombie.</summary>
    protected static ZombieAI Spawn(InstantiatingZambie spawner)
    {
        spawner.Instantiating(spawner.player.position, spawner.player.position);
        return Object.FindObjectsOfType<ZombieAI>().Last();
    }

    protected static Transform PathA() => Scene.Path("Path A", new Vector3(0, 0, 12), new Vector3(0, 0, 8), new Vector3(0, 0, 4));
}
