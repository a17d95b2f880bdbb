/*
 * Tests the select scene, the back, home and quit buttons, saving and loading progress, and the
 * audio manager's channels. SelectScene and UIHome build the objects the scripts expect, and each
 * test starts a fresh run through Scene.Begin. Checks read Host's list of started clip names, the
 * ephemeral and permanent data and the active scene's name.
 */
using System.IO;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Places the dog at (6,-5), BottomHalf at x 3 and UpperHalf at x -3, each with its own
    /// collider. It runs one frame so start-up code has run before any tap, and returns the dog's
    /// armature so tests can read animation names.
    /// </summary>
    static UnityArmatureComponent SelectScene()
    {
        Scene.Begin("sMath_Select");
        sMath_Select select = Scene.Add<sMath_Select>(Scene.Obj("Select"));
        select.UIHome = UIHome();
        select.dog = Scene.Tappable("dog4fen3", null, 6, -5);
        select.clickparticle = Scene.Particle("clickparticle");
        select.BottomHalf = Scene.Tappable("BottomHalf", null, 3, 0);
        Scene.Tappable("UpperHalf", null, -3, 0);
        UnityArmatureComponent dog = Scene.Add<UnityArmatureComponent>(select.dog);
        Host.Frame();
        return dog;
    }

    /// <summary>The home button, with its own click sound on its AudioSource.</summary>
    static sMath_UIHome UIHome()
    {
        // The click clip sits on this object's own AudioSource rather than on one of the audio
        // manager's channels.
        GameObject ui = Scene.Obj("UIHome");
        Scene.Add<AudioSource>(ui).clip = (AudioClip)Resources.Load("homeClick");
        return Scene.Add<sMath_UIHome>(ui);
    }

    [Fact]
    public void SelectLockedSecondHalfMakesTheDogComplainAndTheUpperHalfLoads()
    {
        UnityArmatureComponent dog = SelectScene();
        // A fresh run starts with the bottom half locked, so tapping it must not load a level.
        Assert.False(Scene.Data.permanentData.b_BottomHalf);

        Scene.Tap(GameObject.Find("BottomHalf"));
        Assert.Equal("talk_unhappy", dog.animation.lastAnimationState.name);
        // The complaint voice dogVoice37 starts within a second, and the dog is back to stand
        // within five while select stays active.
        Scene.Until(() => Host.Played.Contains("dogVoice37"), 1);
        Scene.Until(() => dog.animation.lastAnimationState.name == "stand", 5);
        Assert.Equal("sMath_Select", Scene.Active);

        Scene.Tap(GameObject.Find("dog4fen3"));
        Assert.Equal("smile", dog.animation.lastAnimationState.name);
        Scene.Until(() => dog.animation.lastAnimationState.name == "stand", 5);

        // Tapping the upper half loads the first level of the first half.
        Scene.Tap(GameObject.Find("UpperHalf"));
        Assert.Equal("sMath_Scene1.1.1", Scene.Active);
    }

    [Fact]
    public void SelectOpenSecondHalfLoadsIt()
    {
        SelectScene();
        // The flag is set after the start-up frame, and the tap still sees it.
        Scene.Data.permanentData.b_BottomHalf = true;
        Scene.Tap(GameObject.Find("BottomHalf"));
        Assert.Equal("sMath_Scene1.2.1", Scene.Active);
    }

    [Fact]
    public void BackPlaysClickThenLoadsSelectOnceHoweverOftenPressed()
    {
        // Escape and a direct BackScene call are both used. The second Escape after BackScene
        // checks that repeated presses neither load twice nor replay click5.
        Scene.Begin("sMath_Scene1.1.2");
        sMath_UIBack back = Scene.Add<sMath_UIBack>(Scene.Obj("Back"));
        int loads = 0;
        // Counts every scene load from here on, so a second trigger would show up as 2.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (s, m) => loads++;
        Host.Frame();
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("click5", sMath_AudioManager.SoundAudio.clip.name);
        back.BackScene();
        Host.PressKey(KeyCode.Escape);
        // Half a second after the press the level is still active, because the load comes after
        // the click. Select is active within two seconds.
        Host.Run(0.5f);
        Assert.Equal("sMath_Scene1.1.2", Scene.Active);
        Scene.Until(() => Scene.Active == "sMath_Select", 2);
        // One more second lets any late second load happen before the test requires exactly one
        // load and one click5.
        Host.Run(1);
        Assert.Equal(1, loads);
        Assert.Equal(1, Scene.Count("click5"));

        // A second run checks that BackScene alone, without Escape, also reaches select.
        Scene.Begin("sMath_Scene1.1.2");
        Scene.Add<sMath_UIBack>(Scene.Obj("Back")).BackScene();
        Scene.Until(() => Scene.Active == "sMath_Select", 2);
    }

    [Fact]
    public void HomePlaysItsOwnSoundThenLoadsHome()
    {
        Scene.Begin("sMath_Select");
        UIHome();
        Host.Frame();
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(new[] { "homeClick" }, Host.Played);
        // The press clears the ephemeral input flag while homeClick plays.
        Assert.False(Scene.Data.b_input);
        Scene.Until(() => Scene.Active == "sMath_Home", 2);

        Scene.Begin("sMath_Select");
        UIHome().ButtonHome();
        Scene.Until(() => Scene.Active == "sMath_Home", 2);
    }

    [Fact]
    public void QuitNeedsTwoEscapesWithinTheTipsFade()
    {
        // The first Escape shows the tip at full alpha. It fades to about half by 0.5 s and to 0
        // after 1.1 s.
        Scene.Begin("sMath_Home");
        sMath_GameQuit quit = Scene.Add<sMath_GameQuit>(Scene.Obj("Quit"));
        quit.imageTip = Scene.Add<Image>(Scene.Obj("tip"));
        Host.Frame();
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.InRange(quit.imageTip.color.a, 0.9f, 1f);
        Host.Run(0.5f);
        Assert.InRange(quit.imageTip.color.a, 0.4f, 0.6f);
        Host.Run(0.6f);
        Assert.Equal(0, quit.imageTip.color.a);

        // This press starts a new fade, and 1.2 s later the window has closed, so no quit. Two
        // presses 0.5 s apart do quit.
        Host.PressKey(KeyCode.Escape);
        Host.Run(1.2f);
        Assert.False(Host.QuitRequested);
        Host.PressKey(KeyCode.Escape);
        Host.Run(0.5f);
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void SavedProgressIsReadBackByTheNextRunAndAFileOfAnotherSizeIsRefused()
    {
        Scene.Begin("sMath_Home");
        Assert.False(Scene.Data.permanentData.b_BottomHalf);
        Scene.Data.permanentData.b_BottomHalf = true;
        // SaveData writes under the persistent data path and returns true.
        Assert.True(sMath_GameManager.getInstance().SaveData(Application.persistentDataPath, "/StudyMath/sMathData"));

        // keepData leaves persistentDataPath on the same temp folder, so the new run reads the
        // file just written.
        Scene.Begin("sMath_Home", keepData: true);
        Assert.True(Scene.Data.permanentData.b_BottomHalf);

        // A nine-byte file is refused. The next run keeps the default false, and LoadData returns
        // false with the ref argument left true.
        File.WriteAllBytes(Application.persistentDataPath + "/StudyMath/sMathData", new byte[9]);
        Scene.Begin("sMath_Home", keepData: true);
        Assert.False(Scene.Data.permanentData.b_BottomHalf);
        sMath_PerManentDATA data = new sMath_PerManentDATA { b_BottomHalf = true };
        Assert.False(sMath_GameManager.getInstance().LoadData(Application.persistentDataPath, "/StudyMath/sMathData", ref data));
        Assert.True(data.b_BottomHalf);
    }

    [Fact]
    public void BackMusicFadesBetweenTracksAndLeavesTheSameTrackAlone()
    {
        // bk1 fades in to 0.3. Switching to bk2 first lowers bk1, swaps the clip near zero volume
        // and then rises to 0.5. Asking again for the track already playing changes neither the
        // volume nor the played list.
        Scene.Begin("sMath_Home");
        MonoBehaviour owner = Scene.Add<sMath_UIBack>(Scene.Obj("owner"));
        AudioSource back = sMath_AudioManager.BackAudio;
        owner.StartCoroutine(sMath_AudioManager.PlayBackMusic("bk1", 0.3f));
        // The volume is compared with ==, so the fade must end exactly on 0.3.
        Scene.Until(() => back.volume == 0.3f, 30);
        Host.Frame();
        Assert.Equal("bk1", back.clip.name);

        owner.StartCoroutine(sMath_AudioManager.PlayBackMusic("bk2", 0.5f));
        Host.Frame();
        Assert.InRange(back.volume, 0.01f, 0.3f);
        Assert.Equal("bk1", back.clip.name);
        Scene.Until(() => back.clip.name == "bk2", 30);
        Assert.InRange(back.volume, 0f, 0.05f);
        Scene.Until(() => back.volume == 0.5f, 30);

        // Count of started clips before asking for bk2 again; it must not grow.
        int plays = Host.Played.Count;
        owner.StartCoroutine(sMath_AudioManager.PlayBackMusic("bk2", 0.1f));
        Host.Run(1);
        Assert.Equal(0.5f, back.volume);
        Assert.Equal(plays, Host.Played.Count);
    }

    [Fact]
    public void VoiceAndSoundLoadAClipOnceByNameAndClearEmptiesThem()
    {
        Scene.Begin("sMath_Home");
        // The voice channel takes the given 0.7 volume. The second call without a volume reuses
        // the same clip object, which is also what AudioClips holds under its name.
        sMath_AudioManager.playVoiceMusic("dogVoice1", 0.7f);
        AudioClip first = sMath_AudioManager.VoiceAudio.clip;
        Assert.Equal("dogVoice1", first.name);
        Assert.True(sMath_AudioManager.VoiceAudio.isPlaying);
        Assert.Equal(0.7f, sMath_AudioManager.VoiceAudio.volume);
        Host.Run(2);
        sMath_AudioManager.playVoiceMusic("dogVoice1");
        Assert.Same(first, sMath_AudioManager.VoiceAudio.clip);
        Assert.True(sMath_AudioManager.VoiceAudio.isPlaying);

        sMath_AudioManager.playSoundMusic("click2");
        Assert.Equal("click2", sMath_AudioManager.SoundAudio.clip.name);
        Assert.Same(sMath_AudioManager.AudioClips["click2"], sMath_AudioManager.SoundAudio.clip);
        sMath_AudioManager.ClearAudio();
        Assert.Null(sMath_AudioManager.VoiceAudio.clip);
        Assert.Null(sMath_AudioManager.SoundAudio.clip);
    }
}
