/*
 * Runs one Unity level as a turn-based duel between the hero and a pharaoh, with both played
 * through DragonBones armatures. Start plays a scripted intro (Init) that ends in a first dodge,
 * which only a rightward move triggers. After that each round goes the same way. Fighting fires a
 * bullet at the slot the hero stands on, and a left or right move (H_Move) dodges it. Three number
 * cards then appear, and an upward move on a blade card calls hit or defense, depending on whether
 * the card's digit beats the pharaoh's. Update reads all input only while ephemeralData.b_input is
 * true, and flags such as b_fighting, cur_bj, b_pAttack, b_next and bj decide which coroutine it
 * starts. Five hits lead to PharaohDeath and then a scene change, and b_hHit turning true leads
 * once to HeroDeath.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
using UnityEngine.UI;
public class sMath_level125 : MonoBehaviour
{
    public GameObject Hero;
    public GameObject pharaoh;
    public GameObject HeroDeathGround;
    public GameObject failedCard;
    public GameObject wand;

    public GameObject bullet_L;
    public GameObject bullet_R;
    public GameObject bullet_C;
    public GameObject Mask;
    public GameObject pharaoh_bulletpos;

    public GameObject bloodpanelPos;
    public GameObject bloodpanel;

    /// <summary>
    /// Walking speed passed to MoveToPositionOnLine in Init and PharaohDeath; H_firstMove and
    /// H_Move pass a fixed 3 instead.
    /// </summary>
    private float H_speed = 2f;

    /// <summary>
    /// The three standing slots (left, right, center) are assigned in Start. lastpos is compared to
    /// them with ==, so the hero must have stopped exactly on one of them for the slot logic to
    /// match.
    /// </summary>
    private Vector3 H_LPos;
    private Vector3 H_RPos;
    private Vector3 H_CPos;
    /// <summary>
    /// Target slot of the next hero move. Init sets it to the center for the first move, and
    /// UpdateFormToPos sets it for every later move.
    /// </summary>
    private Vector3 FormToPos = Vector3.zero;
    public Vector3 lastpos = Vector3.zero;

    /// <summary>
    /// HPMax is a float so that p_HP / HPMax in ShowBloodPanel divides as floats; for example 3 /
    /// 5f gives a fill of 0.6 rather than 0.
    /// </summary>
    private float HPMax = 5;
    private int p_HP = 5;

    public bool b_hHit = false;

    public GameObject[] selectCard;
    public GameObject bladeBullet;
    public bool b_hAttack = false;

    private DragonBones.UnityArmatureComponent pharaohArmature;
    public bool b_pAttack = false;
    public SpriteRenderer pharaohNum;

    /// <summary>
    /// The eight digit sprites are keyed 1 to 8 in NumspritePairs. The first character of each
    /// sprite's name is parsed as the digit it shows.
    /// </summary>
    public Sprite[] Numsprite = new Sprite[8];

    private Dictionary<int, Sprite> NumspritePairs = new Dictionary<int, Sprite>();

    public GameObject kuang;

    public GameObject HandlineLR;
    public GameObject HandlineUD;

    public bool b_firstGame = false;

    private GameObject cur_obj;

    private bool b_fighting = false;

    /// <summary>
    /// One-shot guard that stops Update from starting HeroDeath again on every frame while b_hHit
    /// stays true.
    /// </summary>
    private bool bj = true;
    /// <summary>
    /// Opens the dodge window. Fighting sets it to true after firing, and H_Move clears it at once,
    /// so each attack allows one move.
    /// </summary>
    private bool cur_bj = false;

    /// <summary>
    /// Set at the end of PharaohDeath; the next mouse release then loads the next scene.
    /// </summary>
    private bool b_next = false;

    private GameObject cur_Bullet;
    public Vector3 cur_direct = Vector3.zero;

    public GameObject clickparticle;
    public GameObject pharaohHitparticle;
    public GameObject airExplodeparticle;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(sMath_AudioManager.PlayBackMusic("PVE", 0.3f));
        // The pharaoh's armature lives on its first child, not on the pharaoh object itself.
        pharaohArmature = pharaoh.transform.GetChild(0).GetComponent<DragonBones.UnityArmatureComponent>();
        H_LPos = new Vector3(-3, -4.5f, 0);
        H_RPos = new Vector3(3, -4.5f, 0);
        H_CPos = new Vector3(1, -4.5f, 0);
        // Fills keys 1 to 8, so Numsprite needs at least eight entries or this loop throws.
        for (int i = 0; i < 8; i++)
        {
            NumspritePairs.Add(i + 1, Numsprite[i]);
        }
        StartCoroutine(Init());
    }
	
	// Update is called once per frame
	void Update()
    {
        // Every input branch is gated here. Init, Fighting and PharaohDeath turn the flag on;
        // HeroDeath and PharaohDeath turn it off.
        if (sMath_GameManager.getInstance().ephemeralData.b_input)
        {
            if (!b_hHit)
                SetDogFx();
            else if (b_hHit && bj == true)
                StartCoroutine(HeroDeath());
            // Fighting clears b_fighting on its first line, so the round starts once even though
            // this check runs every frame.
            if (b_fighting)
            {
                StartCoroutine(Fighting());
            }
            if (Input.GetMouseButtonDown(0))
            {
                cur_obj = sMath_GameManager.getInstance().RayCast_obj();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Dodge moves count only while the pharaoh's bullet is out (b_pAttack), the window
                // is open (cur_bj) and the direction is horizontal.
                if (cur_bj && b_pAttack && (cur_direct == Vector3.right || cur_direct == Vector3.left))
                {
                    // The two empty branches ignore a move toward the wall the hero already stands
                    // against, so H_Move never runs without a valid target.
                    if (lastpos == H_LPos && cur_direct == Vector3.left)
                    {
                    }
                    else if (lastpos == H_RPos && cur_direct == Vector3.right)
                    {
                    }
                    else
                        StartCoroutine("H_Move");
                }
                else if (b_firstGame)
                {
                    // The tutorial move accepts only a rightward direction, because the hero
                    // starts on the left slot. It also restarts the bullet animation that Init
                    // froze at speed 0.
                    if (cur_direct == Vector3.right)
                    {
                        b_firstGame = false;
                        HandlineLR.SetActive(false);
                        cur_Bullet.GetComponent<Animator>().speed = 1;
                        StartCoroutine("H_firstMove");
                    }
                }
                if (b_next)
                {
                    sMath_GameManager.getInstance().PlayParticle(clickparticle);
                    StartCoroutine(sMath_GameManager.getInstance().ChangeScene("sMath_Scene1.2.6"));
                }
                // An upward move released over one of the three blade cards commits the attack.
                // The object is the one raycast when the button went down.
                if(cur_obj != null && cur_direct == Vector3.up)
                {
                    if(cur_obj.name == "blade1" || cur_obj.name == "blade2" || cur_obj.name =="blade3")
                    {
                        HandlineUD.SetActive(false);
                        sMath_AudioManager.playSoundMusic("swordAttack");
                        string num = cur_obj.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite.name;
                        // Compares only the first digit of each sprite name. For example, card 7
                        // against pharaoh 5 leads to hit, while card 5 or lower leads to defense.
                        // Only a strictly greater number damages the pharaoh.
                        if (CharToInt(num[0]) > CharToInt(pharaohNum.sprite.name[0]))
                        {
                            StartCoroutine(hit());
                        }
                        else
                        {
                            StartCoroutine(defense());
                        }
                    }
                }
                // Clears the pressed object on every release, so an upward move always needs a
                // fresh press on a card.
                cur_obj = null;
            }
        }
    }
    void LateUpdate()
    {
        // The blood panel follows its anchor only while the pharaoh has HP; after death
        // PharaohDeath hides it.
        if (p_HP > 0)
            bloodpanel.transform.position = bloodpanelPos.transform.position;
    }
    void FixedUpdate()
    {
        ShowBloodPanel();
    }
    IEnumerator Init()
    {
        yield return new WaitForSeconds(1);
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("walk");
        yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Hero, H_LPos, H_speed, true));
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("stand1");
        yield return 0;
        // Intro sequence: the hero walks to the left slot, the pharaoh speaks, then its first
        // bullet is fired and frozen mid-flight while the hero explains.
        pharaohArmature.animation.Play("stand_ready");
        sMath_AudioManager.playVoiceMusic("paraohVoice");
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["paraohVoice"].length);
        pharaohArmature.animation.Play("stand");
        Mask.GetComponent<SpriteRenderer>().color = new Color(1f, 1, 1, 1f);
        RandomPharaohNum();
        // Records the hero's slot (the left slot at this point), which is why the first bullet is
        // always bullet_L.
        lastpos = Hero.transform.position;
        FormToPos = H_CPos;
        pharaohArmature.animation.Play("attack");
        sMath_AudioManager.playSoundMusic("lighting");
        cur_Bullet = Instantiate(bullet_L);
        cur_Bullet.name = "lightBullet_l";
        cur_Bullet.transform.SetParent(pharaoh_bulletpos.transform);
        cur_Bullet.transform.localPosition = Vector3.zero;
        yield return new WaitForSeconds(1.5f);
        // Pauses the bullet until the first rightward move sets the Animator speed back to 1 in
        // Update.
        cur_Bullet.GetComponent<Animator>().speed = 0;
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("talk3");
        sMath_AudioManager.playVoiceMusic("dogVoice33");
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice33"].length);
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("stand2");
        HandlineLR.SetActive(true);
        b_firstGame = true;
        sMath_GameManager.getInstance().ephemeralData.b_input = true;
    }
    //抵挡法老攻击
    IEnumerator Fighting()
    {
        // Cleared first so Update does not start a second Fighting on the next frame.
        b_fighting = false;
        // Shows the hero again, since H_Move or H_firstMove hid it before the cards came up.
        Hero.SetActive(true);
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("stand1");
        yield return new WaitForSeconds(0.5f);
        // Each round draws a new pharaoh number, from which RandomSelectCardNum then builds the
        // card values.
        RandomPharaohNum();
        lastpos = Hero.transform.position;
        pharaohArmature.animation.Play("attack");
        sMath_AudioManager.playSoundMusic("lighting");
        yield return new WaitForSeconds(1f);
        // The bullet variant follows lastpos, recorded just above, so it targets the slot the hero
        // holds when the round starts.
        yield return StartCoroutine(this.attack());
        // The dodge window opens only after the bullet exists.
        b_pAttack = true;
        cur_bj = true;
        yield return 0;
        sMath_GameManager.getInstance().ephemeralData.b_input = true;
    }
    //加载3张卡片数字
    IEnumerator HeroAttack()
    {
        int i = 0;
        // Sprites are set synchronously before the first yield, so callers can read the card
        // numbers right after StartCoroutine returns.
        RandomSelectCardNum();
        sMath_GameManager.getInstance().OutoforderTransform(selectCard, true);
        for (i = 0; i < selectCard.Length; i++)
        {
            // Each card slides to y -1.8, keeping its x. The moves are started but not awaited, so
            // all three run at once.
            StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(selectCard[i],
                new Vector3(selectCard[i].transform.position.x, -1.8f, 0), 4, true));
        }
        yield return 0;
    }
    IEnumerator attack()
    {
        GameObject gTmp = null;
        // Picks the bullet variant whose path matches the slot in lastpos: left, right or center.
        if (lastpos == H_LPos)
        {
            gTmp = Instantiate(bullet_L);
            gTmp.name = "lightBullet_l";
        }
        else if (lastpos == H_RPos)
        {
            gTmp = Instantiate(bullet_R);
            gTmp.name = "lightBullet_r";
        }
        else if (lastpos == H_CPos)
        {
            gTmp = Instantiate(bullet_C);
            gTmp.name = "lightBullet_c";
        }
        gTmp.transform.SetParent(pharaoh_bulletpos.transform);
        gTmp.transform.localPosition = Vector3.zero;
        yield return 0;
    }
    IEnumerator defense()
    {
        // Clears b_hAttack, then sends the blade from the card row to the pharaoh. The cards drop
        // to y -5.8, out of the way. The pharaoh blocks, and the blade is knocked off by
        // bladeMove.
        b_hAttack = false;
        sMath_AudioManager.playVoiceMusic("dogVoice35");
        GameObject cur_bullet = Instantiate(bladeBullet);
        cur_bullet.transform.position = new Vector3(0, -1.8f, 0);
        for (int i = 0; i < selectCard.Length; i++)
        {
            selectCard[i].transform.position = new Vector3(selectCard[i].transform.position.x, -5.8f, 0);
        }
        yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(cur_bullet,
                pharaoh_bulletpos.transform.position, 3, true));
        pharaohArmature.animation.Play("defense",1);
        yield return new WaitForSeconds(0.4f);
        sMath_AudioManager.playSoundMusic("defense");
        StartCoroutine(bladeMove(cur_bullet));
        yield return new WaitForSeconds(1);
        pharaohArmature.animation.Play("stand");
        // No HP is lost on a block; setting b_fighting makes Update start the next round.
        b_fighting = true;
    }
    IEnumerator hit()
    {
        b_hAttack = false;
        GameObject cur_bullet = Instantiate(bladeBullet);
        cur_bullet.transform.position = new Vector3(0, -1.8f, 0);
        for (int i = 0; i < selectCard.Length; i++)
        {
            selectCard[i].transform.position = new Vector3(selectCard[i].transform.position.x, -5.8f, 0);
        }

        yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(cur_bullet,
                pharaoh_bulletpos.transform.position, 3, true));
        sMath_AudioManager.playSoundMusic("swordAttacking");
        // The blade is destroyed on arrival, then the hit animation plays once.
        Destroy(cur_bullet);
        pharaohArmature.animation.Play("hit",1);
        sMath_AudioManager.playVoiceMusic("paraohDeath");
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["paraohDeath"].length);
        sMath_GameManager.getInstance().PlayParticle(pharaohHitparticle, pharaoh_bulletpos);
        // Waits out the full hit animation before HP drops, so the bar changes only after the
        // animation ends.
        yield return new WaitForSeconds(pharaohArmature.animation.lastAnimationState.totalTime);
        // Starting from 5, the fifth hit reaches 0 and ends the fight; any other count starts
        // another round.
        p_HP--;
        pharaohArmature.animation.Play("stand");
        if (p_HP == 0)
            StartCoroutine(PharaohDeath());
        else
            b_fighting = true;
    }
    //法老死亡
    IEnumerator PharaohDeath()
    {
        // Input is disabled for the whole death sequence and turned back on only after b_next is
        // set, so the click that changes the scene comes after the hero finishes talking.
        sMath_GameManager.getInstance().ephemeralData.b_input = false;
        pharaohArmature.animation.Play("death", 1);
        sMath_AudioManager.playVoiceMusic("paraohDeath");
        yield return new WaitForSeconds(sMath_AudioManager.AudioClips["paraohDeath"].length);
        bloodpanel.SetActive(false);
        GameObject cur = Instantiate(wand);
        cur.transform.position = new Vector3(0, 1.5f, 0);
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("walk");
        yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Hero,
            new Vector3(Hero.transform.position.x, Hero.transform.position.y + 4.0f, 0), H_speed, true));
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("stand1");
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("talk3");
        yield return new WaitForSeconds(2f);
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("stand2");
        b_next = true;
        sMath_GameManager.getInstance().ephemeralData.b_input = true;
    }

    IEnumerator HeroDeath()
    {
        // Set before the first yield so Update's b_hHit branch cannot start a second copy on later
        // frames.
        bj = false;
        StartCoroutine(sMath_AudioManager.PlayBackMusic("bk2", 0.3f));
        sMath_GameManager.getInstance().ephemeralData.b_input = false;
        sMath_GameManager.getInstance().ephemeralData.b_buttonBackState = false;
        // Stopping by name works because Update starts H_Move with the string overload, so a dodge
        // still in progress is halted.
        StopCoroutine("H_Move");
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("scared", 1);
        sMath_AudioManager.playSoundMusic("dogdeath");
        yield return 0;
        // Waits for the whole "scared" animation played just above, then a further 1.5 s.
        yield return new WaitForSeconds(Hero.GetComponent<DragonBones.UnityArmatureComponent>().animation.lastAnimationState.totalTime);
        yield return new WaitForSeconds(1.5f);
        HeroDeathGround.SetActive(true);
        sMath_AudioManager.playSoundMusic("failGame");
        // The hero is moved to (0, -0.8) before the explosion particle plays at the first child of
        // HeroDeathGround.
        yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Hero,
            new Vector2(0, -0.8f),
            2f, true));
        sMath_GameManager.getInstance().PlayParticle(airExplodeparticle, HeroDeathGround.transform.GetChild(0).position);
        Hero.SetActive(false);
        HeroDeathGround.transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        failedCard.GetComponent<Animator>().enabled = true;
        AdManager.Instance.LoadPopAd();
        yield return 0;
        // Starting the failedCard Animator plays the fail card, and this waits for the length of
        // its first-layer state.
        yield return new WaitForSeconds(failedCard.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
    }
    //Heroine左右移动
    IEnumerator H_firstMove()
    {
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("walk");
        yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Hero, FormToPos, 3f, true));
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("stand1");
        // Cards appear only if the bullet did not hit the hero during the walk. A 3 s pause comes
        // first, then the hero is hidden.
        if (b_hHit == false)
        {
            yield return new WaitForSeconds(3);
            Hero.SetActive(false);
            StartCoroutine(HeroAttack());
            kuang.GetComponent<Animator>().enabled = true;
            sMath_AudioManager.playVoiceMusic("dogVoice34");
            yield return new WaitForSeconds(sMath_AudioManager.AudioClips["dogVoice34"].length);
            kuang.GetComponent<Animator>().SetTrigger("exit");
            int cur_Max = 0;
            string cur_num;

            // Finds the card with the largest full parsed number. For example, cards 3, 7 and 5
            // give index 1. The hint hand is then placed above that card.
            for (int i = 1; i < selectCard.Length; i++)
            {
                
                cur_num = selectCard[cur_Max].transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite.name;
                string num = selectCard[i].transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite.name;
                if (int.Parse(cur_num) < int.Parse(num))
                {
                    cur_Max = i;
                }
                
            }
            HandlineUD.transform.position = new Vector3(selectCard[cur_Max].transform.position.x, HandlineUD.transform.position.y, 0);
            HandlineUD.SetActive(true);
            // b_hAttack is set when the cards come up in H_firstMove and H_Move, and cleared at
            // the start of hit and defense.
            b_hAttack = true;
        }
    }
    IEnumerator H_Move()
    {
        
        cur_bj = false;
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("walk");
        // Target is chosen from lastpos and the move direction before walking; if no rule matches,
        // the previous FormToPos is reused.
        UpdateFormToPos();
        yield return StartCoroutine(sMath_GameManager.getInstance().MoveToPositionOnLine(Hero, FormToPos, 3f, true));
        Hero.GetComponent<UnityArmatureComponent>().animation.Play("stand1");
        if (b_hHit == false)
        {
            yield return new WaitForSeconds(3);
            Hero.SetActive(false);
            StartCoroutine(HeroAttack());
            // Later rounds skip the tutorial voice and hint hand, and show the kuang prompt for 2
            // s instead.
            StartCoroutine(showNum());
            b_hAttack = true;
        }
    }
    /// <summary>
    /// Parses one character as an integer; a non-digit makes int.Parse throw a FormatException.
    /// </summary>
    int CharToInt(char c)
    {
        string temp = new string(c, 1);
        return int.Parse(temp);
    }
    void RandomSelectCardNum()
    {
        // Random.Range with ints excludes its upper bound. For pharaoh 5, the first card gets 1 to
        // 4, the second gets 5, and the third gets 6 to 8. Because RandomPharaohNum draws 2 to 7,
        // both random ranges always contain at least one value.
        int num = CharToInt(pharaohNum.sprite.name[0]);
        selectCard[0].transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = NumspritePairs[Random.Range(1, num)];
        selectCard[1].transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = NumspritePairs[num];
        selectCard[2].transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = NumspritePairs[Random.Range(num + 1, 9)];
    }
    void RandomPharaohNum()
    {
        // Draws 2 to 7, since the upper bound 8 is excluded. This keeps a smaller card and a
        // larger card both possible in RandomSelectCardNum.
        pharaohNum.sprite = NumspritePairs[Random.Range(2, 8)];
    }
    void ShowBloodPanel()
    {
        bloodpanel.transform.GetChild(0).GetComponent<Image>().fillAmount = p_HP / HPMax;
    }
    //同步坐标位置
    void UpdateFormToPos()
    {
        // A swipe from the left slot can only go right, to the center; from the right slot it goes
        // left, to the center too. If no rule matches, FormToPos keeps its previous value.
        if (lastpos == H_LPos)
        {
            if (cur_direct == Vector3.right)
                FormToPos = H_CPos;
        }
        else if (lastpos == H_RPos)
        {
            if (cur_direct == Vector3.left)
                FormToPos = H_CPos;
        }
        else if(lastpos == H_CPos)
        {
            // From the center, a right move goes to the right slot and a left move goes to the
            // left slot.
            if (cur_direct == Vector3.right)
                FormToPos = H_RPos;
            if (cur_direct == Vector3.left)
                FormToPos = H_LPos;
        }
    }
    //实现待机阶段Hero方向朝着法老
    void SetDogFx()
    {
        // H_CPos.x is 1, so on the left slot the scale x is 1, and on the center or right slot it
        // is -1. The pharaoh's position itself is not read.
        if (Hero.transform.position.x < H_CPos.x)
        {
            Hero.transform.localScale = new Vector3(1, 1, 1);
        }
        else if (Hero.transform.position.x >= H_CPos.x)
        {
            Hero.transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    IEnumerator showNum()
    {
        kuang.GetComponent<Animator>().SetTrigger("show");
        yield return new WaitForSeconds(2);
        kuang.GetComponent<Animator>().SetTrigger("exit");
    }
    IEnumerator bladeMove(GameObject cur_go)
    {
        // Resets rotation before the parabolic toss so the arc starts upright. The blade is
        // destroyed after 1 s.
        cur_go.transform.eulerAngles = new Vector3(0, 0, 0);
        cur_go.GetComponent<sMath_bladeBulletMove>().bj = true;
        // Sends the deflected blade along a parabola toward (6, -4.5).
        cur_go.GetComponent<sMath_IParabolicTo>().ParabolicTo(new Vector2(6, -4.5f), 1f, -20);
        cur_go.GetComponent<Animator>().enabled = true;
        yield return new WaitForSeconds(1);
        Destroy(cur_go);
    }
}
