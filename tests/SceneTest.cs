using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene of the engine's stand-in.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Reset();
        Random.InitState(3);
    }

    protected static Transform PathA() => Scene.Path("Path A", new Vector3(0, 0, 12), new Vector3(0, 0, 8), new Vector3(0, 0, 4));
}
