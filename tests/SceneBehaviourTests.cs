/*
 * Unit tests for small scene scripts and the game manager's helpers: cloud drift, water tiling,
 * blade spin, number sprites, soldier sound, parabolic flight, camera setup, animation events, a
 * click-to-load script and shuffling. Each test starts a fresh run and adds one script to objects
 * it builds. It then steps the host by frames or by seconds and reads transforms, renderers, flags
 * and the list of started clips.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneBehaviourTests
{
    [Fact]
    public void CloudDriftsRightAndWrapsNearTheEndWithANewSpeed()
    {
        Scene.Begin("sMath_Home");
        GameObject cloud = Scene.Obj("cloud", null, 5, 2);
        Scene.Add<sMath_cloud_move>(cloud);
        // One second moves the cloud from 5 to 5.1, a drift of 0.1 units per second.
        Host.Run(1);
        Assert.Equal(5.1f, cloud.transform.position.x, 3);

        // At 9.1 the cloud is past the wrap point, and one frame puts it at -10 with y kept. The
        // next second moves it 0.1 to 0.3 units, at a new speed.
        cloud.transform.position = new Vector3(9.1f, 2, 0);
        Host.Frame();
        Assert.Equal(new Vector3(-10, 2, 0), cloud.transform.position);
        Host.Run(1);
        Assert.InRange(cloud.transform.position.x, -9.9f, -9.7f);
    }

    [Fact]
    public void WaterMakesOneCopyPastTheEdgeThenRemovesItself()
    {
        Scene.Begin("sMath_Scene1.2.5");
        GameObject parent = Scene.Obj("waters");
        GameObject water = Scene.Obj("water", parent, -6.3f, 1);
        sMath_waterMove move = Scene.Add<sMath_waterMove>(water);
        move.waterParents = parent;
        move.move_speed = 10;
        // At speed 10, 0.1 s is enough for one copy to appear as the parent's second child. The
        // copy keeps the name water and sits 18 to 19 units along x.
        Host.Run(0.1f);
        Assert.Equal(2, parent.transform.childCount);
        Transform copy = parent.transform.GetChild(1);
        Assert.Equal("water", copy.name);
        Assert.InRange(copy.position.x, 18f, 19f);
        // After 1.3 s more the original is destroyed, leaving one child. After another 1.3 s the
        // copy has made a copy of its own.
        Host.Run(1.3f);
        Assert.True(water == null);
        Assert.Equal(1, parent.transform.childCount);
        Host.Run(1.3f);
        Assert.Equal(2, parent.transform.childCount);
    }

    [Fact]
    public void BladeTurnsTenDegreesAFrameAboutTheAxisBjPicks()
    {
        Scene.Begin("sMath_Scene1.2.5");
        GameObject upright = Scene.Obj("blade1");
        Scene.Add<sMath_bladeBulletMove>(upright);
        GameObject flat = Scene.Obj("blade2");
        Scene.Add<sMath_bladeBulletMove>(flat).bj = true;
        // Two frames at 10 degrees each turn the blade without bj about y, from 0 to 20. With bj
        // the turn is about z in the negative direction, which Unity reports as 340.
        Host.Frame();
        Host.Frame();
        Assert.Equal(new Vector3(0, 20, 0), upright.transform.localEulerAngles);
        Assert.Equal(new Vector3(0, 0, 340), flat.transform.localEulerAngles);
    }

    [Fact]
    public void UpdateNumShowsTheSpriteTwoBelowTheOldNumbersName()
    {
        Scene.Begin("sMath_Scene1.2.5");
        SpriteRenderer old = Scene.Add<SpriteRenderer>(Scene.Obj("old"));
        GameObject shown = Scene.Obj("shown");
        SpriteRenderer child = Scene.Add<SpriteRenderer>(Scene.Obj("num", shown));
        sMath_UpdateNum update = Scene.Add<sMath_UpdateNum>(shown);
        update.oldNum = old;
        // The sprites are named n2 to n7, so the index is the old number minus two. An old sprite
        // named 5 picks index 3, n5.
        update.Numsprites = Enumerable.Range(2, 6).Select(n => Scene.Sprite("n" + n)).ToArray();
        Host.Frame();
        // While the old renderer has no sprite, the child's sprite stays empty.
        Assert.Null(child.sprite);
        old.sprite = Scene.Sprite("5");
        Host.Frame();
        Assert.Same(update.Numsprites[3], child.sprite);
    }

    [Fact]
    public void SoldierSoundRepeatsOnceAClipLengthWhileTheBulletIsActive()
    {
        Scene.Begin("sMath_SceneEnd");
        GameObject soldier = Scene.Obj("soldier");
        Scene.Add<AudioSource>(soldier).clip = (AudioClip)Resources.Load("march");
        GameObject bullet = Scene.Obj("bullet");
        Scene.Add<sMath_SoldiersNum>(soldier).bullet = bullet;
        // march starts three times in 2.5 s. Once the bullet object is inactive, two more seconds
        // bring no more starts.
        Host.Run(2.5f);
        Assert.Equal(3, Scene.Count("march"));
        bullet.SetActive(false);
        Host.Run(2);
        Assert.Equal(3, Scene.Count("march"));
    }

    [Fact]
    public void ParabolicFlightArcsToTheTargetKeepingZAndDropsASecondCall()
    {
        Scene.Begin("sMath_Scene1.1.3");
        GameObject fire = Scene.Obj("fire");
        fire.transform.position = new Vector3(0, 0, 5);
        sMath_IParabolicTo flight = Scene.Add<sMath_IParabolicTo>(fire);
        // The flight goes from (0,0,5) to (4,-2) over 1 s. At half time x is near 2 and y lies
        // above both ends, while z stays 5. The second ParabolicTo call during the flight is
        // dropped, so the flight still ends at (4,-2,5).
        flight.m_TargetPosition = new Vector2(4, -2);
        flight.m_Time = 1;
        flight.Play();
        Host.Run(0.5f);
        Assert.True(flight.IsAct);
        Assert.InRange(fire.transform.position.x, 1.9f, 2.1f);
        Assert.InRange(fire.transform.position.y, 0.2f, 2f);
        flight.ParabolicTo(new Vector2(-4, 0), 1, -10);
        Scene.Until(() => !flight.IsAct, 2);
        Assert.Equal(new Vector3(4, -2, 5), fire.transform.position);
    }

    [Fact]
    public void MainCameraTakesTheDesignFrameAndWarnsWithoutNetwork()
    {
        Scene.Begin("sMath_Home");
        // The network is set to unreachable before the camera script's first frame, so it plays
        // nowifi. The camera gets a 16:9 aspect and an orthographic size of 3.6, and the screen
        // never sleeps.
        Application.internetReachability = NetworkReachability.NotReachable;
        Scene.Add<sMath_main_camera>(Camera.main.gameObject);
        Host.Frame();
        Assert.Equal(16f / 9, Camera.main.aspect, 5);
        Assert.Equal(3.6f, Camera.main.orthographicSize, 5);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(new[] { "nowifi" }, Host.Played);
    }

    [Fact]
    public void AnimationEventsReachSoundsOrderParticleAndScenes()
    {
        Scene.Begin("sMath_ScrawlScene");
        GameObject manager = Scene.Obj("Manager");
        sMath_ScrawlScene scrawl = Scene.Add<sMath_ScrawlScene>(manager);
        // Disabled so that only the event calls act on it; the click event still reads its
        // ClickParticle.
        scrawl.enabled = false;
        scrawl.ClickParticle = Scene.Particle("ClickParticle");
        GameObject face = Scene.Obj("face", null, 3, 4);
        SpriteRenderer renderer = Scene.Add<SpriteRenderer>(face);
        Animator animator = Scene.Animator(face);
        sMath_AnimaEvents events = Scene.Add<sMath_AnimaEvents>(face);
        Host.Frame();

        // The three sound events start firemove, NewWand and openDoor in call order. The click
        // event moves the particle to the face at (3,4) and plays it. fireDelete destroys the face
        // by the next frame.
        events.playFireMoveMusic();
        events.playShowWandSound();
        events.playOpenDoorMusic();
        Assert.Equal(new[] { "firemove", "NewWand", "openDoor" }, Host.Played);
        events.SetOrderInLayer(5);
        Assert.Equal(5, renderer.sortingOrder);
        events.SetPharaohFaceAnimaEnable();
        Assert.False(animator.enabled);
        events.PlayCLickAniamtion();
        Assert.True(scrawl.ClickParticle.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(new Vector3(3, 4, 0), scrawl.ClickParticle.transform.position);
        events.fireDelete();
        Host.Frame();
        Assert.True(face == null);

        Scene.Begin("sMath_Scene1.2.5");
        sMath_AnimaEvents failedCard = Scene.Add<sMath_AnimaEvents>(Scene.Obj("failedCard"));
        Host.Frame();
        // flushGame plays click5 and destroys the card within two seconds, and the active scene is
        // still sMath_Scene1.2.5.
        failedCard.flushGame();
        Assert.Equal(new[] { "click5" }, Host.Played);
        Scene.Until(() => failedCard == null, 2);
        Assert.Equal("sMath_Scene1.2.5", Scene.Active);
    }

    [Fact]
    public void ClickReleasedOnTheColliderLoadsTheNamedScene()
    {
        Scene.Begin("sMath_Home");
        GameObject button = Scene.Tappable("go");
        Scene.Add<NewBehaviourScript>(button)._name = "sMath_Select";
        Host.Frame();
        // A tap at (3,3) misses the collider at the origin and loads nothing. A tap on the object
        // loads the scene named in _name.
        Scene.TapAt(new Vector3(3, 3, 0));
        Assert.Equal("sMath_Home", Scene.Active);
        Scene.Tap(button);
        Assert.Equal("sMath_Select", Scene.Active);
    }

    [Fact]
    public void GameManagerHelpersShuffleAndMeasureAsTheLevelsNeed()
    {
        Scene.Begin("sMath_Home");
        sMath_GameManager manager = sMath_GameManager.getInstance();
        // GetRandoms(4, 0, 4) gives four distinct values, 0 to 3, in some order.
        int[] picks = manager.GetRandoms(4, 0, 4);
        Assert.Equal(new[] { 0, 1, 2, 3 }, picks.OrderBy(n => n));

        GameObject[] cards = Enumerable.Range(0, 5).Select(i => Scene.Obj("card" + i, null, i, 0)).ToArray();
        GameObject[] shuffled = (GameObject[])cards.Clone();
        // With true, the array order is shuffled and the positions are handed out again, so
        // shuffled[i] sits at x = i. Without the flag only the array order changes, and each card
        // keeps the x it had.
        manager.OutoforderTransform(shuffled, true);
        Assert.NotEqual(cards, shuffled);
        Assert.Equal(cards.OrderBy(c => c.name), shuffled.OrderBy(c => c.name));
        for (int i = 0; i < shuffled.Length; i++) Assert.Equal(new Vector3(i, 0, 0), shuffled[i].transform.position);

        GameObject[] before = (GameObject[])shuffled.Clone();
        manager.OutoforderTransform(shuffled);
        Assert.NotEqual(before, shuffled);
        Assert.All(shuffled, c => Assert.Equal(System.Array.IndexOf(before, c), c.transform.position.x));

        GameObject origin = Scene.Obj("origin");
        // (0.6, 0.3) is about 0.67 from the origin and counts as close; 0.8 does not.
        Assert.True(manager.GetTwoObjLenth(origin, new Vector3(0.6f, 0.3f, 0)));
        Assert.False(manager.GetTwoObjLenth(origin, new Vector3(0.8f, 0, 0)));
    }
}
