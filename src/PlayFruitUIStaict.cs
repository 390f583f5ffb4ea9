/*
 * Runs one shooting-gallery level screen. Awake reads the saved level index and sets the wave
 * total, Start caches scene objects and publishes the instance as us, and Update turns each left
 * click into a call to Shexian. Shexian casts a ray from the screen centre along camPos.forward,
 * scores every recognised target on it through HitFruit and ListenCombe, and collects stars. Level
 * watches the shared spawner's wave count, trims or restores its prefab list, and at the last wave
 * calls PassGame. Results move forward on later clicks: PassGame sets FailLock or SuccessLock, a
 * click then runs OnceAngin or CLoser, CLoser sets CanChang, and the next click runs StarGame to
 * begin the following level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class PlayFruitUIStaict : MonoBehaviour {
    /// <summary>
    /// Singleton reference that other scripts read. It is assigned in Start rather than Awake, so
    /// it stays null until this component's Start has run.
    /// </summary>
    public static PlayFruitUIStaict us;
    /// <summary>
    /// Set true only when the final level ends, in Level. While true, Update ignores clicks.
    /// OnceAngin and StarGame clear it.
    /// </summary>
    public bool isOver;
    public GameObject starobj;
    private FruitDes fruitDes;
    public Transform BackGound;
    /// <summary>
    /// Spare prefabs used to put entries back into the spawner's CreatFruit list. Level re-adds
    /// Backups[6] and Backups[5] at a level's last wave, after removing indices 6 and 5 earlier in
    /// that level.
    /// </summary>
    public List<Transform> Backups = new List<Transform>();
    /// <summary>
    /// Combo badge sprites, indexed by combo count minus two. A combo of 2 shows entry 0 and a
    /// combo of 5 shows entry 3, so at least four entries are needed.
    /// </summary>
    public List<Sprite> CombSprite = new List<Sprite>();
    private bool timePut=true;
    public GameObject Bg;
    public Animator Guide4;
    
    /// <summary>
    /// Enables the HUD canvas and opens the gate in Update. Before this call, no clicks are
    /// processed and combo timing does not run.
    /// </summary>
    public void StartRunGame()
    {
        allUI.enabled = true;
        isStartRunGame = true;
    }
    /// <summary>
    /// Counts tutorial clicks made while isShoot is false. Shexian acts only on the values 0 and 1.
    /// </summary>
    public int btnDown;
    public GameObject Txt;
    private PlayFruitSpwan spw;
    public int Num;

    [SerializeField]
    private bool Shoot = false;
    /// <summary>
    /// Running score for the current attempt. PassGame compares it with the pass threshold, and
    /// StarGame saves it as the best score before zeroing it.
    /// </summary>
    public int fenshu1 = 0;
    /// <summary>
    /// Per-hit scratch value. HitFruit adds the weighted points here, moves them into fenshu1 and
    /// zeroes it again.
    /// </summary>
    public int fenshu2 = 0;
    public Text label1;
    public GameObject[] ListWZ;
    private Vector3 fruit;
    public AudioClip[] impact;
    public AudioSource _audio;
    /// <summary>
    /// True once the tutorial clicks in Shexian are finished. Until then, clicks step through the
    /// tutorial instead of firing.
    /// </summary>
    public bool isShoot;
    public FruitDongjie dongjie1;
    public GameObject ps;
    public GameObject fire;
    /// <summary>
    /// Zero-based level index loaded in Awake. It selects the wave script in Level and the unlock
    /// in Tiaojiao, and StarGame increments it.
    /// </summary>
    public int pass = 0;
    private RaycastHit[] hit;
    public Image UnLockHamiMelon;
    public Image UnLockCoconut, UnLockLitchi, UnLockStrawberry;
    public string Name;
    public Text StarNum;
    private Animator HamiMelon, Litchi, Coconut, Strawberry;
    public GameObject BigGun;
    public VisCircle.PowerUpAnimation pow;//炮台馆理脚本
    public GameObject canva;
    public GameObject CreatFruit;
    public Animator Successful;
    public Animator Fail;
    /// <summary>
    /// Stars shot in the current attempt. PassGame compares it with the level's star requirement.
    /// </summary>
    public int Starnum;
    public GameObject ChangGun;
    /// <summary>
    /// True while a result panel is showing. StarGame and OnceAngin clear it.
    /// </summary>
    public bool PlayUnLock;
    public float Timer;
    public GameObject EamtyRay;
    //弱点伤害分数倍率
    public int StrokesFraction;
    public Text Bullet;
    /// <summary>
    /// Bullets left for the normal gun. Start sets it to 30, and each shot in the MinFire branch
    /// uses one.
    /// </summary>
    public int ButtleNum;
    /// <summary>
    /// Cleared when a shot is attempted with no bullets left. While false, every click in either
    /// firing branch only plays impact[2].
    /// </summary>
    public bool IsShoot;
    public GameObject BulletDefect;
    /// <summary>
    /// Score thresholds for passing: One for levels 0 and 1, Two for levels 2 and 3, and Three for
    /// level 4.
    /// </summary>
    public int One, Two, Three;
    public Text MustNum;
    

    public GameObject[] GetStarNum;
    public Text Scores;
    public Image[] Lock;
    public Text NextWave;
    public bool Played;

    public Animator SuccessOver;
    public Text Successfenshu;
    public Text SuccessStar;
    public string GameID;
    public Canvas allUI;
    private bool isStartRunGame = false;


    private int Wavenum;
    /// <summary>
    /// Wave count shown in NextWave and in the spawner's TextNextWave. Awake sets it from pass, and
    /// PassGame replaces it with the next level's count on success.
    /// </summary>
    private int Total;
    /// <summary>
    /// Set by CLoser. The next click clears it and invokes StarGame after 2 seconds.
    /// </summary>
    public bool CanChang;
    public Text LostScore, Getscore;
    private Text score;
    private float _timer;
    /// <summary>
    /// Set when an attempt fails in PassGame. The next click clears it and restarts the level
    /// through OnceAngin.
    /// </summary>
    public bool FailLock;
    /// <summary>
    /// Set after a passed level, by PassGame or by Tiaojiao. The next click clears it and invokes
    /// CLoser after 2 seconds.
    /// </summary>
    public bool SuccessLock;
    public Text StarText;
    public string deviceTypeID;
    /// <summary>
    /// Its forward vector gives the direction of every shot's raycast.
    /// </summary>
    public Transform camPos;
    
    
    private void Awake()
    {
        // Each game variant keeps its level index under a different PlayerPrefs key. GetInt
        // returns 0 when the key is missing, so a first run starts at level 0. An unrecognised
        // GameID leaves pass at its current value.
        if (GameID == "Fruit")
        {
            pass = PlayerPrefs.GetInt("LevelID");
            print(pass);
        }
        else if (GameID == "Animals")
        {
            pass = PlayerPrefs.GetInt("Level");
        }
        else if (GameID == "Fish")
        {
            pass = PlayerPrefs.GetInt("Levelid");
        }
        // Sets the wave total for levels 0 to 4; for example, pass 3 gives 45. Any other value
        // leaves Total at 0.
        switch (pass)//根据关卡配置关卡任务等参数
        {
            case 0: Total = 20;
                break;
            case 1: Total = 30;
                break;
            case 2: Total = 30;
                break;
            case 3: Total = 45;
                break;
            case 4: Total = 50;
                break;
        }
        NextWave.text = Total.ToString();
        // GameObject.Find returns only active objects. These named objects must therefore exist
        // and be active when Awake runs, or GetComponent is called on null.
        Guide4 = GameObject.Find("Guide4").GetComponent<Animator>();
        Successful = GameObject.Find("SuccessGuide").GetComponent<Animator>();
        fenshu1 = 0;
        fenshu2 = 0;

        _audio = gameObject.GetComponent<AudioSource>();
        HamiMelon = GameObject.Find("UnLockHamiMelon").GetComponent<Animator>();
        Litchi = GameObject.Find("UnLockLitchi").GetComponent<Animator>();
        Coconut = GameObject.Find("UnLockCoconut").GetComponent<Animator>();
        Strawberry = GameObject.Find("UnLockStrawberry").GetComponent<Animator>();
        Fail = GameObject.Find("Fail").GetComponent<Animator>();
        // deviceTypeID "1" makes the Lock images fully transparent, and "0" makes them about 77%
        // opaque (197/255). Any other value leaves their colour unchanged.
        if (deviceTypeID == "1")
        {
            for (int i = 0; i < Lock.Length; i++)
            {
                Lock[i].color = new Color(255, 255, 255, 0);
            }
        }
        else if(deviceTypeID=="0")
        {
            for (int i = 0; i < Lock.Length; i++)
            {
                Lock[i].color = new Color(255, 255, 255, 197 / 255f);
            }
        }
    }
    /// <summary>
    /// Runs as a coroutine. The flags, bullet count, singleton and scene lookups are set on the
    /// first frame, and clearing the spawner's Fruit list and starting the asset download follow
    /// 0.2 seconds later.
    /// </summary>
    IEnumerator Start () {
        IsShoot = true;
        StrokesFraction = 1;

        isShoot = false;
        isOver = false;
        Shoot = true;
        us = this;
        spw = GameObject.Find("FruitCreat").GetComponent<PlayFruitSpwan>();
        label1 = GameObject.Find("TextIntgral").GetComponent<Text>();
        StarNum = GameObject.Find("TextStar").GetComponent<Text>();
        fire = GameObject.Find("OpenFire").gameObject;
        UnLockHamiMelon = GameObject.Find("UnLockHamiMelon").GetComponent<Image>();
        UnLockCoconut = GameObject.Find("UnLockCoconut").GetComponent<Image>();
        UnLockLitchi = GameObject.Find("UnLockLitchi").GetComponent<Image>();
        UnLockStrawberry = GameObject.Find("UnLockStrawberry").GetComponent<Image>();
        ButtleNum = 30;
        yield return new WaitForSeconds(0.2f);
        PlayFruitSpwan.spwan.Fruit.Clear();
        //检查更新
        DownloadAssetBundle.da.StartLoad();
    }
    /// <summary>
    /// Forces a garbage collection, then asks Unity to free assets that are no longer referenced.
    /// UnloadUnusedAssets completes asynchronously.
    /// </summary>
    void Conllet()
    {
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// Per-level wave script driven by the spawner's WaveNum. It sets the spawn range Rang, removes
    /// CreatFruit entries at given waves, and at the level's last wave stops spawning, resets
    /// WaveNum, re-adds the removed prefabs from Backups and judges the result. Removals are not
    /// tied to any flag, so every call made while WaveNum equals a removal wave removes one more
    /// entry.
    /// </summary>
    public void Level()
    {
        switch (pass)
        {
            // Level 0 keeps the full prefab list and ends at wave 20. It needs One points to pass
            // and 4 stars for the unlock, and the next level's total becomes 30.
            case 0:
                {
                    PlayFruitSpwan.spwan.Rang = 500;
                    if (PlayFruitSpwan.spwan.WaveNum == 20)
                    {
                        PlayFruitSpwan.spwan.isSpwan = false;
                        PlayFruitSpwan.spwan.WaveNum = 0;
                        Played = true;
                        PassGame(One, 30, 4);
                    }
                }
                break;
            // Level 1 drops the entry at index 6 at wave 15 and ends at wave 30, appending
            // Backups[6] again. Total becomes 30, and 5 stars are needed for the unlock.
            case 1:
                {
                    PlayFruitSpwan.spwan.Rang = 500;
                    if (PlayFruitSpwan.spwan.WaveNum == 15)
                    {
                        PlayFruitSpwan.spwan.CreatFruit.Remove(PlayFruitSpwan.spwan.CreatFruit[6]);
                    }
                    else if (PlayFruitSpwan.spwan.WaveNum == 30)
                    {
                        PlayFruitSpwan.spwan.isSpwan = false;
                        PlayFruitSpwan.spwan.WaveNum = 0;
                        PlayFruitSpwan.spwan.CreatFruit.Add(Backups[6]);
                        PassGame(One, 30, 5);
                    }
                }
                break;
            case 2:
                {
                    // Level 2 removes index 6 at wave 10 and index 5 at wave 20. On restore,
                    // Backups[6] is appended before Backups[5], so if five entries remain, they
                    // land at indices 5 and 6 in that order.
                    PlayFruitSpwan.spwan.Rang = 400; if (PlayFruitSpwan.spwan.WaveNum == 10)
                    {
                        PlayFruitSpwan.spwan.CreatFruit.Remove(PlayFruitSpwan.spwan.CreatFruit[6]);
                    }
                    else if (PlayFruitSpwan.spwan.WaveNum == 20)
                    {
                        PlayFruitSpwan.spwan.CreatFruit.Remove(PlayFruitSpwan.spwan.CreatFruit[5]);
                    }
                    else if (PlayFruitSpwan.spwan.WaveNum == 30)
                    {
                        PlayFruitSpwan.spwan.isSpwan = false;
                        PlayFruitSpwan.spwan.WaveNum = 0;
                        PlayFruitSpwan.spwan.CreatFruit.Add(Backups[6]);
                        PlayFruitSpwan.spwan.CreatFruit.Add(Backups[5]);
                        // A star requirement of 0 means any passing score leads to the unlock in
                        // Tiaojiao. The next level's total becomes 45.
                        PassGame(Two, 45, 0);
                    }
                }
                break;
            case 3:
                {
                    // In levels 3 and 4, the first removal happens while WaveNum is still 0,
                    // before any wave has counted up.
                    PlayFruitSpwan.spwan.Rang = 300; if (PlayFruitSpwan.spwan.WaveNum == 0)
                    {
                        PlayFruitSpwan.spwan.CreatFruit.Remove(PlayFruitSpwan.spwan.CreatFruit[6]);
                    }
                    else if (PlayFruitSpwan.spwan.WaveNum ==20)
                    {
                        PlayFruitSpwan.spwan.CreatFruit.Remove(PlayFruitSpwan.spwan.CreatFruit[5]);
                    }
                    else if (PlayFruitSpwan.spwan.WaveNum == 45)
                    {
                        PlayFruitSpwan.spwan.isSpwan = false;
                        PlayFruitSpwan.spwan.WaveNum = 0;
                        PlayFruitSpwan.spwan.CreatFruit.Add(Backups[6]);
                        PlayFruitSpwan.spwan.CreatFruit.Add(Backups[5]);
                        // Level 3 ends at wave 45 with threshold Two. It sets Total to 50 for
                        // level 4 and needs 7 stars for the unlock.
                        PassGame(Two, 50, 7);
                    }
                }
                break;
            case 4:
                {
                    PlayFruitSpwan.spwan.Rang = 300; if (PlayFruitSpwan.spwan.WaveNum == 0)
                    {
                        PlayFruitSpwan.spwan.CreatFruit.Remove(PlayFruitSpwan.spwan.CreatFruit[6]);
                        PlayFruitSpwan.spwan.CreatFruit.Remove(PlayFruitSpwan.spwan.CreatFruit[5]);
                    }
                    else if (PlayFruitSpwan.spwan.WaveNum == 50)
                    {
                        PlayFruitSpwan.spwan.isSpwan = false;
                        PlayFruitSpwan.spwan.WaveNum = 0;
                        PlayFruitSpwan.spwan.CreatFruit.Add(Backups[6]);
                        PlayFruitSpwan.spwan.CreatFruit.Add(Backups[5]);
                        PlayFruitSpwan.spwan.WaveNum = 0;
                        // The final level does not go through PassGame. It compares the score with
                        // Three directly and shows SuccessOver on success, or the Fail panel with
                        // the shortfall and an automatic restart after 5 seconds. isOver is set in
                        // both cases, so Update stops passing clicks to Shexian.
                        if (fenshu1 >= Three)
                        {
                            PlayUnLock = true;
                            SuccessOver.SetBool("WTF", true);
                            Successfenshu.text = fenshu1.ToString();
                            SuccessStar.text = Starnum.ToString();
                            Bg.SetActive(true);
                            isOver = true;
                        }
                        else
                        {
                            Bg.SetActive(true);
                            PlayUnLock = true;
                            isOver = true;
                            Fail.SetBool("Fail", true);
                            Getscore.text = fenshu1.ToString();
                            // Shows how many points are still missing; for example, Three = 300
                            // and fenshu1 = 260 gives 40.
                            LostScore.text = "离闯关成功还差" + (Three - fenshu1) + "分";
                            // Invoke looks methods up by name, so renaming OnceAngin, CLoser,
                            // StarGame or Tiaojiao breaks these delayed calls without a compile
                            // error.
                            Invoke("OnceAngin", 5f);
                        }
                    }
                }
                break;
        }
    }

    void Update()
    {
        if (!isStartRunGame)
        {
            return;
        }
        // Combo window: combeTimer counts from the first hit of a chain and is not reset by later
        // hits, so a chain ends about one second after it started. On the following frame, the
        // else branch hides the combo animation and zeroes the count.
        if (isCombe) {
            combeTimer += Time.deltaTime;
            if (combeTimer > 1)
            {
                combeTimer = 0;
                isCombe = false;
            }
        }
        else
        {
            Combing.SetBool("Combe", false);
            combe = 0;
            if (combe >= 5)
            {
                label1.text = (fenshu1 + 5).ToString();
            }
            else if (combe >= 10)
            {
                combe = 0;
                Combing.SetBool("Combe", false);
            }
        }

        // A left click fires only while isOver is false. After the final level ends, clicks stay
        // blocked until OnceAngin clears the flag.
        if (Input.GetMouseButtonDown(0) && !isOver)
        {
            Shexian();
        }
    }

    /// <summary>
    /// Unlock step after a level passed with enough stars. It plays the unlock animation for the
    /// current pass, inserts that level's new prefab at the front of the spawner's Fruit list,
    /// shows the next score target and sets SuccessLock, so the next click continues to CLoser.
    /// Pass values outside 0 to 3 do nothing here.
    /// </summary>
    void Tiaojiao()
    {
        print(pass);
        switch (pass)
        {
            case 0:
                HamiMelon.SetBool("UnLockHamimelon", true);
                Successful.SetBool("Success", false);
                PlayFruitSpwan.spwan.Fruit.Insert(0, PlayFruitSpwan.spwan.PrefabFruit);
                // MustNum shows the threshold of the level about to start: after level 0 it is One
                // for level 1, and after level 3 it is Three for level 4.
                MustNum.text = One.ToString();
                SuccessLock = true;
                break;
            case 1:
                Coconut.SetBool("UnLockCoconut", true);
                Successful.SetBool("Success", false);
                PlayFruitSpwan.spwan.Fruit.Insert(0, PlayFruitSpwan.spwan.PrefabFruit1);
                MustNum.text = Two.ToString();
                SuccessLock = true;
                break;
            case 2:
                Litchi.SetBool("UnLockLitchi", true);
                Successful.SetBool("Success", false);
                PlayFruitSpwan.spwan.Fruit.Insert(0, PlayFruitSpwan.spwan.PrefabFruit2);
                MustNum.text = Two.ToString();
                SuccessLock = true;
                break;
            case 3:
                Strawberry.SetBool("UnLockStrawberry", true);
                Successful.SetBool("Success", false);
                PlayFruitSpwan.spwan.Fruit.Insert(0, PlayFruitSpwan.spwan.PrefabFruit3);
                MustNum.text = Three.ToString();
                SuccessLock = true;
                break;
        }
    }

    /// <summary>
    /// Closes the success and unlock animations, shows the Guide4 screen and sets CanChang, so the
    /// following click starts the next level through StarGame.
    /// </summary>
    void CLoser()//进入任务
    {
        SuccessLock = false;
        CanChang = true;
        Guide4.SetBool("Guide4", true);
        Successful.SetBool("Success", false);
        HamiMelon.SetBool("UnLockHamimelon", false);
        Coconut.SetBool("UnLockCoconut", false);
        Litchi.SetBool("UnLockLitchi", false);
        Strawberry.SetBool("UnLockStrawberry", false);
    }

    /// <summary>
    /// Begins the next level: hides the guide, clears the stars, restarts spawning from wave 0 and
    /// advances pass. The score just earned is saved as the best for the finished level, under
    /// GameID plus that level's index. The next level's key is seeded from starPass when it has no
    /// value yet.
    /// </summary>
    void StarGame()//开始
    {
        Guide4.SetBool("Guide4", false);
        CanChang = false; 
        PlayFruitSpwan.spwan.TextNextWave.text = Total.ToString();
        
        Starnum = 0;
        StarNum.text = Starnum.ToString();
        print(Starnum);

        // Taken before pass is incremented, so it equals the new pass value.
        Wavenum = pass + 1;
        PlayUnLock = false;
        isOver = false;
        PlayFruitSpwan.spwan.isSpwan = true;
        PlayFruitSpwan.spwan.WaveNum = 0;
        pass++;
        Bg.SetActive(false);
        // Default values for the level keys, indexed by the new pass. For example, with GameID
        // "Fruit", finishing level 0 saves the score under "Fruit0" and, if "Fruit1" is missing,
        // writes starPass[1] = 100 there.
        int[] starPass = new int[5] { 100, 100, 200, 200, 300 };
        // The stored best only goes up: an existing value is replaced only when fenshu1 is higher.
        if (PlayerPrefs.HasKey(GameID + (pass - 1)))
        {
            if (fenshu1 > PlayerPrefs.GetInt(GameID + (pass - 1)))
            {
                PlayerPrefs.SetInt(GameID + (pass - 1), fenshu1);
            }
        }
        else
        {
            PlayerPrefs.SetInt(GameID + (pass - 1), fenshu1);
        }
        if (!PlayerPrefs.HasKey(GameID + pass))
        {
            PlayerPrefs.SetInt(GameID + pass, starPass[pass]);
        }
        // Must come after the PlayerPrefs writes above, which read fenshu1.
        fenshu1 = 0;
    }

    /// <summary>
    /// Restarts the same level after a failure. Spawning resumes from wave 0, score and stars are
    /// cleared, the result panel is hidden and FailLock is cleared, while pass is left unchanged.
    /// </summary>
    void OnceAngin()//手动进入
    {
        PlayFruitSpwan.spwan.isSpwan = true;
        PlayFruitSpwan.spwan.WaveNum = 0;
        Fail.SetBool("Fail", false);
        fenshu1 = 0;
        
        Starnum = 0;
        StarNum.text = Starnum.ToString();
        print(Starnum);
        print(pass);
        isOver = false;
        PlayUnLock = false;
        Bg.SetActive(false);
        FailLock = false;
    }

    /// <summary>
    /// Judges a finished level. Fenshu is the score needed, total becomes the next level's wave
    /// count on success, and starnum is the number of stars needed for the unlock. Example with
    /// Fenshu 100 and starnum 4: 120 points and 5 stars show success and invoke Tiaojiao after 2
    /// seconds; 120 points and 3 stars set SuccessLock at once and skip the unlock; 85 points show
    /// the Fail panel with a 15-point shortfall and set FailLock.
    /// </summary>
    void PassGame(int Fenshu, int total,int starnum)
    {
        if (fenshu1 >= Fenshu)
        {
            Played = true;
            PlayUnLock = true;
            Successful.SetBool("Success", true);
            Scores.text = fenshu1.ToString();
            Bg.SetActive(true);
            StarText.text = "X" + Starnum;
            Total = total;
            print(Starnum);
            if (Starnum >= starnum)
            {
                Invoke("Tiaojiao", 2f);
            }
            else
            {
                SuccessLock = true;
            }
            
        }
        else
        {
            Bg.SetActive(true);
            Fail.SetBool("Fail", true);
            Getscore.text = fenshu1.ToString();
            FailLock = true;
            LostScore.text = "离闯关成功还差" + (Fenshu - fenshu1) + "分";
            PlayUnLock = true;
        }
    }

    /// <summary>
    /// Reloads the scene named "Fruit". LoadScene finds it only if that scene is in the build
    /// settings.
    /// </summary>
    void TimerPut()
    {
        SceneManager.LoadScene("Fruit");
    }

    /// <summary>
    /// Handles one scored target. It plays impact[1], destroys the object, spawns effect
    /// ListWZ[Wz], and adds fenshu times StrokesFraction to fenshu1 through fenshu2 before updating
    /// label1. For example, fenshu 5 with a multiplier of 2 raises fenshu1 by 10.
    /// </summary>
    void HitFruit(Vector3 fruitpos, GameObject obj, int Wz, int fenshu)
    {
        _audio.PlayOneShot(impact[1]);
        // Must be stored before CreatWZ runs, since CreatWZ reads this field to place the effect.
        fruit = fruitpos;
        Destroy(obj);
        CreatWZ(Wz);
        fenshu2 += fenshu * StrokesFraction;
        fenshu1 = fenshu2 + fenshu1;
        label1.text = fenshu1.ToString();
        fenshu2 = 0;
    }
    //combe
    public float combeTimer;
    public bool isCombe;
    int combe = 0;
    public Image CombPic;
    public Animator Combing;
    /// <summary>
    /// Counts consecutive hits. From the second hit on, the combo animation plays and CombPic shows
    /// CombSprite[combe - 2]. When the count reaches 5 it wraps to 0, so the sixth hit counts as 1
    /// and leaves the badge unchanged.
    /// </summary>
    void ListenCombe()
    {
        combe++;
        isCombe = true;
        if (combe >= 2)
        {
            Combing.SetBool("Combe", true);
            CombPic.sprite = CombSprite[combe-2];
            if (combe == 5)
            {
                combe = 0;
            }
        }
    }

    /// <summary>
    /// Click handler with two phases. Until the tutorial is done (isShoot false), each click steps
    /// the tutorial. After that, each click first consumes any pending result flag (FailLock,
    /// SuccessLock, CanChang) and then fires. The MinFire branch uses the normal gun with a bullet
    /// count and muzzle effect, while the other branch shows ChangGun and spends no bullets; both
    /// score every recognised object along one ray.
    /// </summary>
    public void Shexian()
    {
        if (isShoot)
        {

            // FruitChangColor.us must already be set, because it is read on every click once the
            // tutorial is done.
            if (FruitChangColor.us.MinFire)
            {
                if (FailLock)
                {
                    FailLock = false;
                    Invoke("OnceAngin", 2f);
                }
                if (SuccessLock)
                {
                    SuccessLock = false;
                    Invoke("CLoser", 2f);
                }
                if (CanChang)
                {
                    CanChang = false;
                    Invoke("StarGame", 2f);
                }
                if (!IsShoot)
                {
                    _audio.PlayOneShot(impact[2]);
                    return;
                }
                // The click that finds zero bullets only switches to the empty state and fires no
                // shot. IsShoot then stays false, so later clicks only play impact[2].
                if (ButtleNum <= 0)
                {
                    IsShoot = false;
                    BulletDefect.SetActive(true);
                    Bullet.text = 0.ToString();
                    return;
                }
                else
                {
                    BulletDefect.SetActive(false);
                    ButtleNum--;
                    Bullet.text = ButtleNum.ToString();
                }

                // The muzzle effect is parented under fire at its local origin and destroyed after
                // 2 seconds.
                GameObject go = Instantiate(ps);
                go.transform.parent = fire.transform;

                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
                Destroy(go, 2f);
                _audio.PlayOneShot(impact[0]);
                // The ray starts at the main camera's world point under the screen centre, so the
                // aim does not follow the mouse position. A Vector2 converts to depth 0, which for
                // a perspective camera is the camera's own position.
                Vector2 screenCenter = new Vector2(Screen.width / 2, Screen.height / 2);
                Vector3 origin = Camera.main.ScreenToWorldPoint(screenCenter);

                // RaycastAll returns every collider within 1000 units along the ray, in no
                // guaranteed order, so one shot can score several targets.
                hit = Physics.RaycastAll(origin, camPos.forward, 1000f);

                for (int i = 0; i < hit.Length; i++)
                {
                    // Targets are matched by instance name: Instantiate appends "(Clone)", and
                    // each branch lists one name per game variant. Each branch passes an effect
                    // index into ListWZ and the base points, 5 or 3.
                    if (hit[i].collider.gameObject.name == "WaveApple(Clone)"
                        || hit[i].collider.gameObject.name == "Hourse(Clone)"
                        || hit[i].collider.gameObject.name == "Cheyu(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 0, 5);
                    }
                    else if (hit[i].collider.gameObject.name == "WaveLemon(Clone)"
                        || hit[i].collider.gameObject.name == "Rooster(Clone)"
                        || hit[i].collider.gameObject.name == "Jinqiangyu(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 1, 5);
                    }
                    else if (hit[i].collider.gameObject.name == "WaveWatermelon(Clone)"
                        || hit[i].collider.gameObject.name == "Bull(Clone)"
                        || hit[i].collider.gameObject.name == "Xiaohuangyu(Clone)")
                    {
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 2, 3);
                        ListenCombe();
                    }
                    else if (hit[i].collider.gameObject.name == "WaveBanana(Clone)"
                        || hit[i].collider.gameObject.name == "Rabbit(Clone)"
                        || hit[i].collider.gameObject.name == "Dinianyu(Clone)")
                    {
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 3, 3);
                        ListenCombe();
                    }
                    else if (hit[i].collider.gameObject.name == "WaveOrange(Clone)"
                        || hit[i].collider.gameObject.name == "Pig(Clone)"
                        || hit[i].collider.gameObject.name == "Shuzi(Clone)")
                    {
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 4, 5);
                        ListenCombe();
                    }
                    else if (hit[i].collider.gameObject.name == "WaveCoconut(Clone)"
                        || hit[i].collider.gameObject.name == "Sheep(Clone)"
                        || hit[i].collider.gameObject.name == "Fangyu(Clone)")
                    {
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 5, 3);
                        ListenCombe();
                    }
                    else if (hit[i].collider.gameObject.name == "WaveGrape(Clone)"
                        || hit[i].collider.gameObject.name == "Chick(Clone)"
                        || hit[i].collider.gameObject.name == "Haigui(Clone)")
                    {
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 6, 3);
                        ListenCombe();
                    }
                    else if (hit[i].collider.gameObject.name == "WaveHamimelon(Clone)"
                        || hit[i].collider.gameObject.name == "Goat(Clone)"
                        || hit[i].collider.gameObject.name == "Hetun(Clone)")
                    {
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 7, 3);
                        ListenCombe();
                    }
                    else if (hit[i].collider.gameObject.name == "WaveKiwifruit(Clone)"
                        || hit[i].collider.gameObject.name == "Duck(Clone)"
                        || hit[i].collider.gameObject.name == "Xiaolvyu(Clone)")
                    {
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 8, 5);
                        ListenCombe();
                    }
                    else if (hit[i].collider.gameObject.name == "WavePear(Clone)"
                        || hit[i].collider.gameObject.name == "Hen(Clone)"
                        || hit[i].collider.gameObject.name == "Tianshiyu(Clone)")
                    {
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 9, 5);
                        ListenCombe();
                    }
                    else if (hit[i].collider.gameObject.name == "WavePineapple(Clone)"
                         || hit[i].collider.gameObject.name == "Cow(Clone)"
                        || hit[i].collider.gameObject.name == "Xiaochouyu(Clone)")
                    {
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 10, 3);
                        ListenCombe();
                    }
                    else if (hit[i].collider.gameObject.name == "StarYellow(Clone)" || hit[i].collider.gameObject.name == "StarYellow1(Clone)" || hit[i].collider.gameObject.name == "StarYellow(Clone)")
                    {
                        // Stars raise Starnum instead of the score and spawn effect ListWZ[11] at
                        // the star's position.
                        Starnum++;
                        Vector3 fruitPos = hit[i].collider.gameObject.transform.position;
                        Destroy(hit[i].collider.gameObject);
                        _audio.PlayOneShot(impact[6]);
                        GameObject effect = Instantiate(ListWZ[11], fruitPos, Random.rotation);
                        effect.transform.position = new Vector3(fruitPos.x, fruitPos.y, fruitPos.z);
                        StarNum.text = Starnum.ToString();
                    }
                }
                fenshu1 = fenshu2 + fenshu1;
            }
            else if (!FruitChangColor.us.MinFire)
            {
                if (FailLock)
                {
                    FailLock = false;
                    // In this branch a failure restarts at once, while the MinFire branch waits 2
                    // seconds.
                    OnceAngin();
                }
                if (SuccessLock)
                {
                    SuccessLock = false;
                    Invoke("CLoser", 2f);
                }
                if (CanChang)
                {
                    CanChang = false;
                    Invoke("StarGame", 2f);
                }
                if (!IsShoot)
                {
                    _audio.PlayOneShot(impact[2]);
                    return;
                }

                // This branch spends no bullets. ChangGun stays active until HoldUp hides it.
                ChangGun.SetActive(true);
                _audio.PlayOneShot(impact[3]);
                Vector2 screenCenter = new Vector2(Screen.width / 2, Screen.height / 2);
                Vector3 origin = Camera.main.ScreenToWorldPoint(screenCenter);

                hit = Physics.RaycastAll(origin, camPos.forward, 1000f);

                for (int i = 0; i < hit.Length; i++)
                {
                    if (hit[i].collider.gameObject.name == "WaveApple(Clone)"
                        || hit[i].collider.gameObject.name == "Hourse(Clone)"
                        || hit[i].collider.gameObject.name == "Cheyu(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 0, 5);
                    }
                    else
                    if (hit[i].collider.gameObject.name == "WaveLemon(Clone)"
                        || hit[i].collider.gameObject.name == "Rooster(Clone)"
                        || hit[i].collider.gameObject.name == "Jinqiangyu(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 1, 5);
                    }
                    else if (hit[i].collider.gameObject.name == "WaveWatermelon(Clone)"
                        || hit[i].collider.gameObject.name == "Bull(Clone)"
                        || hit[i].collider.gameObject.name == "Xiaohuangyu(Clone)")
                    {
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 2, 3);
                        ListenCombe();
                    }
                    else if (hit[i].collider.gameObject.name == "WaveBanana(Clone)"
                        || hit[i].collider.gameObject.name == "Rabbit(Clone)"
                        || hit[i].collider.gameObject.name == "Dinianyu(Clone)")
                    {
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 3, 3);
                        ListenCombe();
                    }
                    else if (hit[i].collider.gameObject.name == "WaveOrange(Clone)"
                        || hit[i].collider.gameObject.name == "Pig(Clone)"
                        || hit[i].collider.gameObject.name == "Shuzi(Clone)")
                    {
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 4, 5);
                        ListenCombe();
                    }
                    else if (hit[i].collider.gameObject.name == "WaveCoconut(Clone)"
                        || hit[i].collider.gameObject.name == "Sheep(Clone)"
                        || hit[i].collider.gameObject.name == "Fangyu(Clone)")
                    {
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 5, 3);
                        ListenCombe();
                    }
                    else if (hit[i].collider.gameObject.name == "WaveGrape(Clone)"
                        || hit[i].collider.gameObject.name == "Chick(Clone)"
                        || hit[i].collider.gameObject.name == "Haigui(Clone)")
                    {
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 6, 3);
                        ListenCombe();
                    }
                    else if (hit[i].collider.gameObject.name == "WaveHamimelon(Clone)"
                        || hit[i].collider.gameObject.name == "Goat(Clone)"
                        || hit[i].collider.gameObject.name == "Hetun(Clone)")
                    {
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 7, 3);
                        ListenCombe();
                    }
                    else if (hit[i].collider.gameObject.name == "WaveKiwifruit(Clone)"
                        || hit[i].collider.gameObject.name == "Duck(Clone)"
                        || hit[i].collider.gameObject.name == "Xiaolvyu(Clone)")
                    {
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 8, 5);
                        ListenCombe();
                    }
                    else if (hit[i].collider.gameObject.name == "WavePear(Clone)"
                        || hit[i].collider.gameObject.name == "Hen(Clone)"
                        || hit[i].collider.gameObject.name == "Tianshiyu(Clone)")
                    {
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 9, 5);
                        ListenCombe();
                    }
                    else if (hit[i].collider.gameObject.name == "WavePineapple(Clone)"
                        || hit[i].collider.gameObject.name == "Cow(Clone)"
                        || hit[i].collider.gameObject.name == "Xiaochouyu(Clone)")
                    {
                        HitFruit(hit[i].collider.transform.position, hit[i].collider.gameObject, 10, 3);
                        ListenCombe();
                    }
                    else if (hit[i].collider.gameObject.name == "StarYellow(Clone)" || hit[i].collider.gameObject.name == "StarYellow1(Clone)" || hit[i].collider.gameObject.name == "StarYellow(Clone)")
                    {
                        Starnum++;
                        Vector3 fruitPos = hit[i].collider.gameObject.transform.position;
                        Destroy(hit[i].collider.gameObject);
                        _audio.PlayOneShot(impact[6]);
                        GameObject effect = Instantiate(ListWZ[11], fruitPos, Random.rotation);
                        effect.transform.position = new Vector3(fruitPos.x, fruitPos.y, fruitPos.z);
                        StarNum.text = Starnum.ToString();
                    }
                }
                fenshu1 = fenshu2 + fenshu1;
            }
        }
        else
        {
            // Tutorial path: spawning pauses on each click. The first click shows the Guide4
            // screen with the first target One, and the second hides it, enables shooting and
            // resumes spawning.
            PlayFruitSpwan.spwan.isSpwan = false;

            if (btnDown == 0)
            {
                Txt.SetActive(false);
                Guide4.SetBool("Guide4", true);
                MustNum.text = One.ToString();
            }
            else if (btnDown == 1)
            {
                Guide4.SetBool("Guide4", false);
                Bg.SetActive(false);
                isShoot = true;
                PlayFruitSpwan.spwan.isSpwan = true;
            }
            btnDown++;
            print(btnDown);
        }
    }

    /// <summary>
    /// Hides the alternate gun that the non-MinFire shot branch shows.
    /// </summary>
    public void HoldUp()
    {
        ChangGun.SetActive(false);
    }

    /// <summary>
    /// Spawns effect ListWZ[index] at the last position stored in fruit, with a random rotation,
    /// and destroys it after 2 seconds. The index must be within ListWZ.
    /// </summary>
    public void CreatWZ(int index)
    {
        GameObject effect = Instantiate(ListWZ[index], fruit, Random.rotation);
        effect.transform.position = new Vector3(fruit.x, fruit.y, fruit.z);
        Destroy(effect, 2f); 
    }
}
