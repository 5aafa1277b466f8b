using Action = System.Action;
using System.Collections.Generic;
using System.Linq;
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

    /// <summary>
    /// Shoots an attacking zombie twice, 0.2 s apart, and counts the attack cycles ("idle_1" or
    /// "Attack_1") of the next 30 s: one every 3 s makes 10.
    /// </summary>
    protected static int CyclesAfterTwoShots(Action shoot, List<string> animations)
    {
        shoot();
        Scene.Run(0.2f);
        shoot();
        int before = animations.Count;
        Scene.Run(30);
        return animations.Skip(before).Count(name => name is "idle_1" or "Attack_1");
    }

    protected static Transform PathA() => Scene.Path("Path A", new Vector3(0, 0, 12), new Vector3(0, 0, 8), new Vector3(0, 0, 4));
}
