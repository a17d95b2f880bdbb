/*
 * Exercises the extension panel with its tappable dog, the paged app list and its tiles, and the
 * pooled audio player in a scripted home scene. Each test starts with Scene.Begin and wires
 * components by hand through the Panel and AppList builders. It then advances time with Host.Run
 * or Host.Frame and checks animator bools, the armature's last animation state, the clip names in
 * Host.Played and the Android activities that were started.
 */
using System;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ExtendTests
{
    /// <summary>
    /// Builds a panel with an animator and close sound, plus a tappable FlyDog holding an armature
    /// and two talk clips. The dog and the panel are linked both ways. The out parameters let tests
    /// inspect the dog and its animations.
    /// </summary>
    static Extend Panel(out Extend_FlyDog dog, out UnityArmatureComponent armature)
    {
        GameObject panel = Scene.Obj("Extend");
        Extend extend = Scene.Add<Extend>(panel);
        extend.animator = Scene.Animator(panel);
        extend.audioBtnClose = (AudioClip)Resources.Load("btnClose");
        GameObject dogObject = Scene.Tappable("FlyDog", null, 5, 5);
        dog = Scene.Add<Extend_FlyDog>(dogObject);
        dog.dragonbone = armature = Scene.Add<UnityArmatureComponent>(dogObject);
        dog.extend = extend;
        // Order matters: a test passes index 1 to DogTalk and expects the clip named talk2.
        dog.audioTalks = new[] { (AudioClip)Resources.Load("talk1"), (AudioClip)Resources.Load("talk2") };
        extend.dog = dog;
        return extend;
    }

    [Fact]
    public void PanelIsEnabledOnlyWithAdsOpenAndShowAndHidePlayTheCloseSound()
    {
        Scene.Begin("sMath_Home");
        // With the ad state left as it is, the panel is still not enabled after half a second.
        Extend extend = Panel(out _, out _);
        Host.Run(0.5f);
        Assert.False(extend.animator.GetBool("Enable"));

        Scene.Begin("sMath_Home");
        // The ad is open but the config is not ready, so the panel must stay disabled. Setting
        // isConfigReady later enables it within one frame with no other call, so the enable check
        // keeps running after start.
        AdManager.Instance.isConfigReady = false;
        AdManager.Instance.isAdOpened = true;
        AdManager.Instance.cfg1_info.sh = 1;
        extend = Panel(out Extend_FlyDog dog, out UnityArmatureComponent armature);
        Host.Run(0.5f);
        Assert.False(extend.animator.GetBool("Enable"));
        AdManager.Instance.isConfigReady = true;
        Host.Frame();
        Assert.True(extend.animator.GetBool("Enable"));

        extend.ShowExtend();
        Assert.True(extend.animator.GetBool("Show"));
        extend.HideExtend();
        Assert.False(extend.animator.GetBool("Show"));
        // ShowExtend and HideExtend each play btnClose, which gives exactly two entries since this
        // scene began.
        Assert.Equal(new[] { "btnClose", "btnClose" }, Host.Played);

        // The panel forwards these calls to its dog: the interactable flag, then the run, stand
        // and stand_talk animations, with the talk clip played alongside.
        extend.SetDogInteractable();
        Assert.True(dog.setInteractable);
        extend.DogRun();
        Assert.Equal("run", armature.animation.lastAnimationState.name);
        extend.DogStand();
        Assert.Equal("stand", armature.animation.lastAnimationState.name);
        extend.DogTalk(dog.audioTalks[1]);
        Assert.Equal("stand_talk", armature.animation.lastAnimationState.name);
        Assert.Equal("talk2", Host.Played.Last());
    }

    [Fact]
    public void DogTalksWhenTappedOnceInteractableAndIdlesEveryThreeSeconds()
    {
        Scene.Begin("sMath_Home");
        Extend extend = Panel(out Extend_FlyDog dog, out UnityArmatureComponent armature);
        Host.Frame();
        // Before the dog is made interactable, a tap starts no armature animation and does not
        // show the panel.
        Scene.Tap(dog.gameObject);
        Assert.Empty(armature.animation.played);
        Assert.False(extend.animator.GetBool("Show"));

        // Sets the flag directly instead of going through SetDogInteractable. One tap then makes
        // the dog talk and shows the panel.
        dog.setInteractable = true;
        Scene.Tap(dog.gameObject);
        Assert.Equal("stand_talk", armature.animation.lastAnimationState.name);
        Assert.Contains(Host.Played, n => n.StartsWith("talk"));
        Assert.True(extend.animator.GetBool("Show"));
        // stand_talk lasts between 0.9 and 1.1 seconds before the dog goes back to stand.
        Host.Run(0.9f);
        Assert.Equal("stand_talk", armature.animation.lastAnimationState.name);
        Host.Run(0.2f);
        Assert.Equal("stand", armature.animation.lastAnimationState.name);

        // Over the next three seconds exactly one idle animation starts, either run or stand.
        int played = armature.animation.played.Count;
        Host.Run(3);
        Assert.Equal(played + 1, armature.animation.played.Count);
        Assert.Contains(armature.animation.lastAnimationState.name, new[] { "run", "stand" });
    }

    /// <summary>
    /// Builds a scroll list showing countPerPage tiles per page. Tile instances go under the
    /// content RectTransform and page toggles go under toggleParent. The tile template carries
    /// icon, download and downloaded images, and the toggle template is made the same way.
    /// </summary>
    static Extend_ScrollViewApps AppList(int countPerPage)
    {
        GameObject view = Scene.Obj("ScrollView");
        Extend_ScrollViewApps list = Scene.Add<Extend_ScrollViewApps>(view);
        list.countPerPage = countPerPage;
        list.scrollRect = Scene.Add<ScrollRect>(view);
        list.scrollRect.content = Scene.Add<RectTransform>(Scene.Obj("Content", view));
        list.toggleParent = Scene.Obj("Toggles", view).transform;

        GameObject item = Host.MakeAsset(new GameObject("AppItem"));
        list.appItemPrefab = Scene.Add<Extend_ScrollViewAppsItem>(item);
        list.appItemPrefab.imageIcon = Scene.Add<Image>(Scene.Obj("Icon", item));
        list.appItemPrefab.imageDownload = Scene.Add<Image>(Scene.Obj("Download", item));
        list.appItemPrefab.imageDownloaded = Scene.Add<Image>(Scene.Obj("Downloaded", item));
        list.togglePrefab = Scene.Add<Toggle>(Host.MakeAsset(new GameObject("Toggle")));
        return list;
    }

    /// <summary>
    /// Returns the tile component of the content child at the given index.
    /// </summary>
    static Extend_ScrollViewAppsItem Tile(Extend_ScrollViewApps list, int index) =>
        list.scrollRect.content.GetChild(index).GetComponent<Extend_ScrollViewAppsItem>();

    [Fact]
    public void AppListHoldsEveryOtherAppWithAPageToggleAndSlidesBetweenPages()
    {
        Scene.Begin("sMath_Home");
        Extend_ScrollViewApps list = AppList(2);
        Scene.Until(() => list.setInteractable, 1);

        // Three tiles at two per page need ceil(3 / 2) = 2 toggles. None of the tiles is this
        // game's own package.
        Assert.Equal(3, list.scrollRect.content.childCount);
        Assert.DoesNotContain(Enumerable.Range(0, 3), i => Tile(list, i).app.packageName == Const.Instance.PACKAGE_NAME);
        Assert.Equal(2, list.toggleParent.childCount);
        Toggle first = list.toggleParent.GetChild(0).GetComponent<Toggle>(), second = list.toggleParent.GetChild(1).GetComponent<Toggle>();
        Host.Frame();
        Assert.True(first.isOn);

        // NextPage slides from 0 to 1 in about half a second. At 0.24 s the position is near the
        // middle, at 0.54 s it is exactly 1, and the toggles have swapped.
        list.NextPage();
        Host.Run(0.24f);
        Assert.InRange(list.scrollRect.horizontalNormalizedPosition, 0.4f, 0.6f);
        Host.Run(0.3f);
        Assert.Equal(1f, list.scrollRect.horizontalNormalizedPosition);
        Assert.True(second.isOn);
        Assert.False(first.isOn);

        list.PreviousPage();
        Host.Run(0.6f);
        Assert.InRange(list.scrollRect.horizontalNormalizedPosition, 0f, 0.01f);
        Assert.True(first.isOn);
        Assert.False(second.isOn);
    }

    [Fact]
    public void TileMarksInstalledAppsLoadsTheIconAndOpensTheAppOrItsStorePage()
    {
        Scene.Begin("sMath_Home");
        // The package is registered as installed before the list loads, so the first tile is the
        // installed app.
        AndroidJavaObject.InstalledPackages.Add("com.studymath.words");
        Extend_ScrollViewApps list = AppList(3);
        Scene.Until(() => list.setInteractable, 1);
        Host.Frame();
        Extend_ScrollViewAppsItem installed = Tile(list, 0), missing = Tile(list, 1);
        Assert.Equal("com.studymath.words", installed.app.packageName);
        Assert.True(installed.imageDownloaded.enabled);
        Assert.False(installed.imageDownload.enabled);
        Assert.False(missing.imageDownloaded.enabled);
        Assert.True(missing.imageDownload.enabled);
        Assert.Equal(64, installed.imageIcon.sprite.texture.width);

        // An installed app is launched with a MAIN intent on its package. A missing one opens a
        // VIEW intent on its market details URI.
        installed.OnButtonDown();
        AndroidJavaObject launch = AndroidJavaObject.StartedActivities.Last();
        Assert.Equal("com.studymath.words", launch.Package);
        Assert.Equal("android.intent.action.MAIN", launch.Action);
        missing.OnButtonDown();
        AndroidJavaObject store = AndroidJavaObject.StartedActivities.Last();
        Assert.Equal("android.intent.action.VIEW", store.Action);
        Assert.Equal("market://details?id=" + missing.app.packageName, store.Data);

        // Once the package appears and the app regains focus, the tile switches to its downloaded
        // mark without being rebuilt.
        AndroidJavaObject.InstalledPackages.Add(missing.app.packageName);
        Host.Focus(true);
        Assert.True(missing.imageDownloaded.enabled);

        // GetFromUrl opens the app's url as a VIEW with only the BROWSABLE category.
        missing.app.GetFromUrl();
        AndroidJavaObject view = AndroidJavaObject.StartedActivities.Last();
        Assert.Equal(missing.app.url, view.Data);
        Assert.Equal(new[] { "android.intent.category.BROWSABLE" }, view.Categories);

        // A default-constructed app throws ArgumentNullException from all three members, so an app
        // must be filled in before any of them is used.
        Extend_App empty = new Extend_App();
        Assert.Throws<ArgumentNullException>(() => empty.isInstalled);
        Assert.Throws<ArgumentNullException>(() => empty.GetFromStore());
        Assert.Throws<ArgumentNullException>(() => empty.GetFromUrl());
    }

    [Fact]
    public void PooledPlayerPlaysAfterItsDelayLoopsForItsTimeAndStopsOnAsk()
    {
        Scene.Begin("sMath_Home");
        Component user = Scene.Obj("user").transform, other = Scene.Obj("other").transform;
        AudioClip clip = (AudioClip)Resources.Load("ding");
        AudioPlayer player = AudioPlayer.GetInstance();

        // Here a third argument of -1 plays the clip once. The 0.5 s delay keeps the source silent
        // at 0.3 s, and by 0.6 s it plays at volume 0.4. It has finished by 1.7 s.
        AudioSource once = player.PlayAudio(user, clip, -1, 0.5f, 0.4f);
        Host.Run(0.3f);
        Assert.False(once.isPlaying);
        Host.Run(0.3f);
        Assert.True(once.isPlaying);
        Assert.Equal(0.4f, once.volume);
        Host.Run(1.1f);
        Assert.False(once.isPlaying);
        // The finished source is handed out again for the same owner. A third argument of 2.5
        // keeps it looping at 2.2 s and stopped by 2.7 s.
        Assert.Same(once, player.PlayAudio(user, clip, 2.5f));
        Host.Run(2.2f);
        Assert.True(once.isPlaying && once.loop);
        Host.Run(0.5f);
        Assert.False(once.isPlaying);

        // Six overlapping ten-second plays get six separate sources, three owned by user and three
        // by other.
        AudioSource[] sources = Enumerable.Range(0, 6).Select(i => player.PlayAudio(i < 3 ? user : other, clip, 10)).ToArray();
        Assert.Equal(6, sources.Distinct().Count());
        Host.Frame();
        // StopAudio stops a single source or every source of an owner. StopAllAudios stops the
        // rest.
        player.StopAudio(sources[5]);
        Assert.False(sources[5].isPlaying);
        player.StopAudio(user);
        Assert.All(sources.Take(3), s => Assert.False(s.isPlaying));
        Assert.True(sources[3].isPlaying);
        player.StopAllAudios();
        Assert.False(sources[3].isPlaying);
        Host.Frame();
        // A frame after StopAllAudios, two of the six source references have become null, so
        // callers must not keep stopped sources.
        Assert.Equal(2, sources.Count(s => s == null));
    }
}
