/*
 * Drives one enemy (a regular monster, a boss or a black hole) from spawn to removal: it schedules
 * attacks, moves it around the main camera, mirrors its position on a minimap icon, takes hits and
 * plays its death sequence. Start sets the targets and the InvokeRepeating timers. StartMove
 * builds the icon and HP text and sets isStart, which gates shooting, movement and damage. Instans
 * picks a coroutine each tick; a coroutine either spawns BulletManager clones or sets isShootLine,
 * which Update reads to draw beams. Hitby sets isDead, and after two seconds Update rolls a drop,
 * calls DropItem and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NpcManager : MonoBehaviour

{
    #region
    /// <summary>
    /// The world bounds form a square 111.3 units wide, centred on the origin on the x and z axes;
    /// only the x and z of the enemy's position are mapped to the icon.
    /// </summary>
    private float x_max_world = 55.65f;
    private float x_min_world = -55.65f;
    private float z_max_world = 55.65f;
    private float z_min_world = -55.65f;
    /// <summary>
    /// Target rectangle for the minimap icon; Start replaces these four values when isBlackHole is
    /// set, before StartMove reads them.
    /// </summary>
    private float x_max_ui = -349.5f;
    private float x_min_ui = -598f;
    private float y_max_ui = 335.9f;
    private float y_min_ui = 96.1f;
    #endregion
    /// <summary>
    /// The main camera's object, set in Start; everything orbits it, faces it and aims beams at it,
    /// so StartMove and Update need Start to have run first.
    /// </summary>
    private GameObject myTarget;
    public GameObject myIconPref;
    private GameObject myIcon;
    /// <summary>
    /// Set*Hp methods overwrite both values; Hitby can drive cur_HP below zero on the killing hit.
    /// </summary>
    public int max_HP = 100;
    public int cur_HP = 100;
    public int myScore = 5;
    public NPCTYPE npcType;
    public enum NPCTYPE
    {
        xiaoguai,
        boss
    }
    public int typeID;
    //屏幕UIHP单位
    private float tempValue_ui_x;
    private float tempValue_ui_y;
    //世界坐标HP单位
    private float tempValue_world_x;
    private float tempValue_world_y;
    /// <summary>
    /// Start rescales this one second after spawn by levelID and caps it at 10, so a Set*Hp call
    /// made before that point gets scaled and one made after does not.
    /// </summary>
    public int demage = 100;
    /// <summary>
    /// The object named "mine", found once in Start; every bullet is initialised with it.
    /// </summary>
    private Transform myAttackTarget;
    public BulletManager myBulletPref;//怪物发射物体
    public GameObject hit_tx;//被射击光效
    public GameObject hit_tx1;//死亡光效
    /// <summary>
    /// pos1 is where hit and death effects spawn; pos2 is handed to the HP text. Both are child
    /// transforms looked up in StartMove, so Hitby needs StartMove to have run.
    /// </summary>
    private Transform pos1;
    private Transform pos2;
    public int id;
    //头顶HP
    public TextManager hpText;
    private TextManager _hpText;
    public TextManager lockText;
    private TextManager _lockText;
    //头顶护盾
    public hudun myHudun;
    //浮动控制
    public float MoveTimer;
    /// <summary>
    /// Flips every second in Update to make the enemy bob up and down along its local up axis.
    /// </summary>
    public bool isMove;
    /// <summary>
    /// Toggled every 5 seconds by Turn; together with turnID it sets which way the enemy orbits.
    /// </summary>
    private bool isTurn;
    public Transform[] shootPosList;
    /// <summary>
    /// Set by SkillOut and cleared by Instans once the skill coroutine starts, so one 15-second
    /// tick queues one skill volley for the next 8-second attack tick.
    /// </summary>
    private bool isSkill;
    /// <summary>
    /// Orbit distance, a whole number from 30 to 39, since the int overload of Random.Range
    /// excludes its upper bound.
    /// </summary>
    private int randDis;
    //进入战斗场景准备就绪
    private bool isStart;
    //出生发光
    public Material birthMat;
    //正常像白底自身的材质
    public Material myMat;
    //本身网格组件
    public MeshRenderer myBody;
    /// <summary>
    /// Set only by Hitby for enemies that are not black holes; from then on Update runs the
    /// falling-and-spinning death sequence instead of normal movement.
    /// </summary>
    private bool isDead;
    public NPC_TYPE npc_type;
    //----------BOSS EleInfo------------------
    public List<LineRenderer> shootLineList;
    public List<LineRenderer> shootLineList1;
    public List<Transform> skillPosList;
    public ParticleSystem shootTX_boss1;
    public ParticleSystem shootTX_boss2;
    public BulletManager bossBulletPref1;
    public BulletManager bossBulletPref2;
    public List<Transform> defShootPosList;
    public int bossID;
    //-------------------------------------
    //----------NPC EleInfo------------------
    public int npcID;
    /// <summary>
    /// 0 hides both beam lists, 1 draws shootLineList and any other value draws shootLineList1;
    /// Update reads it each frame and the beam coroutines reset it to 0 after one second.
    /// </summary>
    private int isShootLine;
    public GameObject myController;
    //-------------------------------------
    private Animator anim;
    public GameObject deadTX;
    /// <summary>
    /// A value from 0 to 19; below 10 or not picks one of two orbit phases, so about half the
    /// enemies start orbiting each way.
    /// </summary>
    private int turnID;
   
    //屏蔽武器
    public bool isBlackHole;
    public enum NPC_TYPE
    {
        monster1,
        monster2,
        boss,
        blackHole,
    }
    /// <summary>
    /// Counts seconds since death; the cleanup block runs once it passes 2.
    /// </summary>
    private float deadTimer;
    public GameObject roteBody;
    //技能金属球
    public List<GameObject> NpcLittle = new List<GameObject>();
    public float LittleTimer;
    /// <summary>
    /// __rand is the 0–999 drop roll; __index records the outcome (0 none, 1 HP, 2 ammo, 3 score)
    /// and DropItem reads it.
    /// </summary>
    private int __rand;
    private int __index;
    //头顶HP显示型
    private bool isShow;
    //密集子弹
    private IEnumerator BossShoot()
    {
        // Regular attack for bosses (typeID 1); a bossID outside 0–4 does nothing.
        switch (bossID)
        {
            case 0:
                {
                    // Instantiate bullet.
                    var clone = (BulletManager)Instantiate(bossBulletPref1, defShootPosList[0].position, defShootPosList[0].rotation);
                    (shootTX_boss1).transform.position = defShootPosList[0].position;
                    // Stopping first makes the muzzle effect restart at the new position even if
                    // it is still playing from the previous shot.
                    shootTX_boss1.Stop();
                    shootTX_boss1.Play();
                    {
                        // Init runs before demage is assigned, so whatever Init does cannot see
                        // this enemy's damage value.
                        clone.Init(myAttackTarget, 4, 6);
                        clone.demage = demage;
                    }
                }
                break;
            case 1:
                {
                    for (int i = 0; i < defShootPosList.Count; ++i)
                    {
                        // Instantiate bullet.
                        var clone = (BulletManager)Instantiate(bossBulletPref1, defShootPosList[i].position, defShootPosList[i].rotation);
                        (shootTX_boss1).transform.position = defShootPosList[i].position;
                        shootTX_boss1.Stop();
                        shootTX_boss1.Play();
                        {
                            clone.Init(myAttackTarget, 0, 0);
                            clone.demage = demage;
                        }
                        // Shots from each muzzle go out 0.1 seconds apart, so a list of 5
                        // positions takes 0.5 seconds to empty.
                        yield return new WaitForSeconds(0.1f);
                    }
                }
                break;
            case 2:
                {
                    // Beam attacks spawn no bullet: the damage is applied at once, and the beam
                    // only shows for the one second that isShootLine stays set.
                    isShootLine = 1;
                    GameManager.gm.Hitby(demage);
                    yield return new WaitForSeconds(1f);
                    isShootLine = 0;

                }
                break;
            case 3:
                {
                    isShootLine = 1;
                    GameManager.gm.Hitby(demage);
                    yield return new WaitForSeconds(1f);
                    isShootLine = 0;
                }
                break;
            case 4:
                {
                    isShootLine = 2;
                    GameManager.gm.Hitby(demage);
                    yield return new WaitForSeconds(1f);
                    isShootLine = 0;
                }
                break;
        }
        // The final null yield only delays the coroutine's end by one frame.
        yield return null;
    }
    //单一子弹
    private IEnumerator NpcShoot()
    {
        // Regular attack for non-boss enemies; black holes never shoot, and it uses the same boss
        // prefab and muzzle effect as BossShoot.
        if (npc_type != NPC_TYPE.blackHole)
        {
            switch (npcID)
            {
                case 0:
                    {
                        // An empty position list skips the volley, including the print.
                        if (defShootPosList.Count > 0)
                        {
                            for (int i = 0; i < defShootPosList.Count; ++i)
                            {
                                // Instantiate bullet.
                                var clone = (BulletManager)Instantiate(bossBulletPref1, defShootPosList[i].position, (defShootPosList[i]).transform.rotation);
                                (shootTX_boss1).transform.position = defShootPosList[i].position;
                                shootTX_boss1.Stop();
                                shootTX_boss1.Play();
                                {
                                    clone.Init(myAttackTarget, 0, 0);
                                    clone.demage = demage;
                                }
                                yield return new WaitForSeconds(0.05f);
                            }
                            print("shoot");
                        }
                    }
                    break;
                case 1:
                    {
                        isShootLine = 1;
                        GameManager.gm.Hitby(demage);
                        yield return new WaitForSeconds(1f);
                        isShootLine = 0;
                    }
                    break;
            }
        }
    }
    //BOSS技能
    private IEnumerator BossSKill()
    {
        // Skill volley, used only after SkillOut has queued it; case 0 and cases 1 and 4 fire
        // bossBulletPref2 from every skill position 0.05 seconds apart, and cases 2 and 3 use the
        // second beam list.
        switch (bossID)
        {
            case 0:
                {
                    if (skillPosList.Count > 0)
                    {
                        for (int i = 0; i < skillPosList.Count; ++i)
                        {
                            // Instantiate bullet.
                            var clone = (BulletManager)Instantiate(bossBulletPref2, skillPosList[i].position, (skillPosList[i]).transform.rotation);
                            (shootTX_boss2).transform.position = skillPosList[i].position;
                            shootTX_boss2.Stop();
                            shootTX_boss2.Play();
                            // The Init arguments depend on the index; with 5 positions, indices
                            // 0–2 get (4,4), index 3 gets (4,5) and index 4, the last, gets (4,6).
                            // With 3 positions the last index is 2, so it gets (4,6) and 0–1 get
                            // (4,4).
                            if (i >= 3 && i < skillPosList.Count - 1)
                            {
                                clone.Init(myAttackTarget, 4, 5);
                            }
                            else if (i == skillPosList.Count - 1)
                            {
                                clone.Init(myAttackTarget, 4, 6);
                            }
                            else
                            {
                                clone.Init(myAttackTarget, 4, 4);
                            }
                            clone.demage = demage;
                            yield return new WaitForSeconds(0.05f);
                        }
                        print("shoot");
                    }
                }
                break;
            case 1:
                {
                    if (skillPosList.Count > 0)
                    {
                        for (int i = 0; i < skillPosList.Count; ++i)
                        {
                            // Instantiate bullet.
                            var clone = (BulletManager)Instantiate(bossBulletPref2, skillPosList[i].position, (skillPosList[i]).transform.rotation);
                            (shootTX_boss2).transform.position = skillPosList[i].position;
                            shootTX_boss2.Stop();
                            shootTX_boss2.Play();
                            {
                                clone.Init(myAttackTarget, 1, 1);
                                clone.demage = demage;
                            }
                            yield return new WaitForSeconds(0.05f);
                        }
                        print("shoot");
                    }
                }
                break;
            case 2:
                {
                    // isShootLine 2 selects shootLineList1 in Update, so skills show a different
                    // set of beams from the regular beam attack.
                    isShootLine = 2;
                    GameManager.gm.Hitby(demage);
                    yield return new WaitForSeconds(1f);
                    isShootLine = 0;

                }
                break;
            case 3:
                {
                    isShootLine = 2;
                    GameManager.gm.Hitby(demage);
                    yield return new WaitForSeconds(1f);
                    isShootLine = 0;
                }
                break;
            case 4:
                {
                    // Same volley as case 1 but with the Init arguments (0,0).
                    if (skillPosList.Count > 0)
                    {
                        for (int i = 0; i < skillPosList.Count; ++i)
                        {
                            // Instantiate bullet.
                            var clone = (BulletManager)Instantiate(bossBulletPref2, skillPosList[i].position, (skillPosList[i]).transform.rotation);
                            (shootTX_boss2).transform.position = skillPosList[i].position;
                            shootTX_boss2.Stop();
                            shootTX_boss2.Play();


                            {
                                clone.Init(myAttackTarget, 0, 0);
                                clone.demage = demage;
                            }
                            yield return new WaitForSeconds(0.05f);
                        }
                        print("shoot");
                    }
                }
                break;
        }
    }
    //单一子弹
    private IEnumerator ShootInstans()
    {
        // Instantiate bullet.
        var clone = (BulletManager)Instantiate(myBulletPref, shootPosList[0].position, shootPosList[0].transform.rotation);
        {
            // Reads shootPosList[0] to [2], so the list needs at least three entries; the middle
            // bullet alone gets 1 as its third Init argument.
            clone.Init(myAttackTarget, typeID + 1, 0);
            clone.demage = demage;
        }

        yield return new WaitForSeconds(0.1f);
        // Instantiate bullet.
        var clone1 = (BulletManager)Instantiate(myBulletPref, shootPosList[1].position, shootPosList[1].transform.rotation);
        {
            clone1.Init(myAttackTarget, typeID + 1, 1);
            clone1.demage = demage;
        }
        yield return new WaitForSeconds(0.1f);
        // Instantiate bullet.
        var clone2 = (BulletManager)Instantiate(myBulletPref, shootPosList[2].position, shootPosList[2].transform.rotation);
        {
            clone2.Init(myAttackTarget, typeID + 1, 0);
            clone2.demage = demage;
        }

        // Clears the skill flag only after all three bullets are out, 0.2 seconds after the
        // coroutine starts.
        isSkill = false;
    }
    /// <summary>
    /// Runs as a coroutine so the damage scaling can wait one second; each timer and the scaling
    /// hold for non-black-hole enemies too, which only start acting once an outside call to
    /// StartMove sets isStart.
    /// </summary>
    private IEnumerator Start()
    {
        // Setting up references.
        if (isBlackHole)
        {
            // Black holes map their icon into a different UI rectangle.
            x_min_ui = 350.5f;
            x_max_ui = 604.3f;
            y_min_ui = 88f;
            y_max_ui = 333.4f;
        }
        // Must be assigned before StartMove runs, since StartMove calls LookAt on it for every
        // type except blackHole.
        myTarget = Camera.main.gameObject;
        myAttackTarget =GameObject.Find("mine").transform;
        if (!isBlackHole)
        {
            // Attacks every 8 seconds, turns every 5 and queues skills every 15, each first firing
            // after its own interval; the ticks do nothing until isStart is true.
            InvokeRepeating("Instans", 8, 8);
            InvokeRepeating("Turn", 5, 5);
            InvokeRepeating("SkillOut", 15f, 15f);
            anim = GetComponent<Animator>();
        }
        else
        {
            // Black holes start themselves, and they get no Animator, which is why Hitby skips
            // anim for them.
            StartMove();
            InvokeRepeating("Instans", 8, 8);
            InvokeRepeating("Turn", 5, 5);
            InvokeRepeating("SkillOut", 15f, 15f);
        }
       
        yield return new WaitForSeconds(1f);
        // The multiplier is 1 plus 0.2 per level: demage 5 at levelID 3 becomes 5 × 1.6 = 8, and
        // the default 100 always ends up capped at 10.
        demage = (int)(demage * (GameManager.gm.levelID * 0.2f + 1));
        if (demage > 10)
        {
            demage = 10;
        }


    }
    //boss技能触发间隔
    private void SkillOut()
    {
        // Like Instans, it does nothing before StartMove, so no skill can be queued early.
        if (!isStart)
        {
            return;
        }
        // Only bosses queue skills; for other enemies isSkill stays false and Instans always takes
        // the regular path.
        if (typeID == 1)
        {
            isSkill = true;
        }
    }
    private void Instans()
    {
        if (!isStart)
        {
            return;
        }
        // A queued skill replaces the regular attack on that tick instead of adding to it.
        if (isSkill)
        {
            StartCoroutine(BossSKill());
            isSkill = false;
        }
        else//普通子弹
        {
            if (typeID == 1)
            {
                StartCoroutine(BossShoot());
            }
            else
            {
                StartCoroutine(NpcShoot());
            }
        }
    }
    /// <summary>
    /// Flipping the flag reverses the orbit direction in Update every 5 seconds.
    /// </summary>
    private void Turn()
    {
        if (isTurn)
        {
            isTurn = false;
        }
        else
        {
            isTurn = true;
        }
    }
    /// <summary>
    /// Builds the icon and HP text and sets isStart last, which turns on attacks, movement and
    /// Hitby; it reads myTarget, so Start must have run first, and calling it twice would create a
    /// second icon and text.
    /// </summary>
    public void StartMove()
    {
        // The int overloads give turnID 0–19 and randDis 30–39.
        turnID = Random.Range(0, 20);
        randDis = Random.Range(30, 40);
        // Needs children named "pos" and "posUI"; without them the lookup yields null and the
        // Transform access fails.
        pos1 = transform.FindChild("pos").transform;
        pos2 = transform.FindChild("posUI").transform;
        if (npc_type != NPC_TYPE.blackHole)
        {
            transform.LookAt(myTarget.transform.position);
        }
        //UI坐标区域
        tempValue_ui_x = x_max_ui - x_min_ui;
        tempValue_ui_y = y_max_ui - y_min_ui;
        //世界坐标区域
        tempValue_world_x = x_max_world - x_min_world;
        tempValue_world_y = z_max_world - z_min_world;
        //计算目标对象的位置
        float tv_x_num = (x_max_world - transform.position.x) / (tempValue_world_x);
        float tv_y_num = (z_max_world - transform.position.z) / (tempValue_world_y);
        float tv_world_x = x_max_ui - tempValue_ui_x * tv_x_num;
        float tv_world_y = y_max_ui - tempValue_ui_y * tv_y_num;
        Vector3 tv_vec3 = new Vector3(tv_world_x, tv_world_y, 0);
        if (npc_type != NPC_TYPE.blackHole)
        {
            // Black holes get no minimap icon, so myIcon stays null for them.
            myIcon = (GameObject)Instantiate(myIconPref);//头顶UI
            myIcon.transform.localScale = new Vector3(1, 1, 1);
            myIcon.transform.position = tv_vec3;
        }
        _hpText = (TextManager)Instantiate(hpText);
        _hpText.Init(max_HP, pos2);//头顶HP
        // Honours an earlier ShowHP call; otherwise the text starts hidden for regular enemies and
        // visible for black holes.
        if (isShow)
        {
            _hpText.GetComponent<UISprite>().alpha = 1;
        }
        else if (npc_type != NPC_TYPE.blackHole)
        {
            _hpText.GetComponent<UISprite>().alpha = 0;
        }
        else
        {
            _hpText.GetComponent<UISprite>().alpha = 1;
        }
        isStart = true;

    }
    /// <summary>
    /// The beam drawing runs every frame, even before isStart; movement, icon tracking and the
    /// death sequence wait for StartMove.
    /// </summary>
    void Update()
    {
        if (npc_type == NPC_TYPE.blackHole)
        {

        }
        else
        {
            //BOSS3战场大转盘
            if (bossID == 3)
            {
                // Turns myController at 50 degrees per second around its local forward axis.
                myController.transform.Rotate(Vector3.forward * 50 * Time.deltaTime);
            }
            //光线连接角色
            if (bossID == 2 || bossID == 3 || bossID == 4 || npcID == 1)
            {
                if (isShootLine == 0)
                {
                    // Only the first line's active state is checked, so the whole list is assumed
                    // to be toggled together.
                    if (shootLineList1.Count > 0 && shootLineList1[0].gameObject.activeSelf)
                    {
                        for (int i = 0; i < shootLineList1.Count; i++)
                        {
                            shootLineList1[i].gameObject.SetActive(false);
                        }
                    }
                    if (shootLineList.Count > 0 && shootLineList[0].gameObject.activeSelf)
                    {
                        for (int i = 0; i < shootLineList.Count; i++)
                        {
                            shootLineList[i].gameObject.SetActive(false);
                        }
                    }
                }
                else if (isShootLine == 1)
                {
                    if (shootLineList.Count > 0)
                    {
                        for (int i = 0; i < shootLineList.Count; i++)
                        {
                            shootLineList[i].gameObject.SetActive(true);
                            shootLineList[i].SetPosition(0, shootLineList[i].transform.position);
                            // Each beam runs from the line's own transform to a point 0.1 units
                            // below the camera, recomputed each frame so it follows both ends.
                            Vector3 tempPos = new Vector3(myTarget.transform.position.x, myTarget.transform.position.y - 0.1f, myTarget.transform.position.z);
                            shootLineList[i].SetPosition(1, tempPos);
                        }

                    }
                }
                else
                {
                    if (shootLineList1.Count > 0)
                    {
                        for (int i = 0; i < shootLineList1.Count; i++)
                        {
                            shootLineList1[i].gameObject.SetActive(true);
                            shootLineList1[i].SetPosition(0, shootLineList1[i].transform.position);
                            Vector3 tempPos = new Vector3(myTarget.transform.position.x, myTarget.transform.position.y - 0.1f, myTarget.transform.position.z);
                            shootLineList1[i].SetPosition(1, tempPos);
                        }

                    }
                }
            }
        }
        // Both the death sequence and normal movement need StartMove's setup (icon, pos1, timers),
        // so nothing past here runs before it.
        if (!isStart)
        {
            return;
        }
        if (isDead)
        {
            if (npc_type != NPC_TYPE.blackHole)
            {
                // For two seconds the body tumbles while the whole object sinks along its local
                // down axis at 10 units per second.
                roteBody.transform.Rotate(-Vector3.right * 200 * Time.deltaTime);
                roteBody.transform.Rotate(-Vector3.forward * 50 * Time.deltaTime);
                roteBody.transform.Rotate(Vector3.up * 10 * Time.deltaTime);
                transform.Translate(-Vector3.up * 10 * Time.deltaTime);
                deadTimer += Time.deltaTime;
                // Runs once: the Destroy at the end of this block removes the object before
                // another frame can pass this check again.
                if (deadTimer > 2)
                {
                    GameManager.gm.PlayAudio(17);
                    Instantiate(hit_tx1, pos1.position, Quaternion.identity);
                    Destroy(myIcon.gameObject);
                    if (_hpText != null)
                    {
                        Destroy(_hpText.gameObject);
                    }
                    // Regular enemies drop HP on 300–349 and ammo on 600–649, 5% each, with no
                    // drop otherwise; bosses get HP on 100–399 and ammo on 600–899, 30% each, and
                    // score on the remaining 40%.
                    __rand = UnityEngine.Random.Range(0, 1000);
                    if (npc_type != NPC_TYPE.boss)
                    {
                        GameManager.gm.PlayAudio(10);
                        if (__rand >= 300 && __rand < 350)
                        {
                            GameManager.gm.SetHP_out(_hp);
                            __index = 1;
                            GameManager.gm.PlayAudio(9);
                        }
                        else if (__rand >= 600 && __rand < 650)
                        {
                            GameManager.gm.SetAmmo_out();
                            __index = 2;
                            GameManager.gm.PlayAudio(9);
                        }
                       
                    }
                    else
                    {
                        GameManager.gm.PlayAudio(17);
                        if (__rand >= 100 && __rand < 400)
                        {
                            GameManager.gm.SetHP_out(_hp);
                            __index = 1;
                            GameManager.gm.PlayAudio(9);
                        }
                        else if (__rand >= 600 && __rand < 900)
                        {
                            GameManager.gm.SetAmmo_out();
                            __index = 2;
                            GameManager.gm.PlayAudio(9);
                        }
                        else
                        {
                            GameManager.gm.SetScore(_score);
                            __index = 3;
                            GameManager.gm.PlayAudio(9);
                        }
                    }
                  
                    // Enemies flagged isBlackHole are taken out of TempNpc only; all others leave
                    // the target list, lock marker and npc_level, and then the game-over check
                    // runs.
                    if (isBlackHole)
                    {
                        GameManager.gm.TempNpc.Remove(gameObject);
                        DropItem();
                        Destroy(gameObject);
                    }
                    else
                    {
                        GameManager.gm.RemoveTarget(this);
                        RemoveLock();
                        // DropItem reads __index, so the drop roll above must come first.
                        DropItem();
                        GameManager.gm.npc_level.Remove(this);
                        GameManager.gm.CheckGameOver();
                        Destroy(gameObject);
                    }
                }

            }
            else
            {
            }

        }
        else
        {
            if (myIcon != null)
            {
                // Same world-to-UI mapping as StartMove, so the icon tracks the enemy as it
                // orbits.
                float tv_x_num = (x_max_world - transform.position.x) / (tempValue_world_x);
                float tv_y_num = (z_max_world - transform.position.z) / (tempValue_world_y);
                float tv_world_x = x_max_ui - tempValue_ui_x * tv_x_num;
                float tv_world_y = y_max_ui - tempValue_ui_y * tv_y_num;
                Vector3 tv_vec3 = new Vector3(tv_world_x, tv_world_y, 0);
                myIcon.transform.localPosition = tv_vec3;
            }
            if (npc_type != NPC_TYPE.blackHole)
            {
                transform.LookAt(myTarget.transform.position);
            }
            if (npc_type != NPC_TYPE.blackHole)
            {
                // MoveTimer passes 1 about once per second, so the enemy moves up for roughly a
                // second and then down for roughly a second at 1 unit per second.
                MoveTimer += Time.deltaTime;
                if (MoveTimer > 1)
                {
                    isMove = !isMove;
                    MoveTimer = 0;
                }
                if (isMove)
                {
                    transform.Translate(Vector3.up * 1f * Time.deltaTime);
                }
                else
                {
                    transform.Translate(-Vector3.up * 1f * Time.deltaTime);
                }
                // Orbits the camera at 5 degrees per second around the world up axis; turnID picks
                // the starting direction and isTurn reverses it every 5 seconds.
                if (turnID < 10)
                {
                    if (isTurn)
                    {
                        transform.RotateAround(myTarget.transform.position, Vector3.up, 5 * Time.deltaTime);
                    }
                    else
                    {
                        transform.RotateAround(myTarget.transform.position, -Vector3.up, 5 * Time.deltaTime);
                    }
                }
                else
                {
                    if (!isTurn)
                    {
                        transform.RotateAround(myTarget.transform.position, Vector3.up, 5 * Time.deltaTime);
                    }
                    else
                    {
                        transform.RotateAround(myTarget.transform.position, -Vector3.up, 5 * Time.deltaTime);
                    }
                }

                // LookAt above keeps local forward aimed at the camera, so this closes in at 1
                // unit per second until within randDis.
                if (Vector3.Distance(transform.position, myTarget.transform.position) > randDis)
                {
                    transform.Translate(Vector3.forward * 1f * Time.deltaTime);
                }

            }
            else
            {

            }
        }
    }
    /// <summary>
    /// Ignored until StartMove and after death. A killing hit either starts the two-second death
    /// sequence or, for black holes, deactivates the object at once; any other hit subtracts damage
    /// and spawns the hit effect.
    /// </summary>
    public void Hitby(int _demage)
    {
        if (!isStart || isDead)
        {
            return;
        }
        // Example: cur_HP 30 and damage 50 gives −20, which counts as a kill, and for regular
        // enemies cur_HP ends at −20.
        if (cur_HP - _demage <= 0)
        {
            if (npc_type != NPC_TYPE.blackHole)
            {
                Instantiate(hit_tx1, pos1.position, Quaternion.identity);
                if (!isBlackHole)
                {
                    anim.enabled = false;
                }

                if (deadTX != null)
                {
                    deadTX.SetActive(true);
                }
                GameManager.gm.PlayAudio(10);
                // The score counter rises here, at the moment of the kill, not when the object is
                // destroyed two seconds later.
                cur_HP -= _demage;
                isDead = true;
                GameManager.gm.KillMonsterNum++;
            }
            else
            {
                // A deactivated object no longer gets Update calls, and isDead is never set on
                // this path, so no drop roll or list removal from Update happens for it.
                gameObject.SetActive(false);
                GameManager.gm.KillBlackHoleNum++;
                GameObject tempBlackHoleEff = (GameObject)Instantiate(GameManager.gm.BlackHole3, transform.position, Quaternion.identity);
                Destroy(tempBlackHoleEff, 3);
            }
        }
        else
        {
            cur_HP -= _demage;
            Instantiate(hit_tx, pos1.position, Quaternion.identity);
        }
        // Enemies with no HP text report to GameManager.BossHitby instead, passing 0 and both HP
        // values.
        if (_hpText != null)
        {
            _hpText.SetHP(cur_HP);
        }
        else
            GameManager.gm.BossHitby(0, max_HP, cur_HP);

    }
    /// <summary>
    /// Removes the enemy right away, without the death sequence, drop roll or game-over check that
    /// Update runs.
    /// </summary>
    public void Death()
    {
        GameManager.gm.RemoveTarget(this);
        RemoveLock();
        Destroy(myIcon.gameObject);
        if (_hpText != null)
        {
            Destroy(_hpText.gameObject);
        }
        Destroy(gameObject);
    }

    public void ShowLock()
    {
        // Creates the lock marker only once; later calls while it exists do nothing.
        if (_lockText == null)
        {
            _lockText = (TextManager)Instantiate(lockText);
            _lockText.Init(max_HP, transform);
        }
    }
    public void RemoveLock()
    {
        if (_lockText != null)
        {
            Destroy(_lockText.gameObject);
            _lockText = null;
        }
    }
    /// <summary>
    /// Stores the choice so StartMove can apply it if the HP text does not exist yet.
    /// </summary>
    public void ShowHP(bool _isShow)
    {
        if (_isShow)
        {
            isShow = true;
            if (_hpText != null)
            {
                _hpText.GetComponent<UISprite>().alpha = 1;
            }
        }
        else
        {
            // Hiding the HP also removes any lock marker.
            isShow = false;
            if (_hpText != null)
            {
                _hpText.GetComponent<UISprite>().alpha = 0;
                isShow = false;
            }
            if (_lockText != null)
            {
                RemoveLock();
            }

        }
    }
    //掉落物获取类型
    public int _hp=0;
    public int _ammo=0;
    public int _score=0;
    public itemManager[] myDropItem;
    private int dropIndex;
    /// <summary>
    /// At most one item per enemy: dropIndex blocks repeats, and __index 0 (no drop rolled) returns
    /// early.
    /// </summary>
    public void DropItem()
    {
        if (dropIndex > 0)
        {
            return;
        }
        if (__index <= 0)
        {
            return;
        }
        // __index 1, 2 and 3 pick myDropItem[0], [1] and [2], so a boss needs three entries, while
        // regular enemies use at most two.
        itemManager tItem = (itemManager)Instantiate(myDropItem[__index - 1], transform.position, Quaternion.identity);
        tItem.Init(myTarget.transform);
        dropIndex++;

    }
    /// <summary>
    /// Sets current and max HP together, so the enemy starts at full health; StartMove hands max_HP
    /// to the HP text, so this should run before it.
    /// </summary>
    public void SetMonsterHp(int _monsterhp, int _demage)
    {
        cur_HP = _monsterhp;
        max_HP = _monsterhp;
        this.demage = _demage;
    }
    public void SetBossHp(int _bosshp, int _demage)
    {
        cur_HP = _bosshp;
        max_HP = _bosshp;
        this.demage = _demage;
    }
    /// <summary>
    /// Black holes keep their current demage; only their HP is set.
    /// </summary>
    public void SetBlackHoleHp(int _blackholehp)
    {
        cur_HP = _blackholehp;
        max_HP = _blackholehp;
    }
    
}
