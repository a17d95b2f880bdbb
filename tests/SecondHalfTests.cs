/*
 * Plays the second half's levels 1.2.1 to 1.2.6 through the engine's pointer. Each test builds the
 * objects a level script expects and then taps, drags or swipes. It checks the voices started, the
 * objects shown and the next scene loaded. Dialogue, pyramid and tracing steps come from
 * FirstHalfTests and EndOfFirstHalfTests, and Level123, Level124 and Level125 build their scenes
 * here. Every input step first waits for a hand point, the input flag or an attack flag, because
 * acting earlier is not what these tests check.
 */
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
        sMath_level121 level = FirstHalfTests.Dialogue<sMath_level121>("sMath_Scene1.2.1");
        // The full started-clip list, opening with background bk1, fixes the order of the dialogue
        // lines up to dogVoice6.
        Scene.Until(() => Host.Played.Contains("dogVoice6"), 60);
        Assert.Equal(new[] { "bk1", "dogVoice1", "chiefVoice3", "dogVoice4", "chiefVoice10", "chiefVoice11", "chiefVoice12", "chiefVoice13", "chiefVoice14", "dogVoice6" }, Host.Played);
        FirstHalfTests.ReplayFromTheClosingLine(level.chief, level.Button_skip, "sMath_Scene1.2.1");
        // Invoking the skip button's onClick brings a second dogVoice6 within ten seconds.
        level.Button_skip.GetComponent<Button>().onClick.Invoke();
        Scene.Until(() => Scene.Count("dogVoice6") == 2, 10);
        FirstHalfTests.LeaveByEmptyTap("sMath_Scene1.2.2");
    }

    [Fact]
    public void Level122TapOnThePyramidOpensTheDoorAndTheHeroWalksOut()
    {
        // Level 1.2.2 reuses the pyramid steps with its own hand point, hero, door, voice
        // dogVoice23 and next scene.
        sMath_level122 level = FirstHalfTests.Pyramid<sMath_level122>("sMath_Scene1.2.2", out GameObject part);
        FirstHalfTests.OpenPyramid(level.HandPoint, level.Hero, level.OpenDoor, part, "dogVoice23", "sMath_Scene1.2.3");
    }

    /// <summary>
    /// Five destination slots sit along y 6 at x -6, -4, -2, 0 and 2. Slots 1 and 3 already hold a
    /// plank, so only slots 0, 2 and 4 take one. The bridge collider starts disabled, and four
    /// planks sit in holders at y -2.5 down to -5.5, each with its own renderer and a face child.
    /// </summary>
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
        // The drag goes from the plank's world position to the slot's over ten frames.
        GameObject plank = level.selectWand.First(p => p.name == name);
        Scene.Drag(plank.transform.position, slot.transform.position);
    }

    [Fact]
    public void Level123PlanksInOrderMendTheBridgeAndAWrongOneSpringsBack()
    {
        sMath_level123 level = Level123();
        // The hand point comes first, and tapping the bridge hides it. The shadow then marks slot
        // 0 while all planks slide to local x 3.5.
        Scene.Until(() => level.HandPoint.activeSelf, 20);
        Scene.Tap(level.bad_bridge);
        Assert.False(level.HandPoint.activeSelf);
        Scene.Until(() => level.shadow.activeSelf && level.selectWand.All(p => p.transform.localPosition.x == 3.5f), 20);
        Assert.Equal(level.wanddestPos[0].transform.position, level.shadow.transform.position);

        // plnk6 on slot 0 is wrong: dogVoice27 plays and the plank springs back to local zero in
        // its holder. A plank dropped away from every slot plays error instead.
        DragPlank(level, "plnk6", level.wanddestPos[0]);
        Assert.Equal("dogVoice27", Host.Played.Last());
        GameObject wrong = level.selectWand.First(p => p.name == "plnk6");
        Scene.Until(() => wrong.transform.localPosition == Vector3.zero, 5);
        GameObject away = Scene.Obj("away", null, 8, 0);
        DragPlank(level, "plnk7", away);
        Assert.Equal("error", Host.Played.Last());

        // plnk5 on slot 0 is right: dogVoice28 plays, the plank becomes a child of slot 0 and the
        // shadow moves to slot 2. The planks 5, 7 and 9 fill the empty slots 0, 2 and 4 in that
        // order.
        DragPlank(level, "plnk5", level.wanddestPos[0]);
        Assert.Equal("dogVoice28", Host.Played.Last());
        Assert.Equal(level.wanddestPos[0].transform, level.selectWand.First(p => p.name == "plnk5").transform.parent);
        Assert.Equal(level.wanddestPos[2].transform.position, level.shadow.transform.position);
        // plnk7 was dropped away earlier, so the test waits for it to be home again before
        // dragging it.
        Scene.Until(() => level.selectWand.First(p => p.name == "plnk7").transform.localPosition == Vector3.zero, 5);
        DragPlank(level, "plnk7", level.wanddestPos[2]);
        DragPlank(level, "plnk9", level.wanddestPos[4]);
        Assert.False(level.shadow.activeSelf);

        // After the mend the intact bridge shows, the broken one hides and the hand point returns
        // with dogVoice29. Unity's Vector3 == compares approximately, unlike Assert.Equal, for the
        // hero's final local position.
        Scene.Until(() => level.intact_bridge.activeSelf, 5);
        Assert.False(level.bad_bridge.activeSelf);
        Scene.Until(() => level.HandPoint.activeSelf, 10);
        Assert.Equal("dogVoice29", Host.Played.Last());
        DragPlank(level, "plnk6", away);
        Scene.Until(() => wrong.transform.localPosition == Vector3.zero, 5);
        Scene.Until(() => Scene.Active == "sMath_Scene1.2.4", 20);
        Assert.True(new Vector3(2.6f, 2, 0) == level.Hero.transform.localPosition);
    }

    /// <summary>
    /// Eight scratch positions each have a from child. Answer slots for the numbers 5 to 9 sit at y
    /// 4 and x -8, -4, 0, 4 and 8. There is one hole row for each count from 5 to 9. The right wall
    /// holds cards 6 and 8, the left wall 5, 7 and 9, and arrow, mud and stone go through
    /// Host.MakeAsset.
    /// </summary>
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
        // Builds a hidden wall with one holder per card at x -4 + 4i and y -6, each holding a
        // tappable named by its number. The holders come back through out as the level's card
        // arrays.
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
        // Slot index is the number minus five, so slot 8 is Answerdestpos[3] at x 4.
        Scene.Until(() => Scene.Data.b_input, 30);
        GameObject cardObject = GameObject.Find(card);
        Scene.Drag(cardObject.transform.position, level.Answerdestpos[slotNumber - 5].transform.position);
    }

    [Fact]
    public void Level124CardsFillBothWallsAndTheDoorsOpen()
    {
        sMath_level124 level = Level124();
        // Once start-up is done, each scratch position has two children: its from child and one
        // more that the level added.
        Scene.Until(() => level.rightbox.activeSelf && Scene.Data.b_input, 20);
        Assert.True(level.scratch.activeSelf);
        Assert.All(level.scratchPos, p => Assert.Equal(2, p.transform.childCount));
        Scene.Tap(level.rightbox);
        Assert.True(level.wallright.activeSelf);

        // Card 6 on slot 8 is wrong: the latest dog voice is dogVoice32 and the card returns to
        // local zero. On slot 6 its holder hides. Card 8 then finishes the right wall: all eight
        // holes of the 8 row get a child each, mud0 shows, the wall hides and the left box opens.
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
        // Cards 5, 7 and 9 go to their own slots. stone0 then shows, and 1.2.5 loads with the
        // right door moved from x 1 to 2.1.
        foreach (string card in new[] { "5", "7", "9" }) DragCard(card, int.Parse(card), level);
        Scene.Until(() => level.stone0.activeSelf, 60);
        Scene.Until(() => Scene.Active == "sMath_Scene1.2.5", 20);
        Assert.True(new Vector3(2.1f, 0, 0) == level.doorright.transform.position);
        Assert.Contains("click4", Host.Played);
    }

    [Fact]
    public void Level126AllFiveNumbersTracedShowTheSealsAndLoadTheNightEnd()
    {
        // Five tracing numbers with soldiers named from Sol; the level records itself as lastname.
        sMath_level126 level = EndOfFirstHalfTests.Tracing<sMath_level126>("sMath_Scene1.2.6", 5, "Sol");
        Assert.Equal("sMath_Scene1.2.6", Scene.Data.lastname);
        EndOfFirstHalfTests.Open("0");
        EndOfFirstHalfTests.Trace(level.NumPath0, 0, 15);
        Assert.Equal(16, level.lineFive.GetComponent<LineRenderer>().positionCount);
        Assert.Equal(level.NumPath0[17].transform.position, level.wand.transform.position);
        EndOfFirstHalfTests.ReleaseEarly(level.line, level.wand, level.NumPath0, 16, 18, 16);
        EndOfFirstHalfTests.Trace(level.NumPath0, 16, 20);
        Assert.Equal(new[] { "5show", "5jump_fall", "5walk" }, EndOfFirstHalfTests.SoldierWalksOff("Sol5", 1).played);

        GameObject[][] paths = { level.NumPath1, level.NumPath2, level.NumPath3, level.NumPath4 };
        // The digit is k + 5, so paths 1 to 4 draw 6 to 9 with points 0 to 7 each. Soldiers 7 and
        // 9 (k 2 and 4) run, 6 and 8 walk, and each digit plays Num plus the digit.
        for (int k = 1; k < 5; k++)
        {
            EndOfFirstHalfTests.Open(k.ToString());
            EndOfFirstHalfTests.Trace(paths[k - 1], 0, 7);
            string digit = (k + 5).ToString();
            Assert.Equal(new[] { digit + "show", digit + "jump_fall", digit + (k == 2 || k == 4 ? "run" : "walk") },
                EndOfFirstHalfTests.SoldierWalksOff("Sol" + digit, k + 1).played);
            Assert.Contains("Num" + digit, Host.Played);
        }
        // After all five the hand point shows, and a tap low at (0,-8) loads sMath_SceneEnd. The
        // bottom-half flag is still false.
        Scene.Until(() => level.HandPoint.activeSelf, 10);
        Scene.TapAt(new Vector3(0, -8, 0));
        Scene.Until(() => Scene.Active == "sMath_SceneEnd", 10);
        Assert.False(Scene.Data.permanentData.b_BottomHalf);
    }

    /// <summary>
    /// The touch input script and the level share one manager object. The three bullets are assets
    /// with trigger colliders that start disabled. Three cards sit at x -4, 0 and 4, y -5.8, each
    /// with a face and a number renderer, and the number sprites are named 1 to 8. The builder
    /// returns once HandlineLR shows, which is the cue for the first swipe.
    /// </summary>
    static sMath_level125 Level125()
    {
        Scene.Begin("sMath_Scene1.2.5");
        GameObject manager = Scene.Obj("Manager");
        Scene.Add<sMath_TouchMoveInput>(manager).moveparticle = Scene.Obj("moveparticle");
        sMath_level125 level = Scene.Add<sMath_level125>(manager);
        level.Hero = Scene.Tappable("Hero", Scene.Obj("heroes"), -6, -4.5f);
        Scene.Add<UnityArmatureComponent>(level.Hero);
        level.pharaoh = Scene.Obj("pharaoh", null, 0, 4);
        Scene.Add<UnityArmatureComponent>(Scene.Obj("armature", level.pharaoh));
        level.pharaoh_bulletpos = Scene.Obj("bulletpos", null, 0, 3);
        GameObject Bullet(string name)
        {
            GameObject bullet = Host.MakeAsset(new GameObject(name));
            Scene.Animator(bullet);
            Scene.Add<sMath_pharaohBullet>(bullet);
            PolygonCollider2D box = Scene.Add<PolygonCollider2D>(bullet);
            box.isTrigger = true;
            box.enabled = false;
            return bullet;
        }
        level.bullet_L = Bullet("bullet_L");
        level.bullet_R = Bullet("bullet_R");
        level.bullet_C = Bullet("bullet_C");
        level.Mask = Scene.Obj("Mask");
        Scene.Add<SpriteRenderer>(level.Mask);
        level.bloodpanelPos = Scene.Obj("bloodpanelPos", null, 0, 6);
        level.bloodpanel = Scene.Obj("bloodpanel");
        Scene.Add<Image>(Scene.Obj("fill", level.bloodpanel));
        level.HeroDeathGround = Scene.Hidden("HeroDeathGround");
        Scene.Hidden("ground", level.HeroDeathGround);
        level.failedCard = Scene.Obj("failedCard");
        Scene.Animator(level.failedCard, false);
        Scene.Add<sMath_AnimaEvents>(level.failedCard);
        level.wand = Host.MakeAsset(new GameObject("wand"));
        level.selectCard = Enumerable.Range(1, 3).Select(i =>
        {
            GameObject card = Scene.Tappable("blade" + i, null, -8 + 4 * i, -5.8f);
            Scene.Add<SpriteRenderer>(Scene.Obj("number", Scene.Obj("face", card)));
            return card;
        }).ToArray();
        level.Numsprite = Enumerable.Range(1, 8).Select(n => Scene.Sprite(n.ToString())).ToArray();
        level.bladeBullet = Host.MakeAsset(new GameObject("bladeBullet"));
        Scene.Add<sMath_bladeBulletMove>(level.bladeBullet);
        Scene.Add<sMath_IParabolicTo>(level.bladeBullet);
        Scene.Animator(level.bladeBullet, false);
        level.kuang = Scene.Obj("kuang");
        Scene.Animator(level.kuang, false);
        level.pharaohNum = Scene.Add<SpriteRenderer>(Scene.Obj("pharaohNum"));
        level.HandlineLR = Scene.Hidden("HandlineLR");
        level.HandlineUD = Scene.Hidden("HandlineUD");
        level.clickparticle = Scene.Particle("clickparticle");
        level.pharaohHitparticle = Scene.Particle("pharaohHit");
        level.airExplodeparticle = Scene.Particle("airExplode");
        Scene.Until(() => level.HandlineLR.activeSelf, 20);
        return level;
    }

    /// <summary>
    /// The hero's lanes are left at x -3, right at x 3 and centre at x 1, all at y -4.5.
    /// </summary>
    static readonly Vector3 Left = new Vector3(-3, -4.5f, 0), Right = new Vector3(3, -4.5f, 0), Centre = new Vector3(1, -4.5f, 0);

    /// <summary>
    /// A four-frame drag; a sideways swipe moves the hero and an upward one throws a card.
    /// </summary>
    static void Swipe(Vector3 from, Vector3 by) => Scene.Drag(from, from + by, 4);

    /// <summary>Plays the bullet's flight as its animation would: it lands on the lane the hero stood in and turns its box on.</summary>
    static void FlyBullet(sMath_level125 level, bool hits)
    {
        // Any lastpos that is neither Left nor Right counts as centre. The bullet is found as
        // lightBullet_ plus that letter. Once it is placed on lastpos, BoxTrue arms its collider
        // for one frame, and a miss then destroys it.
        string lane = level.lastpos == Left ? "l" : level.lastpos == Right ? "r" : "c";
        GameObject bullet = GameObject.Find("lightBullet_" + lane);
        bullet.transform.position = level.lastpos;
        bullet.GetComponent<sMath_pharaohBullet>().BoxTrue();
        Host.Frame();
        if (!hits) bullet.GetComponent<sMath_pharaohBullet>().DestoryBullet();
    }

    /// <summary>
    /// A card's number is read from the sprite name on its face's number child, so Numsprite's
    /// names 1 to 8 parse directly.
    /// </summary>
    static int CardNumber(GameObject card) => int.Parse(card.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite.name);

    /// <summary>Swipes up from the highest (or lowest) card once the cards are up.</summary>
    static void Strike(sMath_level125 level, bool highest)
    {
        // Cards are up when every one is within 1e-4 of y -1.8 and the hero-attack flag is set.
        // highest picks the largest number, otherwise the smallest.
        Scene.Until(() => level.b_hAttack && level.selectCard.All(c => Mathf.Abs(c.transform.position.y + 1.8f) < 1e-4f), 20);
        GameObject card = highest ? level.selectCard.OrderBy(CardNumber).Last() : level.selectCard.OrderBy(CardNumber).First();
        Swipe(card.transform.position, new Vector3(0, 3, 0));
    }

    /// <summary>
    /// Pharaoh health is the fill amount of the panel's first child image.
    /// </summary>
    static float PharaohHealth(sMath_level125 level) => level.bloodpanel.transform.GetChild(0).GetComponent<Image>().fillAmount;

    /// <summary>The first, frozen bullet: a swipe right dodges it, then a strike with the highest card.</summary>
    static void FirstRound(sMath_level125 level)
    {
        // A right swipe from (-2,0) hides the horizontal hand line. The first bullet misses, and a
        // strike with the highest card takes health from 1 to 0.8.
        Swipe(new Vector3(-2, 0, 0), new Vector3(4, 0, 0));
        Assert.False(level.HandlineLR.activeSelf);
        Host.Run(0.5f);
        FlyBullet(level, hits: false);
        Strike(level, highest: true);
        Scene.Until(() => Mathf.Abs(PharaohHealth(level) - 0.8f) < 1e-4f, 20);
    }

    [Fact]
    public void Level125DodgingAndFiveHigherBladesKillThePharaoh()
    {
        sMath_level125 level = Level125();
        FirstRound(level);
        // Each round flips the hero between centre and right: from right a swipe of -4 goes to
        // centre, and from centre +4 goes to right. Round 1 strikes with the lowest card:
        // dogVoice35 plays and health holds for five seconds. The other four hits take 0.2 each,
        // from 0.8 down to 0.
        for (int round = 0; round < 5; round++)
        {
            Scene.Until(() => level.b_pAttack, 20);
            Vector3 next = level.lastpos == Centre ? Right : Centre;
            Swipe(new Vector3(2, 0, 0), new Vector3(level.lastpos == Right ? -4 : 4, 0, 0));
            Host.Run(0.5f);
            FlyBullet(level, hits: false);
            Assert.False(level.b_hHit);
            Scene.Until(() => level.Hero.transform.position == next, 2);
            float before = PharaohHealth(level);
            Strike(level, highest: round != 1);
            if (round == 1)
            {
                Scene.Until(() => Host.Played.Contains("dogVoice35"), 5);
                Host.Run(5);
                Assert.Equal(before, PharaohHealth(level));
            }
        }
        // The panel hides at health 0. After five seconds, a tap at (0,-8) loads 1.2.6 within two
        // seconds.
        Scene.Until(() => !level.bloodpanel.activeSelf, 30);
        Assert.Equal(0, PharaohHealth(level));
        Host.Run(5);
        Scene.TapAt(new Vector3(0, -8, 0));
        Scene.Until(() => Scene.Active == "sMath_Scene1.2.6", 2);
    }

    [Fact]
    public void Level125BulletOnTheHeroShowsTheFailureCardWhichReloadsTheLevel()
    {
        sMath_level125 level = Level125();
        FirstRound(level);
        Scene.Until(() => level.b_pAttack, 20);
        // A bullet on the hero's lane sets b_hHit. The hero hides, the death ground's child shows
        // and the failure card's Animator is enabled. flushGame then removes the card, with 1.2.5
        // still active.
        FlyBullet(level, hits: true);
        Assert.True(level.b_hHit);
        Scene.Until(() => level.failedCard.GetComponent<Animator>().enabled, 20);
        Assert.False(level.Hero.activeSelf);
        Assert.True(level.HeroDeathGround.transform.GetChild(0).gameObject.activeSelf);
        level.failedCard.GetComponent<sMath_AnimaEvents>().flushGame();
        Scene.Until(() => level.failedCard == null, 2);
        Assert.Equal("sMath_Scene1.2.5", Scene.Active);
    }
}
