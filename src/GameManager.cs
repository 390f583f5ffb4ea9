using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Runtime.InteropServices;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    [DllImport("__Internal")]
    private static extern void _Send(string _d);
    [DllImport("__Internal")]
    private static extern void unityGetEnterOrExit();
    [DllImport("__Internal")]
    private static extern void unitySetEnterOrExit(string _value);//入退場


    public int max_HP = 100;
    public int cur_HP = 100;

    public int max_Ammo = 30;
    public int cur_Ammo = 30;

    public int max_def = 1000;
    public int cur_def = 1000;

    private int ammoListNum = 10;//当前子弹列表数
    public int ammoMax = 10;//剩余装弹次数

    public int demage = 8;
    public int KillMonsterNum = 0;
    public float SecondGameTime = 0;
    public int MinuteGameTime = 0;
    private bool isStart = false;
    private bool isStart1 = false;
    //射线遮罩
    public LayerMask lm;

    //怪物prefab
    public List<NpcManager> monsterList_pref = new List<NpcManager>();
    public List<NpcManager> targetNpcList = new List<NpcManager>();
    public List<string> monsterList_string = new List<string>();
    public int level = 1;
    public int levelNpcNum = 8;
    public bool isBoss = true;
    [SerializeField]
    private LineRenderer lr;
    [SerializeField]
    private Transform shootPos;
    public GameObject BlackHole3;

    public List<NpcManager> Boss_level = new List<NpcManager>();
    public List<NpcManager> npc_level = new List<NpcManager>();



    //刷新怪物间隔
    public int refrashTime = 5;
    private float winTimer = 1f;
    private float def_timer = 15f;
    public int maxWave = 5;
    public int curWave = 1;
    public List<ChooseLevelManager> clm = new List<ChooseLevelManager>();
    private float starTimer = 59f;
    private int countID = 3;
    public int gun1_ammo = 20;
    public int gun2_ammo = 20;
    public int gun1_ammoList = 10;
    public int gun2_ammoList = 10;
    public float temptimer = 10;
    private float starCountTimer = 120f;
    private int maxTime = 1;
    public GameObject[] maskButtonList;
    public List<LineRenderer> allLine = new List<LineRenderer>();
    /// <summary>
    /// 护盾
    /// </summary>
    public int maxDef = 1000;
    public int curDef = 1000;
    //临时爬虫
    public List<GameObject> TempNpc = new List<GameObject>();
    public List<NpcManager> CreatAirPlane = new List<NpcManager>();//创建空中单位列表
    public List<NpcManager> Bossnpc = new List<NpcManager>();
    public static GameManager gm;
    public Animator hitbyAnim_1;
    public Animator hitbyAnim_2;
    public GameObject tx_pref;
    public UITexture hp_us;
    public UITexture ammo_us;
    public GameObject[] ammoList;


    private Animator anim;

    private int ammoIndex = 0;
    [SerializeField]
    private UILabel ammoText;

    private AudioSource _audio;
    public AudioClip[] allAudio;


    public UILabel tips_text;
    public UILabel score_text;
    public int myScore = 0;
    public bool isSkill;
    public UISprite skill_us;
    private float skillTimer;
    private bool isSkillOpen = false;
    private float skillPower = 0;
    //专属技能
    public bool isBigSkill;


    //怪物
    public NpcManager[] BossPref;
    public NpcManager[] npcPref;

    private Transform targetPoint;

    public UIPanel winUI;
    public UIPanel loseUI;
    public UIPanel warnUI;
    public UIPanel AllUI;
    public UIPanel startUI;

    public bool isGameOver = false;
    private bool isWinner = false;
    public UILabel winText;

    public GameObject ballMask;

    //枪
    public GameObject firstGun;
    public GameObject SecondGun;
    public GameObject[] firstGunList;
    public bulletPlayer bullet;
    public GameObject uplevel_ui;
    public GameObject uplevel_ui1;

    public GameObject fireTX;
    public ParticleSystem ps;

    public int curGunID = 0;
    private float shootTimer;

    public bool isDef = false;

    public UISlider defUP;

    public UITexture defUP_parent;
    public bool isShoot111 = false;

    public Camera camera_ui;
    public bool isStudy = false;
    public int studyID;
    public Texture2D[] studyPic;
    public UITexture studyObj;
    public UILabel startLevelName;
    public int[] maxWaveNpcNum;
    public string[] levelNPCDataList;
    public int levelID;
    public List<Transform> allBirthPosList;
    public UILabel levelText;
    public Texture2D[] texList;
    public UITexture breakTex;
    public string BlackHoleDemage;
    public UISprite bossTips;
    public UISlider bossHP_us;
    public UISlider bossMP_us;

    public GameObject unlockText;

    public float bigSkillTimer;
    public bool isMachineGun;
    public int limt;
    //黑洞
    public GameObject[] BlackHole;
    public bool isStartRunGame = false;//是否开始游戏
    public UILabel ammoText11;
    public string GunTypeID;
    public UIPanel chooseUI;
    public UILabel starTimeText;
    private bool isStarTime = false;
    public UITexture winStar;
    public UITexture[] skillList;

    public float ReHPTimer;
    public bool isReHP;
    private bool isGameStart = false;

    public UIPanel choose;

    public UILabel starNumText;
    private int StarNum = 0;

    public GameObject FXef;
    public float HoleTimer;
    private float FXefTImer = 0;
    public UILabel DESMonsternum;
    public UILabel DESBlackHoleNum;
    public int KillBlackHoleNum = 0;
    public UILabel GameTimeHold;

    public Transform s_pos;//准心位置
    private int isTurnAmmoID = 0;
    public ParticleSystem[] eff;
    public LineRenderer bigSkill_line_pref;
    public GameObject bigSkillTx;
    private int NPCNUM = 0;
    public int BlackHoleHP;
    public int MonsterHp;
    public int MonsterAttack;
    public int BossHp;
    public int BossAttack;

    public GameObject warnPauel;
    public UILabel scoreEnd;
    public UILabel scoreEnd1;
    private bool isOver = false;
    private bool isOver1 = false;
    public UITexture ut;
    public UITexture mp_ut;

    private int skillOpenID = 0;
    public UITexture gunUITexture;
    public Texture2D[] gunUITextureList;
    public bool isWin = false;
    public GameObject def_eff;

    public UIPanel unlockUP;

    public GameObject saveText;

    //护盾标记
    private int defID = 0;

    /// <summary>
    ///  爆炸效果
    /// </summary>
    public GameObject Boom;

    public IEnumerator StartRunGame()
    {
        if (BlackHole.Length > 0)
        {
            AllUI.alpha = 1;
        }

        chooseUI.alpha = 1;
        choose.alpha = 1;
        isStartRunGame = true;

        yield return null;
    }

    //open->reset->chooseLevel->resetGame
    //选择关卡后点击确认进入重置数值
    /// <summary>
    /// 选择关卡
    /// </summary>
    /// <param name="_levelID">Level I.</param>
    public void ChooseLevel(int _levelID)
    {
        isGameStart = true;
        AllUI.alpha = 0;
        choose.alpha = 0;
        levelID = _levelID;
        SetLevelID(levelID);
        if (PlayerPrefs.HasKey("gun"))
        {
            gunUITexture.alpha = 1;
        }
        else
        {
            gunUITexture.alpha = 0;
        }
        //选择章节后执行重置数值
        StartCoroutine(ResetGame());
    }

    /// <summary>
    /// 打开选择关卡界面
    /// </summary>
    public void OpenChooseLevel()
    {
        isGameStart = false;
        for (int i = 0; i < npc_level.Count; i++)
        {
            npc_level[i].Death();
        }
        npc_level.Clear();
        AllUI.alpha = 0;
        winUI.alpha = 0;
        loseUI.alpha = 0;
        if (!PlayerPrefs.HasKey("star"))
        {
            StarNum = 0;
        }
        else
        {
            StarNum = PlayerPrefs.GetInt("star");
        }
        SetStarText();
        chooseUI.alpha = 1;
        choose.alpha = 1;
    }

    public void CloseChooseLevelUI()
    {
        chooseUI.alpha = 0;
    }

    /// <summary>
    /// 使用武器升级卡后
    /// </summary>
    /// <param name="_id"></param>
    public void UpLevelGun(int _id)
    {
        StartCoroutine(UpLevelGun_1(_id));
    }
    /// <summary>
    /// 升级枪
    /// </summary>
    /// <returns></returns>
    private IEnumerator UpLevelGun_1(int _id)
    {
        yield return new WaitForSeconds(0.5f);
        _audio.PlayOneShot(allAudio[7]);
        uplevel_ui.SetActive(false);
        uplevel_ui1.SetActive(true);
        yield return new WaitForSeconds(3);
        curGunID = 1;
        firstGun.SetActive(false);
        firstGun = firstGunList[0];
        TurnGun(0);
        FruitGyroController.gyroController.StartGyro();
        uplevel_ui1.SetActive(false);
        startUI.alpha = 0;
        AllUI.alpha = 1;
        for (var i = 0; i < npc_level.Count; i++)
        {
            yield return new WaitForSeconds(1);
            npc_level[i].gameObject.SetActive(true);
        }
        for (var i = 0; i < Boss_level.Count; i++)
        {
            yield return new WaitForSeconds(1);
            Boss_level[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 枪开关 
    /// </summary>
    public void TurnGun(int _id)
    {
        if (_id == 0)
        {
            firstGun.SetActive(true);
        }
        else
        {
            firstGun.SetActive(false);
        }
    }

    /// <summary>
    /// 添加目标
    /// </summary>
    /// <param name="obj"></param>
    public void AddTarget(NpcManager obj)
    {

        bool isHold = false;
        if (targetNpcList.Count > 0)
        {
            for (int i = 0; i < targetNpcList.Count; i++)
            {
                if (targetNpcList[i].id == obj.id)
                {
                    isHold = true;
                    break;
                }
            }

            if (!isHold)
            {
                targetNpcList.Add(obj);
            }
        }
        else
        {
            targetNpcList.Add(obj);
        }
        obj.ShowHP(true);
        if (isSkill)
        {

            Skill();

        }
    }
    /// <summary>
    /// 移除目标
    /// </summary>
    /// <param name="obj"></param>
    public void RemoveTarget(NpcManager obj)
    {
        obj.RemoveLock();
        targetNpcList.Remove(obj);
        obj.ShowHP(false);
    }
    public void ShowTips(string _t)
    {
        tips_text.text = _t;
        tips_text.GetComponent<TweenAlpha>().ResetToBeginning();

        tips_text.GetComponent<TweenAlpha>().enabled = true;
    }

    private void SetStarText()
    {
        starNumText.text = StarNum.ToString();
    }

    private void Awake()
    {
        gm = this;
        _audio = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        lr = GetComponent<LineRenderer>();

        if (!PlayerPrefs.HasKey("star"))
        {
            StarNum = 0;
        }
        else
        {
            StarNum = PlayerPrefs.GetInt("star");
        }
        SetStarText();
    }

    private void SetLevelID(int _levelID)
    {
        {
            levelID = _levelID;
            levelText.text = levelID.ToString();
            switch (levelID)
            {
                case 1:
                    SetLevelData(3, new int[] { 4, 4, 1 }, new string[] { "4,2,0,2", "2,0,2,0", "1", });
                    break;
                case 2:
                    SetLevelData(3, new int[] { 4, 8, 1 }, new string[] { "0,4,0,0", "0,0,4,0,2,0,2,0", "3", });
                    break;
                case 3:
                    SetLevelData(3, new int[] { 4, 8, 1 }, new string[] { "2,4,4,2", "0,4,0,4,2,2,2,2", "5", });
                    break;
                case 4:
                    SetLevelData(3, new int[] { 8, 8, 2 }, new string[] { "0,0,0,0,0,0,0,0", "2,2,2,2,2,2,2,2", "6,3", });
                    break;
                case 5:
                    SetLevelData(3, new int[] { 8, 8, 2 }, new string[] { "0,0,0,0,2,2,2,2", "0,0,0,0,0,0,0,0", "1,7", });
                    break;
                case 6:
                    SetLevelData(4, new int[] { 8, 8, 4, 2 }, new string[] { "0,0,0,0,2,2,2,2", "0,0,0,0,0,0,0,0", "2,2,2,2", "1,3", });
                    break;
                case 7:
                    SetLevelData(4, new int[] { 8, 1, 8, 2 }, new string[] { "0,0,0,0,2,2,2,2", "3", "0,0,0,0,2,2,2,2", "1,3", });
                    break;
                case 8:
                    SetLevelData(5, new int[] { 8, 1, 8, 4, 2 }, new string[] { "0,0,0,0,0,0,0,0", "3", "2,2,2,2,2,2,2,2", "0,0,0,0", "1,3", });
                    break;
                case 9:
                    SetLevelData(4, new int[] { 8, 8, 1, 3 }, new string[] { "0,0,0,0,2,2,2,2", "0,0,0,0,2,2,2,2", "3", "1,1,3", });
                    break;
                case 10:
                    SetLevelData(6, new int[] { 8, 2, 4, 4, 8, 2 }, new string[] { "2,2,2,2,2,2,2,2", "4,4", "0,0,0,0 ", "0,0,0,0 ", "2,2,2,2,2,2,2,2", "3,3", });
                    break;
            }
        }
    }
    IEnumerator Start()
    {
        if (PlayerPrefs.HasKey("gunType"))
            GunTypeID = PlayerPrefs.GetString("gunType");

        if ((GunTypeID == "" || GunTypeID == "0"))
        {
            for (int i = 0; i < maskButtonList.Length; i++)
            {
                maskButtonList[i].transform.FindChild("g").gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < maskButtonList.Length; i++)
            {
                maskButtonList[i].transform.FindChild("g").gameObject.SetActive(false);
            }
        }
        Application.targetFrameRate = 30;
        if (BlackHoleDemage == "BlackHole")
        {
            BlackHoleHP = 270;
            MonsterHp = 5;
            MonsterAttack = 1;
            BossHp = 250;
            BossAttack = 10;
        }
        monsterList_pref.Clear();
        DownloadAssetBundle.da.StartLoad();

        yield return null;
    }
    private void Conllet()
    {
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }
    public void SkillTips()
    {
        if ((GunTypeID == "" || GunTypeID == "0"))
        {
            maskButtonList[0].transform.FindChild("tips1").gameObject.SetActive(true);
            Invoke("CloseTips", 1);
        }
        else
        {
            maskButtonList[1].transform.FindChild("tips").gameObject.SetActive(true);
            Invoke("CloseSkillTips", 1);
        }

    }
    private void CloseSkillTips()
    {
        maskButtonList[1].transform.FindChild("tips").gameObject.SetActive(false);
    }
    private void CloseTips()
    {
        maskButtonList[0].transform.FindChild("tips1").gameObject.SetActive(false);
    }
    public void HPTips()
    {
        if ((GunTypeID == "" || GunTypeID == "0"))
        {
            maskButtonList[0].transform.FindChild("tips1").gameObject.SetActive(true);
            Invoke("CloseTips", 1);
        }
        else
        {
            maskButtonList[0].transform.FindChild("tips").gameObject.SetActive(true);
            Invoke("CloseHPTips", 1);
        }
    }
    private void CloseHPTips()
    {
        maskButtonList[0].transform.FindChild("tips").gameObject.SetActive(false);
    }
    public void StopMachineGun()
    {
        fireTX.SetActive(false);
        shootTimer = 0;
        isMachineGun = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (!isStartRunGame)
        {
            return;
        }
        if (BlackHoleDemage == "BlackHole")
        {
            DESMonsternum.text = "消灭怪物：" + KillMonsterNum.ToString();
            DESBlackHoleNum.text = "消灭黑洞：" + KillBlackHoleNum.ToString();
            HoleTimer += Time.deltaTime;
            if (HoleTimer > temptimer)
            {
                OpenBlackHole();
                HoleTimer = 0;
            }
            SecondGameTime += Time.deltaTime;
            if (SecondGameTime > 59)
            {
                MinuteGameTime++;
                SecondGameTime = 0;
            }
            GameTimeHold.text = "坚持时间：" + MinuteGameTime.ToString() + ":" + ((int)SecondGameTime).ToString();
        }
        //专属技能倒计时30秒
        if (!isBigSkill)
        {
            bigSkillTimer += Time.deltaTime;
            skillList[0].fillAmount = 1 - bigSkillTimer / 30;
            if (bigSkillTimer > 30)
            {
                isBigSkill = true;
                bigSkillTimer = 0;
            }
        }
        //回血倒计时40秒
        if (!isReHP)
        {
            ReHPTimer += Time.deltaTime;
            skillList[1].fillAmount = 1 - ReHPTimer / 40;
            if (ReHPTimer > 40)
            {
                isReHP = true;
                ReHPTimer = 0;
            }
        }
        //关卡倒计时
        if (BlackHoleDemage != "BlackHole")
        {

            if (isStarTime && !isWin)
            {
                starTimer -= Time.deltaTime;
                starCountTimer -= Time.deltaTime;
                if (starTimer <= 0 && maxTime > 0)
                {
                    starTimer = 59;
                    maxTime = 0;
                    starTimeText.color = Color.red;
                }
                if (maxTime <= 0 && starTimer <= 0)
                {
                    isStarTime = false;
                    StartCoroutine(ScoreOut1());
                    isGameOver = true;
                }

                if (((int)starTimer).ToString().Length == 1)
                {
                    starTimeText.text = maxTime.ToString() + ":0" + ((int)starTimer).ToString();
                }
                else
                {
                    starTimeText.text = maxTime.ToString() + ":" + ((int)starTimer).ToString();
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            BigSkill();
        }
        if (Input.GetKeyDown(KeyCode.U))
        {
            OpenChooseLevel();
        }
        if (Input.GetKeyDown(KeyCode.H))
        {
            OpenDef();
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            RecordAmmo();
        }
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.A))
            PlayerPrefs.DeleteAll();
#endif
        if (Input.GetMouseButtonDown(1))
        {
            StartSkill();
        }
        if (curGunID == 0 || isSkill)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Shoot();
            }
        }
        else if (curGunID == 1)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Shoot();
            }
            if (isMachineGun)
            {
                shootTimer += Time.deltaTime;
                if (shootTimer > 1)
                {
                    Shoot();
                    shootTimer = 0;
                }
            }

            if (Input.GetMouseButton(0))
            {
                shootTimer += Time.deltaTime;
                if (shootTimer > 0.2f)
                {
                    Shoot();
                    shootTimer = 0;
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                fireTX.SetActive(false);
                shootTimer = 0;
            }
        }
        if (transform.position.x != 0 && !isStart)
        {
            transform.position = new Vector3(0, 0, 0);
            transform.rotation = Quaternion.Euler(0, 0, 0);
            isStart = true;
        }
        if (transform.rotation.x != 0 && !isStart1)
        {

            transform.position = new Vector3(0, 0, 0);
            transform.rotation = Quaternion.Euler(0, 0, 0);
            isStart1 = true;
        }
    }

    /// <summary>
    /// 技能结束
    /// </summary>
    public void SkillOver()
    {
        TurnGun(0);
        if (targetNpcList.Count > 0)
        {
            for (int i = 0; i < targetNpcList.Count; i++)
            {
                targetNpcList[i].RemoveLock();
            }
        }
    }
    /// <summary>
    /// 使用回血技能
    /// </summary>
    public void ReHP()
    {
        if (GunTypeID == "0")
        {
            HPTips();
        }
        if (!isReHP || GunTypeID == "0")
            return;
        if (curGunID == 0)
        {
            if (BlackHoleDemage == "BlackHole")
            {
                cur_HP = Mathf.Min(cur_HP + 100, max_HP);
                SetHP();
            }
            else
            {
                cur_HP = Mathf.Min(cur_HP + 750, max_HP);
                SetHP();
            }
        }
        else
        {
            if (BlackHoleDemage == "BlackHole")
            {
                cur_HP = Mathf.Min(cur_HP + 200, max_HP);
                SetHP();
            }
            else
            {
                cur_HP = Mathf.Min(cur_HP + 750, max_HP);
                SetHP();
            }
        }
        isReHP = false;
    }
    /// <summary>
    /// 使用专属技能
    /// </summary>   
    public void BigSkill()
    {
        if (GunTypeID == "0")
        {
            SkillTips();
        }
        if (!isBigSkill || GunTypeID == "0")
            return;
        if (curGunID == 0)
        {
            _audio.PlayOneShot(allAudio[0]);
            bulletPlayer clone = Instantiate(bullet, shootPos.position, shootPos.transform.rotation) as bulletPlayer;
            clone.Init(null, demage);
            isBigSkill = false;
        }
        else
        {
            if (npc_level.Count > 0)
            {

                bigSkillTx.SetActive(true);
                for (int i = 0; i < npc_level.Count; i++)
                {
                    LineRenderer line = Instantiate(bigSkill_line_pref) as LineRenderer;
                    allLine.Add(line);
                    line.SetPosition(0, shootPos.position);
                    line.SetPosition(1, npc_level[i].transform.position);
                }

                StartCoroutine(BigSkillThread());
                isBigSkill = false;
                Invoke("CloseSkill", 0.5f);

            }

        }
    }

    IEnumerator BigSkillThread()
    {
        for (int i = 0; i < npc_level.Count; i++)
        {
            yield return new WaitForSeconds(0.1f);
            npc_level[i].Hitby(30);
        }
    }
    /// <summary>
    /// 关闭专属技能
    /// </summary>
    private void CloseSkill()
    {
        for (int i = 0; i < allLine.Count; i++)
        {
            Destroy(allLine[i].gameObject);
        }
        bigSkillTx.SetActive(false);
        allLine.Clear();
    }
    /// <summary>
    /// 射击
    /// </summary>
    public void Shoot()
    {
        if (isStudy)
        {
            if (studyID == 1)
            {
                studyObj.mainTexture = studyPic[1];
                studyObj.GetComponent<TweenPosition>().enabled = true;
                studyObj.GetComponent<TweenPosition>().ResetToBeginning();
                studyID++;
            }
            else if (studyID == 2)
            {
                AllUI.alpha = 1;
                studyObj.alpha = 0;
                studyID++;
                if (BlackHoleDemage != "BlackHole")
                {
                    CreatNPC();
                }
            }
        }

        if (cur_Ammo <= 0)
        {
            if (isStudy && isTurnAmmoID == 0)
            {
                studyObj.mainTexture = studyPic[3];
                studyObj.GetComponent<TweenPosition>().enabled = true;
                studyObj.GetComponent<TweenPosition>().ResetToBeginning();
                studyObj.alpha = 0.6f;
                studyObj.alpha = 1;
                isTurnAmmoID++;
            }
            ShowTips("子弹不足!");
            _audio.PlayOneShot(allAudio[1]);
            fireTX.SetActive(false);
            return;
        }
        if (curGunID == 0)
        {
            gun1_ammo--;
            for (int i = 0; i < eff.Length; i++)
            {
                eff[i].gameObject.SetActive(true);
                eff[i].Stop();
                eff[i].Play();
            }
        }
        else
        {
            gun2_ammo--;
            fireTX.SetActive(true);
        }
        cur_Ammo--;

        ammoText11.text = cur_Ammo.ToString() + "/" + max_Ammo.ToString();
        if (!isShoot111)
        {
            isShoot111 = true;
            return;
        }

        if (!isSkill)
        {
            if (cur_Ammo < 0)
            {

                ShowTips("子弹不足!");
                _audio.PlayOneShot(allAudio[1]);
                fireTX.SetActive(false);
                return;
            }
            else
            {
                if (curGunID == 0)
                {
                    _audio.PlayOneShot(allAudio[0]);
                    for (int i = 0; i < eff.Length; i++)
                    {
                        eff[i].gameObject.SetActive(true);
                        eff[i].Stop();
                        eff[i].Play();
                    }
                }
                else
                {
                    fireTX.SetActive(true);
                    _audio.PlayOneShot(allAudio[16]);
                }
                Vector3 temp = camera_ui.WorldToScreenPoint(s_pos.position);
                temp.z = 1;
                Ray ray = Camera.main.ScreenPointToRay(temp);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider.CompareTag("npc"))
                    {
                        if (curGunID == 0)
                        {
                            hit.collider.GetComponent<NpcManager>().Hitby(demage);
                        }
                        else
                        {
                            hit.collider.GetComponent<NpcManager>().Hitby(demage/2);
                        }
                    }
                    if (hit.collider.CompareTag("bullet"))
                    {
                        hit.collider.GetComponent<BulletManager>().Hitby(demage);
                    }
                    if (hit.collider.CompareTag("hudun"))
                    {
                        hit.collider.GetComponent<hudun>().Hitby(demage, hit.point);
                    }
                    if (hit.collider.CompareTag("Bitch"))
                    {
                        if (curGunID == 0)
                        {
                            hit.collider.GetComponent<NpcManager>().Hitby(demage/2);
                        }
                        else
                        {
                            hit.collider.GetComponent<NpcManager>().Hitby(demage);
                        }
                    }
                }
            }
        }
    }

    private void Close_Def()
    {
        isDef = false;
    }
    private void SetHP_MP_DEF()
    {
        mp_ut.fillAmount = curDef / (float)maxDef;
    }
    public void Hitby(int _demage)
    {
        if (curDef <= 0)
        {
            SetHP_MP_DEF();
            def_eff.transform.parent.GetComponent<UITexture>().alpha = 0;
            isDef = false;
        }
        if (isDef)
        {
            if (BlackHoleDemage != "BlackHole")
            {
                curDef -= _demage;
                if (!isOver1)
                {
                    StartCoroutine(Hitby_2());
                }
                SetHP_MP_DEF();
            }
            else
            {
                Invoke("Close_Def", 5);
                cur_HP -= (int)(_demage * 0.3f);
                //瞬间有所扣血抵抗护盾的减少量
                if (!isOver)
                {
                    StartCoroutine(Hitby_1());
                }
            }

        }
        else
        {
            cur_HP -= _demage;
            if (!isOver)
            {
                StartCoroutine(Hitby_1());
            }
        }
        _audio.PlayOneShot(allAudio[3]);
        SetHP();
        if (cur_HP <= 0)
        {
            _audio.PlayOneShot(allAudio[17]);
            if (BlackHoleDemage != "BlackHole")
            {
                StartCoroutine(ScoreOut1());
            }
            else
            {
                loseUI.alpha = 1;
                AllUI.alpha = 0;
            }
            isGameOver = true;
        }
    }

    private IEnumerator Hitby_2()
    {
        isOver1 = true;
        def_eff.transform.parent.GetComponent<UITexture>().alpha = 0.5f;
        yield return new WaitForSeconds(0.2f);
        def_eff.transform.parent.GetComponent<UITexture>().alpha = 1;
        yield return new WaitForSeconds(0.1f);
        def_eff.transform.parent.GetComponent<UITexture>().alpha = 0.5f;
        yield return new WaitForSeconds(0.1f);
        def_eff.transform.parent.GetComponent<UITexture>().alpha = 1;
        isOver1 = false;
    }
    private IEnumerator Hitby_1()
    {
        isOver = true;
        ut.alpha = 0.2f;
        yield return new WaitForSeconds(0.2f);
        ut.alpha = 0.6f;
        yield return new WaitForSeconds(0.1f);
        ut.alpha = 0.3f;
        yield return new WaitForSeconds(0.1f);
        ut.alpha = 0.5f;
        yield return new WaitForSeconds(0.1f);
        ut.alpha = 0;
        isOver = false;
    }
    public void SetAmmo()
    {
    }
    public void SetHP()
    {
        hp_us.fillAmount = cur_HP / (float)max_HP;
    }

    public void SetScore(int _score)
    {
        myScore += _score;
        score_text.GetComponent<TweenScale>().ResetToBeginning();
        score_text.GetComponent<TweenScale>().enabled = true;
        score_text.text = myScore.ToString();
    }

    public void Skill()
    {
        if (targetNpcList.Count > 0)
        {
            ballMask.SetActive(false);
            for (int i = 0; i < targetNpcList.Count; i++)
            {
                targetNpcList[i].ShowLock();
            }
            for (int i = 0; i < targetNpcList.Count; i++)
            {
                targetNpcList[i].ShowLock();
            }
        }
    }

    public void StartSkill()
    {
        if (levelID < 5 && !PlayerPrefs.HasKey("gun"))
        {
            return;
        }
        if (curGunID == 0)
        {
            curGunID = 1;
            gunUITexture.mainTexture = gunUITextureList[1];
            max_Ammo = 60;
            ammoMax = gun2_ammoList;
            cur_Ammo = gun2_ammo;
            ammoText11.text = cur_Ammo.ToString() + "/" + max_Ammo.ToString();
            ammoText.text = ammoMax.ToString() + "/15";
            firstGun.SetActive(false);
            firstGun = firstGunList[1];
            TurnGun(0);
            if (BlackHoleDemage == "BlackHole")
            {
                demage = 120;
            }
            else
            {
                demage = 30;
            }
        }
        else
        {
            curGunID = 0;
            gunUITexture.mainTexture = gunUITextureList[0];
            max_Ammo = 40;
            ammoMax = gun1_ammoList;
            cur_Ammo = gun1_ammo;
            ammoText11.text = cur_Ammo.ToString() + "/" + max_Ammo.ToString();
            ammoText.text = ammoMax.ToString() + "/15";
            firstGun.SetActive(false);
            firstGun = firstGunList[0];
            TurnGun(0);
            if (BlackHoleDemage == "BlackHole")
            {
                demage = 50;
            }
            else
            {
                demage = 20;
            }
        }
    }

    public void BossHitby(int i, int max, int cur)
    {
        if (i == 0)
        {
            bossHP_us.value = cur / (float)max;
        }
        else
        {
            bossMP_us.value = cur / (float)max;
        }
    }

    public void ShowBossData(bool isShow)
    {
    }


    /// <summary>
    /// 重置游戏
    /// </summary>
    /// <returns></returns>
    public IEnumerator ResetGame()
    {
        defID = 0;
        isDef = false;
        AllUI.alpha = 0;
        winUI.alpha = 0;
        if (levelID == 5 && !PlayerPrefs.HasKey("gun"))
        {
            PlayerPrefs.SetInt("gun", 1);
            unlockUP.alpha = 1;
            gunUITexture.alpha = 1;
            yield return new WaitForSeconds(3);
            unlockUP.alpha = 0;
            yield return new WaitForSeconds(1);
            curGunID = 1;
            firstGun.SetActive(false);
            firstGun = firstGunList[1];
            TurnGun(0);
            if (BlackHoleDemage == "BlackHole")
            {
                demage = 120;
            }
            else
            {
                demage = 30;
            }

        }
        def_eff.transform.parent.GetComponent<UITexture>().alpha = 0;
        ammoIndex = 0;
        skillOpenID = 0;
        if (BlackHoleDemage == "BlackHole")
        {
            gun1_ammo = 100;
            gun2_ammo = 100;
            gun1_ammoList = 10000;
            gun2_ammoList = 10000;
            ammoMax = 10000;
        }
        else
        {
            gun1_ammo = 40;
            gun2_ammo = 60;
            gun1_ammoList = 15;
            gun2_ammoList = 15;
            ammoMax = 15;
            ammoText.text = ammoMax.ToString() + "/15";
        }
        ammoText.color = Color.white;
        cur_Ammo = max_Ammo;
        ammoListNum = 10;
        ammoText11.text = cur_Ammo.ToString() + "/" + max_Ammo.ToString();
        curDef = maxDef;
        starCountTimer = 120;
        curWave = 1;
        startLevelName.text = levelID.ToString();
        loseUI.alpha = 0;
        myScore = 0;
        score_text.text = "0";
        cur_HP = max_HP;
        starTimeText.color = Color.white;
        starTimer = 59;
        starTimeText.text = "1:59";
        maxTime = 1;
        SetAmmo();
        mp_ut.fillAmount = 0;
        SetHP();
        isWin = false;
        isGameOver = false;
        yield return new WaitForSeconds(2);
        startUI.alpha = 0;
        AllUI.alpha = 1;
        yield return new WaitForSeconds(2);
        isStarTime = true;
        if (BlackHoleDemage != "BlackHole")
        {
            CreatNPC();
        }
    }
    //退出返回first
    public void ExitGame()
    {
        unitySetEnterOrExit("1");
        Invoke("QuitGame1", 1);
    }
    private void QuitGame1()
    {
        SceneManager.LoadScene(0);
    }

    public void PlayAudio(int _index)
    {
        _audio.PlayOneShot(allAudio[_index]);
    }
    public void OpenBlackHole()
    {//黑洞出现，每次黑洞生命增加30
        limt = UnityEngine.Random.Range(0, BlackHole.Length);
        BlackHole[limt].SetActive(true);
        BlackHole[limt].GetComponent<NpcManager>().SetBlackHoleHp(BlackHoleHP);
        BlackHoleHP += 30;
        CancelInvoke("CreatHoleNpc");
        InvokeRepeating("CreatHoleNpc", 3, UnityEngine.Random.Range(6f, 10f));
    }
    public void CreatHoleNpc()
    {//从该黑洞出生的精英单位增加更多
        NPCNUM++;
        if (allBirthPosList[limt].childCount <= 3)//允许刷怪的前提是，黑洞周围产生怪物数量不超过3
        {
            if (NPCNUM % 10 == 0)//NPCNUM为10的倍数时刷新BOSS
            {
                NpcManager boss = Instantiate(Bossnpc[Random.Range(0, Bossnpc.Count)], new Vector3(allBirthPosList[limt].position.x + Random.Range(-5, 5), allBirthPosList[limt].position.y + Random.Range(-5, 5), allBirthPosList[limt].position.z + Random.Range(-5, 5)), allBirthPosList[limt].rotation) as NpcManager;
                TempNpc.Add(boss.gameObject);
                boss.GetComponent<NpcManager>().SetBossHp(BossHp, BossAttack);
                if (BossHp < 2050)
                {
                    BossHp += 200;
                }
                if (BossAttack < 55)
                {
                    BossAttack += 5;
                }
            }
            int AP = Random.Range(0, CreatAirPlane.Count);
            NpcManager clone = Instantiate(CreatAirPlane[AP], new Vector3(allBirthPosList[limt].position.x + Random.Range(-5, 5), allBirthPosList[limt].position.y + Random.Range(-5, 5), allBirthPosList[limt].position.z + Random.Range(-5, 5)), allBirthPosList[limt].rotation) as NpcManager;
            TempNpc.Add(clone.gameObject);
            clone.GetComponent<NpcManager>().SetMonsterHp(MonsterHp, MonsterAttack);
            if (MonsterHp < 500)
            {
                MonsterHp += 5;
            }
            if (MonsterAttack < 51)
            {
                MonsterAttack += 1;
            }
            clone.transform.SetParent(allBirthPosList[limt]);
        }
        else
        {
            CancelInvoke("CreatHoleNpc");
        }
    }


    /// <summary>
    /// 根据关卡刷新npc
    /// </summary>
    public void CreatNPC()
    {
        allBirthPosList = GetRandomList(allBirthPosList);
        for (int i = 0; i < maxWaveNpcNum[curWave - 1]; i++)
        {
            int id = 0;
            if (levelNPCDataList[curWave-1].Contains(","))
            {
                id = int.Parse(levelNPCDataList[curWave - 1].Split(',')[i]);
            }
            else
            {
                id = int.Parse(levelNPCDataList[curWave - 1]);
            }
            Vector3 tempV;
            if (monsterList_pref[id].name == "long" || monsterList_pref[id].name == "long 1")
            {
                tempV = new Vector3(allBirthPosList[i].position.x, allBirthPosList[i].position.y + 6, allBirthPosList[i].position.z);
            }
            else
            {
                tempV = new Vector3(allBirthPosList[i].position.x, allBirthPosList[i].position.y, allBirthPosList[i].position.z);
            }
            if (monsterList_pref[id].npc_type == NpcManager.NPC_TYPE.boss)
            {
                StartCoroutine(BossCreat(monsterList_pref[id], tempV, allBirthPosList[i]));
            }
            else
            {
                NpcManager clone = Instantiate(monsterList_pref[id], tempV, allBirthPosList[i].localRotation) as NpcManager;
                clone.transform.LookAt(transform);
                npc_level.Add(clone);
            }
        }

    }
    IEnumerator BossCreat(NpcManager _boss, Vector3 _pos, Transform _tPos)
    {
        AllUI.alpha = 0;
        warnPauel.SetActive(true);
        yield return new WaitForSeconds(3);
        AllUI.alpha = 1;
        warnPauel.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        NpcManager clone = Instantiate(_boss, _pos, _tPos.rotation) as NpcManager;
        clone.transform.LookAt(transform);
        npc_level.Add(clone);
    }
    /// <summary>
    /// 检查游戏是否结束
    /// </summary>
    public void CheckGameOver()
    {
        {
            if (npc_level.Count < 1)
            {
                scoreEnd.text = "0";
                if (curWave >= maxWave)
                {
                    if (starCountTimer < 30)
                    {
                        winStar.fillAmount = 0.338f;
                    }
                    else if (starCountTimer >= 30 && starCountTimer < 60)
                    {
                        winStar.fillAmount = 0.669f;
                    }
                    else
                    {
                        winStar.fillAmount = 1;
                    }
                    curWave = maxWave;

                    AllUI.alpha = 0;
                    winUI.alpha = 1;
                    StartCoroutine(ScoreOut());
                }
                else
                {
                    curWave += 1;
                    if (BlackHoleDemage != "BlackHole")
                    {
                        CreatNPC();
                    }
                }

            }
        }
    }
    /// <summary>
    /// 分数结算
    /// </summary>
    IEnumerator ScoreOut()
    {
        PlayAudio(3);
        if (!PlayerPrefs.HasKey("tlevel" + (levelID + 1).ToString()))
        {
            PlayerPrefs.SetInt("tlevel" + (levelID + 1).ToString(), 0);
            if (levelID < 10)
            {
                clm[levelID].Init(PlayerPrefs.GetInt("tlevel" + (levelID + 1).ToString()));
            }

        }
        int starNum = 0;
        isWin = true;
        if (starCountTimer < 30)
        {
            starNum = 1;
            if (!PlayerPrefs.HasKey("tlevel" + levelID.ToString()))
            {
                PlayerPrefs.SetInt("tlevel" + levelID.ToString(), 1);
                if (!PlayerPrefs.HasKey("star"))
                {
                    StarNum = 1;
                    PlayerPrefs.SetInt("star", StarNum);
                }
                else
                {
                    StarNum = PlayerPrefs.GetInt("star");
                    StarNum += 1;
                    PlayerPrefs.SetInt("star", StarNum);
                }
            }
            else
            {
                if (starNum > PlayerPrefs.GetInt("tlevel" + levelID.ToString()))
                {
                    PlayerPrefs.SetInt("tlevel" + levelID.ToString(), 1);
                    StarNum = PlayerPrefs.GetInt("star");
                    StarNum += 1;
                    PlayerPrefs.SetInt("star", StarNum);
                }
            }
            clm[levelID - 1].Init(PlayerPrefs.GetInt("tlevel" + levelID.ToString()));
            winStar.fillAmount = 0.119f;
            yield return new WaitForSeconds(0.3f);
            winStar.fillAmount = 0.338f;
        }
        else if (starCountTimer >= 30 && starCountTimer < 60)
        {
            starNum = 2;
            if (!PlayerPrefs.HasKey("tlevel" + levelID.ToString()))
            {
                PlayerPrefs.SetInt("tlevel" + levelID.ToString(), 2);
                if (!PlayerPrefs.HasKey("star"))
                {
                    StarNum = 2;
                    PlayerPrefs.SetInt("star", StarNum);
                }
                else
                {
                    StarNum = PlayerPrefs.GetInt("star");
                    StarNum += 2;
                    PlayerPrefs.SetInt("star", StarNum);
                }
            }
            else
            {
                if (starNum > PlayerPrefs.GetInt("tlevel" + levelID.ToString()))
                {
                    int add = starNum - PlayerPrefs.GetInt("tlevel" + levelID.ToString());
                    PlayerPrefs.SetInt("tlevel" + levelID.ToString(), 2);
                    StarNum = PlayerPrefs.GetInt("star");
                    StarNum += add;
                    PlayerPrefs.SetInt("star", StarNum);
                }
            }
            clm[levelID - 1].Init(PlayerPrefs.GetInt("tlevel" + levelID.ToString()));
            winStar.fillAmount = 0.119f;
            yield return new WaitForSeconds(0.3f);
            winStar.fillAmount = 0.338f;
            yield return new WaitForSeconds(0.3f);
            winStar.fillAmount = 0.457f;
            yield return new WaitForSeconds(0.3f);
            winStar.fillAmount = 0.669f;
        }
        else
        {
            starNum = 3;
            if (!PlayerPrefs.HasKey("tlevel" + levelID.ToString()))
            {
                PlayerPrefs.SetInt("tlevel" + levelID.ToString(), 3);
                if (!PlayerPrefs.HasKey("star"))
                {
                    StarNum = 3;
                    PlayerPrefs.SetInt("star", StarNum);
                }
                else
                {
                    StarNum = PlayerPrefs.GetInt("star");
                    StarNum += 3;
                    PlayerPrefs.SetInt("star", StarNum);
                }
            }
            else
            {
                if (starNum > PlayerPrefs.GetInt("tlevel" + levelID.ToString()))
                {
                    int add = starNum - PlayerPrefs.GetInt("tlevel" + levelID.ToString());
                    PlayerPrefs.SetInt("tlevel" + levelID.ToString(), 3);
                    StarNum = PlayerPrefs.GetInt("star");
                    StarNum += add;
                    PlayerPrefs.SetInt("star", StarNum);
                }
            }
            clm[levelID - 1].Init(PlayerPrefs.GetInt("tlevel" + levelID.ToString()));
            winStar.fillAmount = 0.119f;
            yield return new WaitForSeconds(0.3f);
            winStar.fillAmount = 0.338f;
            yield return new WaitForSeconds(0.3f);
            winStar.fillAmount = 0.457f;
            yield return new WaitForSeconds(0.3f);
            winStar.fillAmount = 0.669f;
            yield return new WaitForSeconds(0.3f);
            winStar.fillAmount = 0.787f;
            yield return new WaitForSeconds(0.3f);
            winStar.fillAmount = 1;
        }
    }
    public void WinGame()
    {
        if (levelID >= 10)
        {
            levelID = 1;
            SetLevelID(levelID);
        }
        else
        {
            SetLevelID(levelID + 1);
        }
        isWin = false;
        StartCoroutine(ResetGame());
    }
    IEnumerator ScoreOut1()
    {
        PlayAudio(4);
        AllUI.alpha = 0;
        loseUI.alpha = 1;
        yield return null;
    }
    //设置关卡数据
    private void SetLevelData(int _maxWave, int[] _waveNum, string[] _waveNPC)
    {
        maxWave = _maxWave;
        maxWaveNpcNum = _waveNum;
        levelNPCDataList = _waveNPC;
    }



    public List<Transform> GetRandomList(List<Transform> inputList)
    {

        List<Transform> outputList = allBirthPosList;
        List<Transform> tempList = new List<Transform>();
        int tempID = 0;
        for (int i = 0; i < 10000; i++)
        {
            if (outputList.Count > 0)
            {
                tempID = Random.Range(0, outputList.Count);
                tempList.Add(outputList[tempID]);
                outputList.Remove(outputList[tempID]);
            }
            else
            {
                break;
            }
        }
        return tempList;
    }

    /// <summary>
    /// 换弹夹
    /// </summary>
    public void RecordAmmo()
    {
        if (isStudy && isTurnAmmoID == 1)
        {
            studyObj.alpha = 0;
            studyObj.alpha = 0;
            isTurnAmmoID++;
        }
        _audio.PlayOneShot(allAudio[2]);
        if (ammoMax == 0)
        {
            ammoMax = 0;
            return;
        }
        ammoMax -= 1;
        if (curGunID == 0)
        {
            gun1_ammoList--;
            gun1_ammo = 40;
        }
        else
        {
            gun2_ammoList--;
            gun2_ammo = 60;
        }
        if (ammoMax == 0)
        {
            ammoText.color = Color.red;
        }
        cur_Ammo = max_Ammo;
        ammoText.text = ammoMax.ToString() + "/15";
        ammoText11.text = cur_Ammo.ToString() + "/" + max_Ammo.ToString();
    }

    /// <summary>
    /// 使用增加生命值卡片后------
    /// </summary>
    public void SetHP_out(int _hp)
    {
        if (cur_HP + _hp >= max_HP)
        {
            cur_HP = max_HP;
        }
        else
        {
            cur_HP += _hp;
        }
        SetHP();
    }
    /// <summary>
    /// 使用增加子弹值卡片后
    /// </summary>
    public void SetAmmo_out()
    {
        if (ammoMax == 0)
        {
            ammoText.color = Color.red;
        }
        ammoText.text = ammoMax.ToString() + "/15";
        for (int i = 0; i < ammoList.Length; i++)
        {
            ammoList[i].GetComponent<UITexture>().fillAmount = 1;
            ammoList[i].SetActive(true);
        }
        cur_Ammo = max_Ammo;
        ammoListNum = 10;
    }

    //开启护盾
    public void OpenDef()
    {
        if(isStudy&&studyID==4)
        {
            studyObj.alpha = 0;
            studyObj.alpha = 0;
            studyID++;
        }
        if (defID == 1)
        {
            return;
        }
        if (!isDef)
        {
            mp_ut.fillAmount=1;
            def_eff.transform.parent.GetComponent<UITexture>().alpha = 1;
            isDef = true;
            defID = 1;
        }
    }
    public void StudyOut(int _index)
    {
        studyObj.mainTexture = studyPic[_index];
        studyObj.GetComponent<TweenPosition>().enabled = true;
        studyObj.GetComponent<TweenPosition>().ResetToBeginning();
        studyObj.alpha = 0.6f;
        studyObj.alpha = 1;
    }

    public void FailReset()
    {
        if (!isGameOver)
        {
            return;
        }
        for (int i = 0; i < npc_level.Count; i++)
        {
            npc_level[i].Death();
        }
        npc_level.Clear();
        SetLevelID(1);
        StartCoroutine(ResetGame());
        isGameOver = false;
    }

    public void HitBreakShow(Vector3 _pos)
    {
        int temp = UnityEngine.Random.Range(0, texList.Length);
        UITexture clone = Instantiate(breakTex) as UITexture;
        clone.mainTexture = texList[temp];
        clone.GetComponent<TextManager>().Init_out(_pos);
    }

    public void JustDefensive()
    {

    }

    public void DesAllNpc()
    {
        for (int i = TempNpc.Count - 1; i >= 0; i--)
        {
            Destroy(TempNpc[i]);
            Instantiate(Boom, TempNpc[i].transform.position, Quaternion.identity);//播放爆炸动画
            TempNpc.Remove(TempNpc[i]);
        }
    }

}
