/*
 * Plays the colouring scene, tracing level 1.1.6 and the end scene through the stub host. Each
 * test builds its scene by hand with Scene helpers, fills the level script's public fields, then
 * waits with Scene.Until until the script opens input. Input is then given frame by frame: taps,
 * drags of the pen, and traces that press on a path point, move through the next points in quarter
 * steps and release. The assertions read fields, positions, sprites, the names the host records as
 * played, the active scene and the shared Scene.Data. The internal static builders take the scene
 * name, first digit and seal name, so they also build the night variant when firstDigit is not 0.
 */
using System.IO;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EndOfFirstHalfTests
{
    /// <summary>
    /// Index i ties together the swatch object, its bg_ and pen_ sprites and its choose_ object. So
    /// yellow, at index 4, is the ColorsChoose[4] checked in the first test, and swatch i gets 2·i
    /// as its first Scene.Obj coordinate, from 0 to 8.
    /// </summary>
    static readonly string[] Colours = { "blue", "green", "red", "pink", "yellow" };

    /// <summary>
    /// Returns once the pharaoh has been tapped, the head texture is on and input is open. By then
    /// the scene's own wand must compare equal to null (the stub's Object == gives that for a
    /// destroyed object), and Hero must be inactive.
    /// </summary>
    static sMath_ScrawlScene Scrawl()
    {
        Scene.Begin("sMath_ScrawlScene");
        GameObject manager = Scene.Obj("Manager");
        sMath_ScrawlScene level = Scene.Add<sMath_ScrawlScene>(manager);
        level.pharaoh = Scene.Tappable("pharaoh", Scene.Obj("pharaohs", null, 12, 6));
        Scene.Add<UnityArmatureComponent>(level.pharaoh);
        level.pharaohFace = Scene.Obj("pharaohFace");
        Scene.Animator(level.pharaohFace, false);
        level.bg = Scene.Animator(Scene.Obj("bg"), false);
        level.talk = Scene.Animator(Scene.Obj("talk"), false);
        level.headTexture = Scene.Animator(Scene.Obj("headTexture"), false);
        level.wand = Scene.Obj("wand");
        Scene.Animator(level.wand, false);
        level.ColorBackGround = Scene.Obj("ColorBackGround", null, -8, -8);
        Scene.Add<SpriteRenderer>(level.ColorBackGround);
        foreach (var (name, i) in Colours.Select((n, i) => (n, i))) Scene.Tappable(name, level.ColorBackGround, i * 2, 0);
        level.pen = Scene.Tappable("pen", Scene.Obj("tools"), -4.28f, 1.09f);
        level.pen.GetComponent<BoxCollider2D>().enabled = false;
        Scene.Add<SpriteRenderer>(level.pen);
        GameObject tip = Scene.Obj("tip", level.pen, 0.4f, -0.4f);
        CircleCollider2D tipCollider = Scene.Add<CircleCollider2D>(tip);
        tipCollider.radius = 0.1f;
        tipCollider.isTrigger = true;
        // The pen's child tip carries a small trigger circle whose script reports to the manager.
        // Paint and the swatch drag steer by this tip, not by the pen's own position.
        Scene.Add<sMath_ScrawSceneTrigger>(tip).manager = manager;
        level.ColorbgSprite = Colours.Select(n => Scene.Sprite("bg_" + n)).ToArray();
        level.PenSprite = Colours.Select(n => Scene.Sprite("pen_" + n)).ToArray();
        level.ColorsChoose = Colours.Select(n => Scene.Obj("choose_" + n)).ToArray();
        // Nine regions in three rows of three: region i gets 2 + 2·(i % 3) and −1 + 2·(i / 3). So
        // region 4 gets (4, 1) and region 8 gets (6, 3). Each region has a child point that Paint
        // aims the tip at.
        level.PharaohFaceDestColor = Enumerable.Range(0, 9).Select(i => Scene.Obj("region" + i, null, 2 + i % 3 * 2, -1 + i / 3 * 2)).ToArray();
        foreach (GameObject region in level.PharaohFaceDestColor) Scene.Add<SpriteRenderer>(region);
        level.PharaohFaceDestPos = level.PharaohFaceDestColor.Select(r => Scene.Obj("point", r)).ToArray();
        level.dogHead = Scene.Obj("dogHead");
        Scene.Add<UnityArmatureComponent>(level.dogHead);
        level.Hero = Scene.Armature("Hero", -6, -7);
        level.wandprefab = Host.MakeAsset(new GameObject("wandprefab"));
        level.wandprefab.transform.position = new Vector3(-10, 4, 0);
        Scene.Add<BoxCollider2D>(level.wandprefab).enabled = false;
        Scene.Animator(level.wandprefab);
        level.HandPoint = Scene.Hidden("HandPoint");
        level.ClickParticle = Scene.Particle("ClickParticle");
        level.rightparticle = Scene.Particle("rightparticle");

        Scene.Until(() => level.HandPoint.activeSelf, 15);
        Scene.Tap(level.pharaoh);
        Scene.Until(() => level.headTexture.enabled && Scene.Data.b_input, 15);
        Assert.True(level.wand == null);
        Assert.False(level.Hero.activeSelf);
        return level;
    }

    static void Paint(sMath_ScrawlScene level, int region)
    {
        // This is the offset from the pen to its first child, the tip. Subtracting it from the
        // target makes the drag end with the tip, not the pen's origin, on the region's point.
        Vector3 tipOffset = level.pen.transform.GetChild(0).position - level.pen.transform.position;
        Scene.Drag(level.pen.transform.position, level.PharaohFaceDestPos[region].transform.position - tipOffset);
    }

    /// <summary>Taps a swatch, which also sends the pen back to its place.</summary>
    static void Pick(sMath_ScrawlScene level, string colour)
    {
        Scene.Tap(GameObject.Find(colour));
        Assert.Equal(colour, level.Cur_Color);
        // The pen counts as home once it is within the approximate Vector3 ==, that is, at a
        // squared distance under about 1e-10 from its build position.
        Scene.Until(() => level.pen.transform.position == new Vector3(-4.28f, 1.09f, 0), 5);
    }

    static Color RegionColour(sMath_ScrawlScene level, int region) => level.PharaohFaceDestColor[region].GetComponent<SpriteRenderer>().color;

    [Fact]
    public void ColouringEveryRegionRightBringsTheWandThatLoadsLevel116()
    {
        sMath_ScrawlScene level = Scrawl();
        // Painting starts with blue, which goes on regions 0 to 3. The run then puts yellow on 4
        // to 6, green on 7 and pink on 8, the set this test expects to bring the wand.
        Assert.Equal("blue", level.Cur_Color);
        for (int i = 0; i <= 3; i++) Paint(level, i);
        Assert.Equal(RegionColour(level, 0), RegionColour(level, 3));
        Assert.NotEqual(Color.white, RegionColour(level, 3));

        Vector3 tipOffset = level.pen.transform.GetChild(0).position - level.pen.transform.position;
        // Here the tip is dragged onto the yellow swatch instead of tapping it. That must select
        // yellow, switch the pen sprite and enlarge yellow's choose_ object.
        Scene.Drag(level.pen.transform.position, GameObject.Find("yellow").transform.position - tipOffset);
        Host.Frame();
        Assert.Equal("yellow", level.Cur_Color);
        Assert.Equal("pen_yellow", level.pen.GetComponent<SpriteRenderer>().sprite.name);
        // Assert.Equal on Vector3 goes through Equals, which is exact in the stub, so the scale
        // must be exactly 1.2f, 1.2f, 1.
        Assert.Equal(new Vector3(1.2f, 1.2f, 1), level.ColorsChoose[4].transform.localScale);
        for (int i = 4; i <= 6; i++) Paint(level, i);

        Pick(level, "green");
        Paint(level, 7);
        Pick(level, "pink");
        Paint(level, 8);

        // Success shows as curWand appearing with input open, dogVoice18 among the played names
        // and Hero active. Tapping curWand must then load level 1.1.6.
        Scene.Until(() => GameObject.Find("curWand") != null && Scene.Data.b_input, 15);
        Assert.Contains("dogVoice18", Host.Played);
        Assert.True(level.Hero.activeSelf);
        Scene.Tap(GameObject.Find("curWand"));
        Scene.Until(() => Scene.Active == "sMath_Scene1.1.6", 2);
    }

    [Fact]
    public void ColouringEveryRegionWithAWrongColourTurnsThemWhiteAgain()
    {
        sMath_ScrawlScene level = Scrawl();
        // Blue is still selected from Scrawl, so all nine regions get blue. The level must answer
        // with dogVoice15 last, and after input reopens every region is white again, no wand
        // appears and the scene stays.
        for (int i = 0; i < 9; i++) Paint(level, i);
        Assert.Equal("dogVoice15", Host.Played.Last());
        Scene.Until(() => Scene.Data.b_input, 5);
        // White is compared through the stub's approximate Color.Equals, so channels within about
        // 1e-5 of 1 pass.
        Assert.All(Enumerable.Range(0, 9), i => Assert.Equal(Color.white, RegionColour(level, i)));
        Assert.Null(GameObject.Find("curWand"));
        Assert.Equal("sMath_ScrawlScene", Scene.Active);
    }

    /// <summary>
    /// Points 0.6 apart: the two-stroke number's strokes meet at a right angle, each other number
    /// is one line with a checkpoint (named after its digit) at point 3.
    /// </summary>
    static GameObject[] Path(int number, int digit, int twoStroke, int firstStroke, int points)
    {
        // For the two-stroke number, the first firstStroke points run from −6 in 0.6 steps with
        // the second coordinate at 0. The rest hold the first coordinate at 0 and fall from 3 in
        // 0.6 steps. For day, points 0 to 13 reach 1.8, then points 14 to 22 go from 3 down to
        // −1.8.
        if (number == twoStroke)
            return Enumerable.Range(0, points).Select(j => Scene.Obj("p" + number + "_" + j, null,
                j < firstStroke ? -6 + 0.6f * j : 0, j < firstStroke ? 0 : 3 - 0.6f * (j - firstStroke))).ToArray();
        // Every other number gets eight points in a column, at −6 + 3·number, falling from 4 to
        // −0.2. For example, number 2 sits at 0.
        GameObject[] path = Enumerable.Range(0, 8).Select(j => Scene.Obj("p" + number + "_" + j, null, -6 + 3 * number, 4 - 0.6f * j)).ToArray();
        // The checkpoint child hangs under point 3, starts inactive and carries an armature. The
        // rewinds to 3 in the level tests use this index.
        Scene.Add<UnityArmatureComponent>(Scene.Obj("Num" + digit, path[3])).gameObject.SetActive(false);
        return path;
    }

    /// <summary>Level 1.1.6 (and, with the night names, 1.2.6): numbers under "bg", their lines, seals and paths.</summary>
    internal static T Tracing<T>(string scene, int firstDigit, string sealName) where T : MonoBehaviour
    {
        Scene.Begin(scene);
        T level = Scene.Add<T>(Scene.Obj("Manager"));
        // dynamic lets one builder set the same field names on whatever level type T is. A field
        // that the type lacks fails only at run time, with a RuntimeBinderException when that line
        // is reached.
        dynamic d = level;
        d.Hero = Scene.Armature("Hero", -6, -7.3f);
        d.Hero_z = Scene.Armature("Hero_z", 10, -4.8f);
        GameObject bg = Scene.Obj("bg");
        for (int k = 0; k < 5; k++)
        {
            Scene.Tappable("num_" + k, bg, -8 + 4 * k, 8);
            GameObject line = Scene.Obj("line" + k);
            Scene.Add<SpriteRenderer>(line);
            Scene.Obj("glow", line).SetActive(false);
            d.lineList.Add(line);
            // Each seal is an asset named sealName plus its digit, seal0 to seal4 for day.
            // SoldierWalksOff later finds its clone by that name plus (Clone).
            GameObject seal = Host.MakeAsset(new GameObject(sealName + (k + firstDigit)));
            seal.transform.position = new Vector3(4, -3, 0);
            Scene.Add<sMath_IParabolicTo>(seal);
            Scene.Add<UnityArmatureComponent>(Scene.Obj("armature", seal));
            d.lineSealList.Add(seal);
            d.lineSprites.Add(Scene.Sprite("done" + k));
            d.lineMaskSprites.Add(Scene.Sprite("mask" + k));
        }
        d.SceneTo = Scene.Animator(Scene.Obj("SceneTo"), false);
        d.wand = Scene.Obj("wand");
        d.line = Scene.Add<LineRenderer>(d.wand);
        d.wandChild = Scene.Obj("wandChild", d.wand);
        d.wandChild.SetActive(false);
        d.LineMask = Scene.Obj("LineMask");
        Scene.Add<SpriteRenderer>(d.LineMask);
        // Day is decided by firstDigit 0 alone. Day makes number 4 the two-stroke one, with 23
        // points, 14 of them in the first stroke, and uses lineFour. Otherwise number 0 gets 21
        // points, 16 first, and lineFive is used.
        bool day = firstDigit == 0;
        GameObject[][] paths = Enumerable.Range(0, 5).Select(k => Path(k, k + firstDigit, day ? 4 : 0, day ? 14 : 16, day ? 23 : 21)).ToArray();
        d.NumPath0 = paths[0];
        d.NumPath1 = paths[1];
        d.NumPath2 = paths[2];
        d.NumPath3 = paths[3];
        d.NumPath4 = paths[4];
        GameObject second = Scene.Obj(day ? "lineFour" : "lineFive");
        Scene.Add<LineRenderer>(second);
        if (day) d.lineFour = second; else d.lineFive = second;
        d.HandPoint = Scene.Hidden("HandPoint");
        d.Thunder = Scene.Particle("Thunder");
        d.clickparticle = Scene.Particle("clickparticle");
        d.rightparticle = Scene.Particle("rightparticle");
        Scene.Until(() => Scene.Data.b_input, 10);
        return level;
    }

    /// <summary>Taps a number and waits until its path is shown and drawing is open.</summary>
    internal static void Open(string digit)
    {
        // dogVoice20 is counted before the tap, so a play left over from an earlier number does
        // not end the wait early.
        int shown = Scene.Count("dogVoice20");
        Scene.Tap(GameObject.Find("num_" + digit));
        Scene.Until(() => Scene.Count("dogVoice20") > shown, 15);
        Host.Run(1.1f);
    }

    /// <summary>Presses on point from, drags through the path to point to, and releases.</summary>
    internal static void Trace(GameObject[] path, int from, int to)
    {
        // The pointer is placed before the press, so the press lands on the starting point. Each
        // segment then takes four frames, so tracing from 0 to 7 moves through 28 frames before
        // the release.
        Scene.PointAt(path[from].transform.position);
        Host.Press();
        Host.Frame();
        for (int j = from; j < to; j++)
            for (int step = 1; step <= 4; step++)
            {
                Vector3 a = path[j].transform.position, b = path[j + 1].transform.position;
                Scene.PointAt(a + (b - a) * (step / 4f));
                Host.Frame();
            }
        Host.Release();
        Host.Frame();
    }

    /// <summary>Traces from one point to another, releases early and waits for the rewind: the line keeps the points before the checkpoint, the wand stands on it.</summary>
    internal static void ReleaseEarly(LineRenderer line, GameObject wand, GameObject[] path, int from, int to, int checkpoint)
    {
        Trace(path, from, to);
        // positionCount must fall back to the checkpoint index, for example 3 after releasing
        // between points 0 and 6 of number 0. The wand must then stand exactly on that point,
        // since Assert.Equal on Vector3 uses the exact Equals.
        Scene.Until(() => line.positionCount == checkpoint, 5);
        Assert.Equal(path[checkpoint].transform.position, wand.transform.position);
        Host.Frame();
    }

    /// <summary>Waits for the number's soldier to appear, jump and walk off; returns its armature.</summary>
    internal static Animation SoldierWalksOff(string name, int jumps)
    {
        GameObject soldier = null;
        // The found clone is assigned inside the condition so it is kept. The second wait ends
        // when that reference compares equal to null, which the stub's Object == gives once the
        // object is destroyed, and jumpDown has been played jumps times over the whole run.
        Scene.Until(() => (soldier = GameObject.Find(name + "(Clone)")) != null, 10);
        Animation armature = soldier.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation;
        Scene.Until(() => soldier == null && Scene.Count("jumpDown") == jumps, 20);
        // The destroyed object is still readable through the reference, so its last x can be
        // checked: −8, to three decimal places.
        Assert.Equal(-8, soldier.transform.position.x, 3);
        return armature;
    }

    [Fact]
    public void Level116AllFiveNumbersTracedUnlockTheSecondHalfAndLoadTheEnd()
    {
        // lastname must already hold this scene's name once input opens.
        sMath_level116 level = Tracing<sMath_level116>("sMath_Scene1.1.6", 0, "seal");
        Assert.Equal("sMath_Scene1.1.6", Scene.Data.lastname);
        GameObject[][] paths = { level.NumPath0, level.NumPath1, level.NumPath2, level.NumPath3, level.NumPath4 };
        // Numbers 0 to 3 each trace their eight points in one go. Each soldier must play show,
        // jump_fall and walk, and the running jumpDown count reaches k + 1 after number k.
        for (int k = 0; k < 4; k++)
        {
            Open(k.ToString());
            Assert.True(level.lineList[k].activeSelf);
            Trace(paths[k], 0, 7);
            Assert.Equal(new[] { "show", "jump_fall", "walk" }, SoldierWalksOff("seal" + k, k + 1).played);
            Assert.Contains("Num" + k, Host.Played);
            Assert.False(level.lineList[k].activeSelf);
        }
        Open("4");
        // Number 4 is traced in two strokes. The first stroke ends at point 13, leaving 14
        // positions on lineFour with the wand at point 14. A release between points 14 and 18
        // rewinds to 14, and the trace from 14 to 22 finishes the number.
        Trace(level.NumPath4, 0, 13);
        Assert.Equal(14, level.lineFour.GetComponent<LineRenderer>().positionCount);
        Assert.Equal(level.NumPath4[14].transform.position, level.wand.transform.position);
        ReleaseEarly(level.line, level.wand, level.NumPath4, 14, 18, 14);
        Trace(level.NumPath4, 14, 22);
        SoldierWalksOff("seal4", 5);

        Scene.Until(() => level.HandPoint.activeSelf, 10);
        // The second-half flag stays false until the tap at (0, −8). It must be true once the end
        // scene is active, and the save file must then be 4 bytes long.
        Assert.False(Scene.Data.permanentData.b_BottomHalf);
        Scene.TapAt(new Vector3(0, -8, 0));
        Scene.Until(() => Scene.Active == "sMath_SceneEnd", 10);
        Assert.True(Scene.Data.permanentData.b_BottomHalf);
        Assert.Equal(4, new FileInfo(Application.persistentDataPath + "/StudyMath/sMathData").Length);
    }

    [Fact]
    public void Level116ReleasingEarlyRewindsToTheLastCheckpoint()
    {
        sMath_level116 level = Tracing<sMath_level116>("sMath_Scene1.1.6", 0, "seal");
        Open("0");
        // A release between points 0 and 6 keeps three line points without NumSoldiersShow
        // playing. Releasing again before point 5 stays at 3, and only the trace from 3 to 7
        // brings the soldier.
        ReleaseEarly(level.line, level.wand, level.NumPath0, 0, 6, 3);
        Assert.DoesNotContain("NumSoldiersShow", Host.Played);
        ReleaseEarly(level.line, level.wand, level.NumPath0, 3, 5, 3);
        Trace(level.NumPath0, 3, 7);
        SoldierWalksOff("seal0", 1);
    }

    internal static sMath_SceneEnd End(string lastScene)
    {
        Scene.Begin("sMath_SceneEnd");
        // lastname is set before the manager is added, because AddComponent on an active object
        // runs Awake at once. The tests then check the day or night choice that follows from it.
        Scene.Data.lastname = lastScene;
        sMath_SceneEnd end = Scene.Add<sMath_SceneEnd>(Scene.Obj("Manager"));
        end.game = Scene.Obj("game");
        end.SoldiersPrefabs = Enumerable.Range(0, 10).Select(i =>
        {
            GameObject soldier = Host.MakeAsset(new GameObject("soldier" + i));
            Scene.Add<sMath_IParabolicTo>(soldier);
            Scene.Add<UnityArmatureComponent>(Scene.Obj("armature", soldier));
            return soldier;
        }).ToArray();
        end.Day = new[] { Scene.Obj("sun") };
        end.night = new[] { Scene.Obj("moon") };
        end.Day[0].SetActive(false);
        end.night[0].SetActive(false);
        end.dog = Scene.Tappable("dog4fen3", null, -12, -6);
        Scene.Add<UnityArmatureComponent>(end.dog);
        end.GoNextScene_Button = Scene.Obj("GoNextScene_Button");
        Scene.Add<Button>(end.GoNextScene_Button);
        end.GoNextScene_Button.SetActive(false);
        end.HandPoint = Scene.Hidden("HandPoint");
        end.clickpartilce = Scene.Particle("clickpartilce");
        end.clickpartilce1 = Scene.Particle("clickpartilce1");
        Scene.Until(() => end.HandPoint.activeSelf, 10);
        return end;
    }

    /// <summary>Taps a soldier and waits for its show, jump and walk back; returns what its armature played.</summary>
    internal static Animation Show(sMath_SceneEnd end, string name)
    {
        GameObject soldier = GameObject.Find(name);
        // The local position is saved so the soldier can be required back in its slot after its
        // show. The tap lands 1.3 above the soldier.
        Vector3 slot = soldier.transform.localPosition;
        Animation armature = soldier.transform.GetChild(0).GetComponent<UnityArmatureComponent>().animation;
        Scene.TapAt(soldier.transform.position + new Vector3(0, 1.3f, 0));
        Scene.Until(() => end.GoNextScene_Button.activeSelf, 15);
        Assert.Equal(slot, soldier.transform.localPosition);
        Assert.Contains(name, Host.Played);
        return armature;
    }

    [Fact]
    public void EndSceneAfterDayShowsDaySoldiersAndTheNextButtonLoadsTheSecondHalf()
    {
        sMath_SceneEnd end = End("sMath_Scene1.1.6");
        Assert.Equal("bk1", sMath_AudioManager.BackAudio.clip.name);
        Assert.True(end.Day[0].activeSelf);
        Assert.False(end.night[0].activeSelf);
        Assert.Equal(new[] { "Num0", "Num1", "Num2", "Num3", "Num4" }, Enumerable.Range(0, 5).Select(i => end.game.transform.GetChild(i).name));
        Assert.False(end.GoNextScene_Button.activeSelf);
        Animation played = Show(end, "Num2");
        // Day soldiers play unprefixed clips with stand between each, ending in walk. The night
        // test expects the digit as a prefix and run instead of walk.
        Assert.Equal(new[] { "stand", "show", "stand", "jump_fall", "stand", "show", "stand", "walk", "stand" }, played.played);
        Assert.False(end.HandPoint.activeSelf);
        end.GoNextScene_Button.GetComponent<Button>().onClick.Invoke();
        Scene.Until(() => Scene.Active == "sMath_Scene1.2.1", 2);
    }

    [Fact]
    public void EndSceneAfterNightShowsNightSoldiersWithTheirOwnAnimations()
    {
        sMath_SceneEnd end = End("sMath_Scene1.2.6");
        Assert.True(end.night[0].activeSelf);
        Assert.False(end.Day[0].activeSelf);
        // The fifth child being Num9 shows that the night numbers end at 9.
        Assert.Equal("Num9", end.game.transform.GetChild(4).name);
        Animation played = Show(end, "Num7");
        Assert.Equal(new[] { "7stand", "7show", "7stand", "7jump_fall", "7stand", "7show", "7stand", "7run", "7stand" }, played.played);
    }
}
