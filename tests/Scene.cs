// The tests' scene-building helper: a fresh world holding what every scene holds (the audio
// manager with its three sources and the camera), small builders for the objects a script
// expects, and real taps and drags through the engine stand-in's pointer.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
    /// <summary>Starts a new run in the named scene; keepData keeps the saved progress of the run before.</summary>
    public static void Begin(string sceneName, bool keepData = false)
    {
        Host.Reset(sceneName);
        if (!keepData) Application.persistentDataPath = Directory.CreateTempSubdirectory("StudyMathTests").FullName;
        UnityEngine.Random.InitState(7);
        Fill();
    }

    /// <summary>The audio manager and the camera, as every scene holds them.</summary>
    public static void Fill()
    {
        GameObject audio = new GameObject("AudioManager");
        foreach (string channel in new[] { "BackAudio", "VoiceAudio", "SoundAudio" })
            Add<AudioSource>(Obj(channel, audio));
        audio.AddComponent<sMath_AudioManager>();
        GameObject camera = Obj("Main Camera", null, 0, 0);
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 10;
    }

    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>An object the scene holds inactive until a script shows it.</summary>
    public static GameObject Hidden(string name, GameObject parent = null)
    {
        GameObject go = Obj(name, parent);
        go.SetActive(false);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    /// <summary>An object with a collider, for taps.</summary>
    public static GameObject Tappable(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject go = Obj(name, parent, x, y);
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    /// <summary>An object with a DragonBones armature and, when asked, a disabled Animator.</summary>
    public static GameObject Armature(string name, float x, float y, bool animator = false)
    {
        GameObject go = Obj(name, null, x, y);
        go.AddComponent<DragonBones.UnityArmatureComponent>();
        if (animator) Animator(go, false);
        return go;
    }

    public static GameObject Particle(string name) => Add<ParticleSystem>(Obj(name)).gameObject;

    public static Animator Animator(GameObject go, bool enabled = true)
    {
        Animator a = go.AddComponent<Animator>();
        a.enabled = enabled;
        return a;
    }

    public static Sprite Sprite(string name) => new Sprite { name = name };

    /// <summary>Puts the pointer over a world point; the pointer's z stays 0, as on a screen.</summary>
    public static void PointAt(Vector3 world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        Host.Pointer = new Vector3(screen.x, screen.y, 0);
    }

    public static void Tap(GameObject go) => TapAt(go.transform.position);

    public static void TapAt(Vector3 world)
    {
        PointAt(world);
        Host.Press();
        Host.Frame();
        Host.Release();
        Host.Frame();
    }

    /// <summary>Presses at from, moves the pointer to to in steps, one frame each, and releases there.</summary>
    public static void Drag(Vector3 from, Vector3 to, int steps = 10)
    {
        PointAt(from);
        Host.Press();
        Host.Frame();
        for (int i = 1; i <= steps; i++)
        {
            PointAt(from + (to - from) * (i / (float)steps));
            Host.Frame();
        }
        Host.Release();
        Host.Frame();
    }

    public static void Until(Func<bool> done, float maxSeconds = 120) =>
        Assert.True(Host.RunUntil(done, maxSeconds), "the scene did not get there in " + maxSeconds + " s");

    public static ref sMath_EphemeralDATA Data => ref sMath_GameManager.getInstance().ephemeralData;

    /// <summary>How often the clip was started.</summary>
    public static int Count(string clip) => Host.Played.FindAll(n => n == clip).Count;

    public static string Active => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
}
