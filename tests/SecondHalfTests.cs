using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SecondHalfTests
{
    [Fact]
    public void Level121DialogueAndPanelsPlayThenAnEmptyTapLoadsTheNextScene()
    {
        FirstHalfTests.Dialogue<sMath_level121>("sMath_Scene1.2.1");
        Scene.Until(() => Host.Played.Contains("dogVoice6"), 60);
        Assert.Equal(new[] { "bk1", "dogVoice1", "chiefVoice3", "dogVoice4", "chiefVoice10", "chiefVoice11", "chiefVoice12", "chiefVoice13", "chiefVoice14", "dogVoice6" }, Host.Played);
        FirstHalfTests.LeaveByEmptyTap("sMath_Scene1.2.2");
    }

    [Fact]
    public void Level122TapOnThePyramidOpensTheDoorAndTheHeroWalksOut()
    {
        sMath_level122 level = FirstHalfTests.Pyramid<sMath_level122>("sMath_Scene1.2.2", out GameObject part);
        FirstHalfTests.OpenPyramid(level.HandPoint, level.Hero, level.OpenDoor, part, "dogVoice23", "sMath_Scene1.2.3");
    }

    static sMath_level123 Level123()
    {
        Scene.Begin("sMath_Scene1.2.3");
        sMath_level123 level = Scene.Add<sMath_level123>(Scene.Obj("Manager"));
        level.Hero = Scene.Armature("Hero", -6, -6);
        level.wanddestPos = Enumerable.Range(1, 5).Select(i => Scene.Obj("dest" + i, null, -8 + 2 * i, 6)).ToArray();
        Scene.Obj("plank", level.wanddestPos[1]);
        Scene.Obj("plank", level.wanddestPos[3]);
        level.bad_bridge = Scene.Tappable("bridge1", Scene.Obj("bridges"), -2, 3);
        level.bad_bridge.GetComponent<BoxCollider2D>().enabled = false;
        level.intact_bridge = Scene.Hidden("intact_bridge");
        level.Fight = Scene.Animator(Scene.Obj("Fight"), false);
        level.selectWand = new[] { "plnk5", "plnk6", "plnk7", "plnk9" }.Select((name, i) =>
        {
            GameObject plank = Scene.Tappable(name, Scene.Obj("holder" + i, null, 0, -2.5f - i));
            Scene.Add<SpriteRenderer>(plank);
            Scene.Add<SpriteRenderer>(Scene.Obj("face", plank));
            return plank;
        }).ToArray();
        level.shadow = Scene.Hidden("shadow");
        level.HandPoint = Scene.Hidden("HandPoint");
        level.clickparticle = Scene.Particle("clickparticle");
        level.rightparticle = Scene.Particle("rightparticle");
        return level;
    }

    static void DragPlank(sMath_level123 level, string name, GameObject slot)
    {
        GameObject plank = level.selectWand.First(p => p.name == name);
        Scene.Drag(plank.transform.position, slot.transform.position);
    }

    [Fact]
    public void Level123PlanksInOrderMendTheBridgeAndAWrongOneSpringsBack()
    {
        sMath_level123 level = Level123();
        Scene.Until(() => level.HandPoint.activeSelf, 20);
        Scene.Tap(level.bad_bridge);
        Assert.False(level.HandPoint.activeSelf);
        Scene.Until(() => level.shadow.activeSelf && level.selectWand.All(p => p.transform.localPosition.x == 3.5f), 20);
        Assert.Equal(level.wanddestPos[0].transform.position, level.shadow.transform.position);

        DragPlank(level, "plnk6", level.wanddestPos[0]);
        Assert.Equal("dogVoice27", Host.Played.Last());
        GameObject wrong = level.selectWand.First(p => p.name == "plnk6");
        Scene.Until(() => wrong.transform.localPosition == Vector3.zero, 5);
        GameObject away = Scene.Obj("away", null, 8, 0);
        DragPlank(level, "plnk7", away);
        Assert.Equal("error", Host.Played.Last());

        DragPlank(level, "plnk5", level.wanddestPos[0]);
        Assert.Equal("dogVoice28", Host.Played.Last());
        Assert.Equal(level.wanddestPos[0].transform, level.selectWand.First(p => p.name == "plnk5").transform.parent);
        Assert.Equal(level.wanddestPos[2].transform.position, level.shadow.transform.position);
        Scene.Until(() => level.selectWand.First(p => p.name == "plnk7").transform.localPosition == Vector3.zero, 5);
        DragPlank(level, "plnk7", level.wanddestPos[2]);
        DragPlank(level, "plnk9", level.wanddestPos[4]);
        Assert.False(level.shadow.activeSelf);

        Scene.Until(() => level.intact_bridge.activeSelf, 5);
        Assert.False(level.bad_bridge.activeSelf);
        Scene.Until(() => level.HandPoint.activeSelf, 10);
        Assert.Equal("dogVoice29", Host.Played.Last());
        Scene.TapAt(new Vector3(8, -8, 0));
        Scene.Until(() => Scene.Active == "sMath_Scene1.2.4", 20);
        Assert.True(new Vector3(2.6f, 2, 0) == level.Hero.transform.localPosition);
    }

    static sMath_level124 Level124()
    {
        Scene.Begin("sMath_Scene1.2.4");
        sMath_level124 level = Scene.Add<sMath_level124>(Scene.Obj("Manager"));
        level.Hero = Scene.Armature("Hero", -2.2f, -6.8f, animator: true);
        level.cur_light = Scene.Hidden("cur_light");
        level.scratchPos = Enumerable.Range(0, 8).Select(i =>
        {
            GameObject pos = Scene.Obj("scratchPos" + i, null, -7 + 2 * i, 8);
            Scene.Obj("from", pos, 0, 2);
            return pos;
        }).ToArray();
        level.arrow = Host.MakeAsset(new GameObject("arrow"));
        level.scratch = Scene.Obj("scratch", Scene.Obj("scratches"));
        level.scratch.SetActive(false);
        level.rightbox = Scene.Tappable("rightbox", null, 8, 0);
        level.rightbox.SetActive(false);
        level.leftbox = Scene.Tappable("leftbox", null, -8, 0);
        level.leftbox.SetActive(false);
        level.homewall = Scene.Obj("homewall");
        Scene.Animator(level.homewall, false);
        level.Answerdestpos = Enumerable.Range(5, 5).Select(n => Scene.Obj("answer" + n, null, -8 + 4 * (n - 5), 4)).ToArray();
        level.mud = Host.MakeAsset(new GameObject("mud"));
        level.stone = Host.MakeAsset(new GameObject("stone"));
        GameObject[] Holes(int n) => Enumerable.Range(0, n).Select(i => Scene.Obj("hole" + n + "_" + i, null, i * 0.5f, -2)).ToArray();
        level.holepos5 = Holes(5);
        level.holepos6 = Holes(6);
        level.holepos7 = Holes(7);
        level.holepos8 = Holes(8);
        level.holepos9 = Holes(9);
        GameObject Wall(string name, string[] cards, out GameObject[] holders)
        {
            GameObject wall = Scene.Obj(name);
            holders = cards.Select((c, i) =>
            {
                GameObject holder = Scene.Obj("card" + c, wall, -4 + 4 * i, -6);
                Scene.Tappable(c, holder);
                return holder;
            }).ToArray();
            wall.SetActive(false);
            return wall;
        }
        level.wallright = Wall("wallright", new[] { "6", "8" }, out level.RgithselectCard);
        level.wallleft = Wall("wallleft", new[] { "5", "7", "9" }, out level.LeftselectCard);
        level.mud0 = Scene.Hidden("mud0");
        level.stone0 = Scene.Hidden("stone0");
        level.doorleft = Scene.Obj("doorleft", null, -1, 0);
        level.doorright = Scene.Obj("doorright", null, 1, 0);
        level.HandPoint = Scene.Hidden("HandPoint");
        level.clickparticle = Scene.Particle("clickparticle");
        level.rightparticle = Scene.Particle("rightparticle");
        level.airExplodeParticle = Scene.Particle("airExplode");
        return level;
    }

    /// <summary>Drags a card onto the answer slot of another number, once input is open.</summary>
    static void DragCard(string card, int slotNumber, sMath_level124 level)
    {
        Scene.Until(() => Scene.Data.b_input, 30);
        GameObject cardObject = GameObject.Find(card);
        Scene.Drag(cardObject.transform.position, level.Answerdestpos[slotNumber - 5].transform.position);
    }

    [Fact]
    public void Level124CardsFillBothWallsAndTheDoorsOpen()
    {
        sMath_level124 level = Level124();
        Scene.Until(() => level.rightbox.activeSelf && Scene.Data.b_input, 20);
        Assert.True(level.scratch.activeSelf);
        Assert.All(level.scratchPos, p => Assert.Equal(2, p.transform.childCount));
        Scene.Tap(level.rightbox);
        Assert.True(level.wallright.activeSelf);

        DragCard("6", 8, level);
        Assert.Equal("dogVoice32", Host.Played.FindLast(n => n.StartsWith("dog")));
        Scene.Until(() => GameObject.Find("6").transform.localPosition == Vector3.zero, 5);
        DragCard("6", 6, level);
        Assert.False(level.RgithselectCard[0].activeSelf);
        DragCard("8", 8, level);
        Scene.Until(() => level.leftbox.activeSelf && Scene.Data.b_input, 30);
        Assert.Equal(8, level.holepos8.Count(h => h.transform.childCount == 1));
        Assert.True(level.mud0.activeSelf);
        Assert.False(level.wallright.activeSelf);

        Scene.Tap(level.leftbox);
        foreach (string card in new[] { "5", "7", "9" }) DragCard(card, int.Parse(card), level);
        Scene.Until(() => level.stone0.activeSelf, 60);
        Scene.Until(() => Scene.Active == "sMath_Scene1.2.5", 20);
        Assert.True(new Vector3(2.1f, 0, 0) == level.doorright.transform.position);
        Assert.Contains("click4", Host.Played);
    }
}
