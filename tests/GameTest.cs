using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world, as a fresh start of the player would, and ends with no error logged.</summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Reset();
    }

    public virtual void Dispose()
    {
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>A new object, inactive until the host has set it up (as a scene's objects are before their Awake).</summary>
    public static GameObject Inactive(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null)
            go.transform.parent = parent.transform;
        return go;
    }

    public static GameObject MainCamera(Vector3 position)
    {
        var camera = Inactive("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = position;
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioManager>();
        return camera;
    }

    public static GameObject MainCamera()
    {
        var camera = MainCamera(new Vector3(0, 0, -20));
        camera.SetActive(true);
        return camera;
    }

    /// <summary>Tempus with his balloon, as a scene holds him.</summary>
    public static TempusHandler Tempus()
    {
        var tempus = Inactive("Tempus");
        var balloon = Inactive("Balloon", tempus);
        balloon.SetActive(true);
        var handler = tempus.AddComponent<TempusHandler>();
        handler.balloon = balloon;
        handler.testo = balloon.AddComponent<UnityEngine.UI.Text>();
        tempus.SetActive(true);
        return handler;
    }

    /// <summary>A finger down on a world point, held for a few frames.</summary>
    public static void Hold(Vector3 worldPoint, float seconds = 0.2f)
    {
        Host.TouchDown(Host.ScreenPoint(worldPoint));
        Host.Frame();
        Host.Run(seconds);
    }

    /// <summary>A tap: down, a frame, up, a frame.</summary>
    public static void Tap(Vector3 worldPoint)
    {
        Host.TouchDown(Host.ScreenPoint(worldPoint));
        Host.Frame();
        Host.TouchUp();
        Host.Frame();
    }

    /// <summary>Lifts the finger and lets the frame see it.</summary>
    public static void Release()
    {
        Host.TouchUp();
        Host.Frame();
    }
}
