/*
 * Plays through chapter scenes 1.1.1 to 1.1.4 in a scripted host. Builders create each level
 * manager and its objects by hand. Helpers tap, drag and wait on time-limited conditions, and
 * assertions read played clip names, animator flags, the active scene and shared scene data.
 * Dialogue, Pyramid and the helpers after them take the level type or its objects as parameters,
 * so the summaries' 1.2.x levels reuse the same steps. Scene.Data.b_lastScene links 1.1.3 and
 * 1.1.4: a wrong stone in 1.1.4 sets it and returns to 1.1.3, which then skips its opening
 * dialogue.
 */
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FirstHalfTests
{

    /// <summary>Levels 1.1.1 and 1.2.1: the hero, the chief, the mask with its panel, the grass and the cards.</summary>
    internal static T Dialogue<T>(string scene) where T : MonoBehaviour
    {
        Scene.Begin(scene);
        T level = Scene.Add<T>(Scene.Obj("Manager"));
        // T is known only as a MonoBehaviour, so fields are assigned through dynamic. A field name
        // the level type lacks fails only at run time, with a binder exception.
        dynamic d = level;
        d.Hero = Scene.Armature("Hero", -6, -5, animator: true);
        d.chief = Scene.Tappable("chief", null, 6, -3);
        Scene.Add<UnityArmatureComponent>(d.chief);
        d.Mask = Scene.Obj("Mask");
        Scene.Animator(d.Mask, false);
        Scene.Animator(Scene.Obj("panel", d.Mask), false);
        d.grass = new[] { Scene.Add<UnityArmatureComponent>(Scene.Obj("grass1")), Scene.Add<UnityArmatureComponent>(Scene.Obj("grass2")) };
        d.lineNumPos = Scene.Add<SpriteRenderer>(Scene.Obj("lineNum"));
        d.NumPos = Scene.Add<SpriteRenderer>(Scene.Obj("Num"));
        d.lineNumSprite = Enumerable.Range(0, 5).Select(i => Scene.Sprite("line" + i)).ToArray();
        d.NumSprite = Enumerable.Range(0, 5).Select(i => Scene.Sprite("num" + i)).ToArray();
        d.Button_skip = Scene.Obj("Button_skip");
        Scene.Add<Button>(d.Button_skip);
        // The skip button starts inactive. The replay helper waits for it to become active as the
        // sign that a replay has begun.
        d.Button_skip.SetActive(false);
        d.clickparticle = Scene.Particle("clickparticle");
        return level;
    }

    static sMath_level111 Level111() => Dialogue<sMath_level111>("sMath_Scene1.1.1");

    [Fact]
    public void Level111DialogueAndPanelsPlayThenAnEmptyTapLoadsTheNextScene()
    {
        sMath_level111 level = Level111();
        Scene.Until(() => Host.Played.Contains("chiefVoice5"), 30);
        // The exact list also shows that chiefVoice3 and dogVoice4 are never played in this
        // stretch.
        Assert.Equal(new[] { "dogVoice1", "chiefVoice1", "dogVoice2", "chiefVoice2", "dogVoice3", "chiefVoice4", "dogVoice5", "chiefVoice5" }, Host.Played);
        // A tap on empty ground moves on to the panel lines. Skip(8) compares only the clips
        // played after the first eight.
        Scene.TapAt(new Vector3(-5, 5, 0));
        Scene.Until(() => Host.Played.Contains("dogVoice6"), 30);
        Assert.Equal(new[] { "chiefVoice6", "chiefVoice7", "chiefVoice8", "chiefVoice9", "dogVoice6" }, Host.Played.Skip(8));
        Assert.Equal("sMath_Scene1.1.1", Scene.Active);
        LeaveByEmptyTap("sMath_Scene1.1.2");
        // Finishing the level makes exactly one pop-up ad request.
        Assert.Equal(1, AdManager.Instance.popAdRequests);
    }

    /// <summary>Once the dog's closing line is over, a tap on empty ground loads the next scene.</summary>
    internal static void LeaveByEmptyTap(string next)
    {
        // Gives the dog's closing line time to end; a tap earlier than this is not used to leave.
        Host.Run(1.1f);
        Scene.TapAt(new Vector3(-5, 5, 0));
        Scene.Until(() => Scene.Active == next, 2);
    }

    /// <summary>Taps the chief during the dog's closing line; during the replay an empty tap stays in the scene.</summary>
    internal static void ReplayFromTheClosingLine(GameObject chief, GameObject skip, string scene)
    {
        Scene.Until(() => Host.Played.Contains("dogVoice6"), 60);
        Scene.Tap(chief);
        // The skip button becoming active marks the replay. An empty tap one second later must
        // leave the scene unchanged.
        Scene.Until(() => skip.activeSelf, 5);
        Scene.TapAt(new Vector3(-5, 5, 0));
        Host.Run(1);
        Assert.Equal(scene, Scene.Active);
    }

    [Fact]
    public void Level111ChiefReplaysThePanelsAndSkipJumpsToTheClose()
    {
        sMath_level111 level = Level111();
        ReplayFromTheClosingLine(level.chief, level.Button_skip, "sMath_Scene1.1.1");
        // During the replay the first child of the mask, the panel, has its show flag set.
        Assert.True(level.Mask.transform.GetChild(0).GetComponent<Animator>().GetBool("show"));
        level.Button_skip.GetComponent<Button>().onClick.Invoke();
        Assert.False(level.Button_skip.activeSelf);
        // Skip jumps straight to the close: dogVoice6 plays a second time while chiefVoice6 still
        // counts one, so the skipped panel lines are not replayed.
        Scene.Until(() => Scene.Count("dogVoice6") == 2, 10);
        Assert.Equal(1, Scene.Count("chiefVoice6"));
        LeaveByEmptyTap("sMath_Scene1.1.2");
    }

    /// <summary>Levels 1.1.2 and 1.2.2: the hero, the door, the grass, the tree and a pyramid with one tappable part.</summary>
    internal static T Pyramid<T>(string scene, out GameObject part) where T : MonoBehaviour
    {
        Scene.Begin(scene);
        T level = Scene.Add<T>(Scene.Obj("Manager"));
        dynamic d = level;
        d.Hero = Scene.Armature("Hero", -6, -5, animator: true);
        d.OpenDoor = Scene.Obj("OpenDoor");
        Scene.Animator(d.OpenDoor, false);
        d.grass = Scene.Add<UnityArmatureComponent>(Scene.Obj("grass"));
        d.tree = Scene.Add<UnityArmatureComponent>(Scene.Obj("tree"));
        d.HandPoint = Scene.Hidden("HandPoint");
        d.clickparticle = Scene.Particle("clickparticle");
        // Only the stone inside the pyramid at (4, 2) is tappable. The pyramid itself only
        // positions it.
        part = Scene.Tappable("stone", Scene.Obj("pyramid", null, 4, 2));
        return level;
    }

    /// <summary>Waits for the hint, taps the pyramid and checks the door opens and the hero walks out to the next scene.</summary>
    internal static void OpenPyramid(GameObject handPoint, GameObject hero, GameObject door, GameObject part, string hint, string next)
    {
        Scene.Until(() => handPoint.activeSelf, 10);
        // The hint clip is the last sound played when the hand appears. The wait of 1.1 s lets it
        // finish before the tap.
        Assert.Equal(hint, Host.Played.Last());
        Host.Run(1.1f);
        Scene.Tap(part);
        Assert.False(handPoint.activeSelf);
        // The tap hides the hand and enables the door animator. The hero then walks, with its
        // playing flag set, until the next scene loads within seven seconds.
        Assert.True(door.GetComponent<Animator>().enabled);
        Scene.Until(() => hero.GetComponent<UnityArmatureComponent>().animation.lastAnimationState.name == "walk", 2);
        Assert.True(hero.GetComponent<Animator>().GetBool("playing"));
        Scene.Until(() => Scene.Active == next, 7);
    }

    [Fact]
    public void Level112TapOnThePyramidOpensTheDoorAndTheHeroWalksOut()
    {
        sMath_level112 level = Pyramid<sMath_level112>("sMath_Scene1.1.2", out GameObject part);
        OpenPyramid(level.HandPoint, level.Hero, level.OpenDoor, part, "dogVoice7", "sMath_Scene1.1.3");
    }

    /// <summary>
    /// Template for the fire projectiles in level 1.1.3, with a parabolic mover and an animator.
    /// </summary>
    static GameObject Fire(string name)
    {
        GameObject fire = Host.MakeAsset(new GameObject(name));
        Scene.Add<sMath_IParabolicTo>(fire);
        Scene.Animator(fire);
        return fire;
    }

    /// <summary>
    /// A tappable box at double scale holding four fire children at x = -0.3, -0.1, 0.1 and 0.3 (i
    /// * 0.2 - 0.3). The level shows a count by activating some of them, and Fires counts the
    /// active ones.
    /// </summary>
    static GameObject Box(string name, float x)
    {
        GameObject box = Scene.Tappable(name, null, x, -5);
        box.transform.localScale = new Vector3(2, 2, 1);
        Scene.Animator(box, false);
        for (int i = 0; i < 4; i++) Scene.Obj("fire" + i, box, i * 0.2f - 0.3f, 0);
        return box;
    }

    static sMath_level113 Level113(bool lastScene)
    {
        Scene.Begin("sMath_Scene1.1.3");
        // Set before the manager is added, so the level sees it from its first update.
        Scene.Data.b_lastScene = lastScene;
        sMath_level113 level = Scene.Add<sMath_level113>(Scene.Obj("Manager"));
        level.Hero = Scene.Armature("Hero", -6, -5, animator: true);
        level.Mummy = Scene.Obj("Mummy", null, 6, 2);
        Scene.Animator(level.Mummy, false);
        Scene.Add<UnityArmatureComponent>(Scene.Obj("mummyArmature", level.Mummy));
        level.DontFight = Scene.Obj("DontFight");
        Scene.Animator(level.DontFight, false);
        level.Fighting = Scene.Obj("Fighting");
        Scene.Animator(level.Fighting, false);
        level.game = Scene.Obj("game").transform;
        Scene.Animator(level.game.gameObject, false);
        level.Selectkuang1 = Box("kuang1", -4);
        level.Selectkuang2 = Box("kuang2", 4);
        level.Mummy_FiresPos = Enumerable.Range(0, 3).Select(i => Scene.Obj("firePos" + i, level.Mummy, i - 1, 1)).ToArray();
        level.H_fireprefab = Fire("H_fire");
        level.M_fireprefab = Fire("M_fire");
        level.M_fireprefab1 = Fire("M_fire1");
        level.bloodPanle = Scene.Obj("bloodPanle");
        Scene.Add<Image>(Scene.Obj("fill", level.bloodPanle));
        level.bloodPanle.SetActive(false);
        level.clickparticle = Scene.Particle("clickparticle");
        level.H_bruiseParticle = Scene.Particle("H_bruise");
        level.FireDeleteparitlce = Scene.Particle("FireDelete");
        level.airExplodeParticle = Scene.Particle("airExplode");
        return level;
    }

    static int Fires(GameObject box) => Enumerable.Range(0, 4).Count(i => box.transform.GetChild(i).gameObject.activeSelf);

    /// <summary>Taps the box with more (or fewer) fires until the level takes the pick.</summary>
    static void Pick(sMath_level113 level, bool more)
    {
        int picks = Scene.Count("click3");
        // Taps repeatedly until click3 plays again, which marks a pick the level has taken. Each
        // pass reads the fire counts afresh, so taps made before the counts appear or while input
        // is closed do no harm.
        Scene.Until(() =>
        {
            bool firstHasMore = Fires(level.Selectkuang1) > Fires(level.Selectkuang2);
            Scene.Tap(firstHasMore == more ? level.Selectkuang1 : level.Selectkuang2);
            return Scene.Count("click3") > picks;
        }, 60);
    }

    static float Health(sMath_level113 level) => level.bloodPanle.transform.GetChild(0).GetComponent<Image>().fillAmount;

    [Fact]
    public void Level113FiveWinsKillTheMummyAndSmallerPicksCostNothing()
    {
        sMath_level113 level = Level113(false);
        Scene.Until(() => Host.Played.Contains("dogVoice11"), 40);
        Assert.Contains("mummyVoice3", Host.Played);
        Assert.True(level.bloodPanle.activeSelf);

        // Picking the box with fewer fires plays dogDeath and leaves the mummy at full health.
        Pick(level, more: false);
        Scene.Until(() => Host.Played.Contains("dogDeath"), 10);
        Assert.Equal(1f, Health(level));
        // Each pick of the larger box removes a fifth of the mummy's health: hp 4 gives 0.8, down
        // to 0 on the fifth. The box scale returns to (2, 2, 1) after each pick.
        for (int hp = 4; hp >= 0; hp--)
        {
            Pick(level, more: true);
            Scene.Until(() => Health(level) == hp / 5f, 20);
            Assert.Equal(new Vector3(2, 2, 1), level.Selectkuang1.transform.localScale);
        }
        // The mummy counts as beaten when it is destroyed or inactive. The health bar is hidden,
        // then 1.1.4 loads.
        Scene.Until(() => level.Mummy == null || !level.Mummy.activeSelf, 20);
        Assert.False(level.bloodPanle.activeSelf);
        Scene.Until(() => Scene.Active == "sMath_Scene1.1.4", 5);
        Assert.Equal(1, AdManager.Instance.popAdRequests);
    }

    [Fact]
    public void Level113ComingBackFromTheStonesSkipsTheDialogue()
    {
        // With b_lastScene set, dogVoice11 arrives within six seconds and none of the opening
        // dialogue plays.
        Level113(true);
        Scene.Until(() => Host.Played.Contains("dogVoice11"), 6);
        Assert.DoesNotContain("dogVoice9", Host.Played);
        Assert.DoesNotContain("mummyVoice3", Host.Played);
    }

    static sMath_level114 Level114()
    {
        Scene.Begin("sMath_Scene1.1.4");
        sMath_level114 level = Scene.Add<sMath_level114>(Scene.Obj("Manager"));
        level.game = Scene.Animator(Scene.Obj("game"));
        level.Hero = Scene.Armature("Hero", -6, -7, animator: true);
        level.Wood = Scene.Obj("Wood", null, 0, 8.5f);
        for (int i = 0; i < 3; i++) Scene.Obj("sword" + i, level.Wood).SetActive(false);
        level.Rope = Scene.Obj("Rope", null, 4.7f, 8);
        GameObject ropeStone = Scene.Obj("ropeStone", level.Rope, 0, -1);
        Scene.Add<SpriteRenderer>(ropeStone);
        level.ropeStoneNum = Scene.Obj("ropeStoneNum", ropeStone);
        Scene.Add<SpriteRenderer>(level.ropeStoneNum);
        // Three stone slots at x = -6, -3 and 0 on y = -6. Each slot holds one tappable stone,
        // whose first child shows the number sprite.
        level.stonePoss = Enumerable.Range(0, 3).Select(i => Scene.Obj("stonePos" + i, null, -6 + 3 * i, -6)).ToArray();
        level.Selectstones = level.stonePoss.Select((p, i) =>
        {
            GameObject stone = Scene.Tappable("stone" + i, p);
            Scene.Add<SpriteRenderer>(stone);
            Scene.Add<SpriteRenderer>(Scene.Obj("num", stone));
            return stone;
        }).ToArray();
        level.NumSprites = Enumerable.Range(0, 5).Select(i => Scene.Sprite("num" + i)).ToArray();
        level.stoneSprites = Enumerable.Range(0, 3).Select(i => Scene.Sprite("stone" + i)).ToArray();
        level.Door = Scene.Obj("Door");
        Scene.Animator(level.Door, false);
        level.Mg = Scene.Obj("Mg");
        Scene.Animator(level.Mg, false);
        level.Mummy = Scene.Obj("Mummy");
        Scene.Animator(level.Mummy, false);
        Scene.Add<UnityArmatureComponent>(Scene.Obj("mummyArmature", level.Mummy));
        level.ResurrectionParticle = Scene.Particle("Resurrection");
        level.ResurrectionParticle.SetActive(false);
        level.GragRoation = Scene.Hidden("GragRoation");
        level.clickparticle = Scene.Particle("clickparticle");
        level.rightparticle = Scene.Particle("rightparticle");
        level.stoneDownparticle = Scene.Particle("stoneDown");
        return level;
    }

    static string Rope(sMath_level114 level) => level.ropeStoneNum.GetComponent<SpriteRenderer>().sprite.name;

    /// <summary>Drags the stone showing that number onto the rope stone, once the stones are in place, until the level takes the drop.</summary>
    static void DropStone(sMath_level114 level, string number)
    {
        int drops = Scene.Count("click3");
        Scene.Until(() =>
        {
            // Finds the stone whose number sprite has that name. It drags only once all three
            // stones sit at their slot origin and Scene.Data.b_input is true, because a drag made
            // while stones are moving or input is closed would not be taken.
            GameObject stone = level.Selectstones.FirstOrDefault(s => s.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite?.name == number);
            if (stone != null && level.Selectstones.All(s => s.transform.localPosition == Vector3.zero) && Scene.Data.b_input)
                Scene.Drag(stone.transform.position, level.ropeStoneNum.transform.position);
            return Scene.Count("click3") > drops;
        }, 30);
    }

    [Fact]
    public void Level114GreaterStonesWinThreeRoundsAndOpenTheDoor()
    {
        sMath_level114 level = Level114();
        Scene.Until(() => level.GragRoation.activeSelf, 30);
        // The rope starts at num1. Dropping the equal stone is taken, since click3 plays, and
        // hides the hint, but leaves the rope number unchanged.
        Assert.Equal("num1", Rope(level));
        DropStone(level, "num1");
        Assert.False(level.GragRoation.activeSelf);
        Assert.Equal("num1", Rope(level));
        GameObject held = level.Selectstones.First(s => s.transform.localPosition == Vector3.zero);
        // A stone dragged anywhere other than the rope returns to its slot at scale 1.
        Scene.Drag(held.transform.position, held.transform.position + new Vector3(0, 3, 0));
        Assert.Equal(Vector3.zero, held.transform.localPosition);
        Assert.Equal(new Vector3(1, 1, 1), held.transform.localScale);
        // Each round drops the stone one higher than the rope (num2, num3, num4), and the rope
        // then shows the dropped number.
        for (int round = 1; round <= 3; round++)
        {
            DropStone(level, "num" + (round + 1));
            Assert.Equal("num" + (round + 1), Rope(level));
        }
        // After the third round the door opens and the game fades. The next scene is the drawing
        // scene, entered with b_lastScene cleared.
        Scene.Until(() => level.Door.GetComponent<Animator>().enabled, 30);
        Assert.True(level.game.GetBool("Disappear"));
        Scene.Until(() => Scene.Active == "sMath_ScrawlScene", 30);
        Assert.Contains("dogVoice14", Host.Played);
        Assert.False(Scene.Data.b_lastScene);
    }

    [Fact]
    public void Level114SmallerStoneBringsTheMummyBackAndReturnsToTheFight()
    {
        sMath_level114 level = Level114();
        Scene.Until(() => level.GragRoation.activeSelf, 30);
        // A smaller stone disables every stone's collider, replays the resurrection and mummy
        // animators, and returns to 1.1.3 with b_lastScene set.
        DropStone(level, "num0");
        Scene.Until(() => level.ResurrectionParticle.activeSelf, 30);
        Assert.All(level.Selectstones, s => Assert.False(s.GetComponent<BoxCollider2D>().enabled));
        Assert.True(level.Mummy.GetComponent<Animator>().enabled);
        Scene.Until(() => Scene.Active == "sMath_Scene1.1.3", 30);
        Assert.True(Scene.Data.b_lastScene);
    }
}
