using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world, as a fresh start of the player would.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
    }

    protected static GameObject MainCamera()
    {
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioManager>();
        return camera;
    }
}
