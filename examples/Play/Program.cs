// The host's part of a start of the game: builds the objects each scene would hold and gives the touches.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static void Main()
    {
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioManager>();
        new GameObject("VideoController").AddComponent<VideoController>();
        Console.WriteLine("Scene 0: VideoController");

        int frames = 0;
        while (SceneManager.GetActiveScene().buildIndex == 0 && frames++ < 300)
            Host.Frame();

        Console.WriteLine("Language: " + PlayerPrefs.GetString("Lingua"));
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().buildIndex);
    }
}
