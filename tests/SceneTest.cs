using UnityEngine;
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

    protected static Transform PathA() => Scene.Path("Path A", new Vector3(0, 0, 12), new Vector3(0, 0, 8), new Vector3(0, 0, 4));
}
