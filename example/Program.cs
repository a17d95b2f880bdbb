// Plays the host's part for the first scene, sMath_Home: builds the objects the scene holds, runs
// frames on the engine stand-in, presses the start button and runs until sMath_Select is active.
using System;
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static int Main()
    {
        // Reset destroys every object the host still holds and clears its logs, sounds and
        // handlers, so it has to run before anything here is built.
        Host.Reset("sMath_Home");

        GameObject audio = new GameObject("AudioManager");
        // Each channel becomes a child object with its own AudioSource under AudioManager; the
        // background clip is read back later through sMath_AudioManager.BackAudio.
        foreach (string channel in new[] { "BackAudio", "VoiceAudio", "SoundAudio" })
        {
            GameObject source = new GameObject(channel);
            source.AddComponent<AudioSource>();
            source.transform.SetParent(audio.transform);
        }
        audio.AddComponent<sMath_AudioManager>();

        GameObject camera = new GameObject("Main Camera");
        // Host.Frame reaches this camera through Camera.main when it turns the pointer into a
        // world point for clicks.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<sMath_main_camera>();

        GameObject dog = new GameObject("dog");
        // The dog's starting place; its position is printed again after the scene changes, to show
        // where it stopped.
        dog.transform.localPosition = new Vector3(-800, -332, 0);
        UnityArmatureComponent dogArmature = dog.AddComponent<UnityArmatureComponent>();
        GameObject starButton = new GameObject("starButton");
        starButton.AddComponent<Animator>().enabled = false;
        Button button = starButton.AddComponent<Button>();
        GameObject particle = new GameObject("clickparticle");
        particle.AddComponent<ParticleSystem>();

        sMath_Home home = new GameObject("Home").AddComponent<sMath_Home>();
        home.dog = dog;
        home.starButton = starButton;
        home.clickparticle = particle;
        // Invoking onClick further down stands in for a tap, so ClickToNextScene runs without
        // going through the pointer.
        button.onClick.AddListener(home.ClickToNextScene);

        // With the default step of 0.02 s the run ends at 0.99 s, so it advances 50 frames and
        // leaves the clock at 1.00 s, unless a quit is requested first.
        Host.Run(1f);
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", music " + sMath_AudioManager.BackAudio.clip.name);
        Console.WriteLine("press start");
        button.onClick.Invoke();
        // At 0.02 s a frame this gives up after at most 500 frames, or sooner if a quit is
        // requested; the result becomes the exit code, 0 when the scene loaded and 1 otherwise.
        bool loaded = Host.RunUntil(() => SceneManager.GetActiveScene().name == "sMath_Select", 10);
        Console.WriteLine("dog played " + string.Join(", ", dogArmature.animation.played) + ", stopped at " + dog.transform.localPosition);
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + " after " + Time.time.ToString("F2") + " s");
        Console.WriteLine("sounds: " + string.Join(", ", Host.Played));
        Console.WriteLine("log:");
        foreach (string line in Host.Log) Console.WriteLine("  " + line);
        return loaded ? 0 : 1;
    }
}
