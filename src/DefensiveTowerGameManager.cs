/*
 * Runs the match as a singleton: Awake publishes the instance as us, and Moveing, Bullet and
 * TowerAttack reach shared state through it. When Shenmegui is raised, Update scales monster stats
 * and repeats JustCreat every 7 seconds. JustCreat spawns one monster per spawn point, and
 * sometimes a boss, until _monsterDegree reaches WaveNum. Moveing raises WaveNum and WaveAdd when
 * the last clone dies, and Update then shows the banner for the next wave. Update also redraws the
 * health bars, fires on Fire1 and, once tower HP is gone or wave 20 is cleared, schedules
 * WhichTrue, which shows the result screen. Each support tower opens for 10 seconds only while its
 * cooling image is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DefensiveTowerGameManager : MonoBehaviour {

	public List<Transform> MonsterCreat;
	public List<GameObject> Monsters;
	public Transform _ExitPos;
	/// <summary>
	/// Assigned in Awake; if several managers exist in a scene, the last one to wake takes this
	/// slot.
	/// </summary>
	public static DefensiveTowerGameManager us ;

	public Image TowerHp;

	public int MonsterDefense;//怪兽防御力
	public float Timer;
	public bool Gamover;
	public bool WavePass;
	public Transform Attacked;
	public GameObject Attacked_Eff;//怪兽受击特效
	public Transform Endpostion;
	/// <summary>
	/// Each of these towers is told to drop a monster from its targets when that monster dies.
	/// </summary>
	public TowerAttack[] taList;
	public int WaveNum;//波数单位
	public bool JustCreatMonster;
	public bool WaveAdd;
	public Animator WaveAnimation;
	public float InterludeDelay;//间隔时间
	public bool Shenmegui;
    /// <summary>
    /// Counts JustCreat batches in the current wave and resets to 0 when it equals WaveNum, so wave
    /// n spawns n batches, for example three batches 7 s apart on wave 3.
    /// </summary>
    int _monsterDegree;//波数
	

    public Text CheckPoint;
    public Transform[] BossPostion;//Boss位置
	public bool IsOver;
	public List<GameObject> BossMonster;//Boss怪物数量
	public GameObject[] MonsterEff;//特效
	public Moveing fs,fs1,ms,ms1;
	public AudioClip[] _audioList;//音效集合
    public AudioSource _audio;//音效控制器
    /// <summary>
    /// The tower's health bar divides this value by 1000, so 1000 is also the value of a full bar.
    /// </summary>
    public float HeadTowerHp = 1000;//总部防御塔血量
    public Image BossHp;
    float Bosshp;
    Moveing boss;
	public Camera _cam;

	public Text CurBulletnum;//当前子弹量
	public Text CurWave;//波数

	public GameObject NoneBullet;

	public Image Success;
	public GameObject BackGound;
	public Animator SuccessAnim;//胜利
	public Animator FailAnim;//失败
	public Text DefNum;//胜利波数
	public Text DefNum1;
	public Text LostHp;//胜利剩余
	public Text LostHp1;
    public float GameMinuteTime;//游戏分钟
    public float GameSimTime;//游戏秒
    public Text UsingTime;//使用时长
    public Text UsingTime1;
	public Animation HeadquartersTower;
    public Canvas allUI;//CavaUI集合
    /// <summary>
    /// TowerAttack reads these flags, and a tower attacks only while its flag is true.
    /// </summary>
    public bool IsElectricOpen;//是否开启电系塔
    public bool IsFireOpen;//是否开启火系塔
    public bool IsBowOpen;//是否开启弓弩塔
    /// <summary>
    /// A fill of 0 means the tower is ready; each Close method sets the fill back to 1.
    /// </summary>
    public Image ElerictCooling;//电系塔俟战时间
    public Image FireCooling;//火系塔俟战时间
    public Image ArrowCooling;//弓弩塔俟战时间
    public GameObject ShowElectricTower;
    public GameObject ShowFireTower;
    public GameObject ShowArrowTower;

    public Image PauseWindow;//暂停界面
    public List<string> MonsterNameList = new List<string>();
    public void SetHp(float _hp)
    {
        HeadTowerHp = _hp;

    }

    /// <summary>
    /// Holds the live monsters spawned by JustCreat; Moveing removes each one on death, and an
    /// empty list advances the wave.
    /// </summary>
    public List<GameObject> MonsterClone = new List<GameObject>();
    public int Bulletnum = 30;
    int Defense_Coefficient=10;
    /// <summary>
    /// Entry i is the banner label for wave i, so the banner covers WaveNum values 1 to 20 and
    /// index 0 is filler.
    /// </summary>
    public string[] Number = new string[]{"凑数","一","二","三","四","五","六","七","八","九","十","十一","十二","十三","十四","十五","十六","十七","十八","十九","二十"};

    /// <summary>
    /// Stats given to each new spawn; Start resets them and the Shenmegui branch in Update raises
    /// them.
    /// </summary>
    public float _MonsterAttack = 10;
    public float _MonsterHp = 30;
    public float _BossAttack = 10;
    public float _BossHp = 500;
   


    void Awake()
	{
		// Assigned in Awake rather than Start, so spawned monsters can already use us in their own
		// Start.
		us = this;
	}


	void Start () 
	{
        _audio = GetComponent<AudioSource>();
		JustCreatMonster=false;
		WaveNum=1;
		WaveAdd=false;
		// Delay stays true until Update handles the first Shenmegui.
		WaveAnimation.SetBool("Delay",true);
		Shenmegui=false;
        IsOver = false;
        _MonsterAttack= 10;
        _MonsterHp = 30;
        _BossAttack = 10;
        _BossHp = 500;
        // Both prefab lists start empty here; JustCreat picks from them by Random.Range over their
        // counts, so they must hold entries before the first spawn.
        Monsters.Clear();
        BossMonster.Clear();
        DownloadAssetBundle.da.StartLoad();
    }
	/// <summary>
	/// Called by Moveing when a monster dies, so no tower keeps aiming at it.
	/// </summary>
	public void RemoveTargetFormTaList(GameObject obj)
	{
		for (int i = 0; i < taList.Length; i++) 
		{
			taList [i].RemoveTarget (obj);
		}
	}
    /// <summary>
    /// Runs repeatedly through InvokeRepeating and does nothing once IsOver is set.
    /// </summary>
    public void JustCreat()
    {
        if (!IsOver)
        {
            _monsterDegree++;
            for (int i = 0; i < MonsterCreat.Count; i++) //怪兽是生成数量等于发生点数量，该设计是通过怪兽移动发生碰撞阻碍，达到怪兽堆叠减少的目的。
            {
                // Random.Range with int bounds excludes the upper bound, so s is always a valid
                // index when Monsters is not empty.
                int s = UnityEngine.Random.Range(0, Monsters.Count);//第一发生点选择怪兽的种类Random
                GameObject go = Instantiate(Monsters[s], MonsterCreat[i].position, Quaternion.identity);
                int m = go.GetComponent<Moveing>().id;
                MonsterClone.Add(go);
                // Parenting each monster to its spawn point means that moving a spawn point also
                // moves its monsters.
                go.transform.SetParent(MonsterCreat[i]);
                GameObject go1 = Instantiate(MonsterEff[0], MonsterCreat[i].position, Quaternion.identity);
                go.GetComponent<Moveing>().SetmonsterAttack(_MonsterAttack);
                go.GetComponent<Moveing>().SetMonsterHP(_MonsterHp);
                
                Destroy(go1, 2);

            }
            // && binds tighter than ||, so on wave 5 a boss comes only with the fourth batch,
            // while on waves 10, 15 and 20 a boss comes with every batch.
            if (_monsterDegree == WaveNum-1&&WaveNum == 5 || WaveNum == 10 || WaveNum == 15 || WaveNum == 20)
            {
                // t picks the boss position, and the spawn effect shows there with the boss.
                int t = UnityEngine.Random.Range(0, BossPostion.Length);
                GameObject bo = Instantiate(BossMonster[UnityEngine.Random.Range(0, BossMonster.Count)], BossPostion[t].position, Quaternion.identity);
                GameObject bo1 = Instantiate(MonsterEff[1], BossPostion[t].position, Quaternion.identity);
                BossHp.fillAmount = bo.GetComponent<Moveing>().MonsterHP;
                bo.GetComponent<Moveing>().SetmonsterAttack(_BossAttack);
                bo.GetComponent<Moveing>().SetMonsterHP(_BossHp);
                boss = bo.GetComponent<Moveing>();
                Destroy(bo1, 2);
            }
            // After the WaveNum-th batch the repeating call stops and the counter resets, which
            // ends the wave's spawning.
            if (_monsterDegree == WaveNum)
            {
                CancelInvoke("JustCreat");
                _monsterDegree = 0;
            }
            if (_monsterDegree == 20 && MonsterClone.Count <= 0)
            {
                IsOver = true;
            }
        }
    }
  
    /// <summary>
    /// Invoked 3 s after Update detects the tower's death or the clearing of wave 20. HP at or
    /// below 0 shows the failure panel and any other value shows the success panel, each filled
    /// with the wave count, remaining health and play time.
    /// </summary>
    void WhichTrue()
    {
        if (HeadTowerHp <= 0)
        {
            // Clamped so the panel never shows negative health.
            HeadTowerHp = 0;
            for (int i= 0; i < MonsterClone.Count; i++)
            {
                // Clearing Idle switches each remaining monster's animator out of the state it
                // entered on reaching the tower.
                MonsterClone[i].GetComponent<Moveing>().ShortMonster.SetBool("Idle",false);
            }


            _audio.PlayOneShot(_audioList[7]);
            BackGound.SetActive(true);
            DefNum1.text = "防 御 波 数：" + WaveNum.ToString();
            LostHp1.text = "剩 余 生 命：" + HeadTowerHp.ToString();
            // Shows minutes and then whole seconds; for example 2 and 37.8 display as 2 ： 37.
            UsingTime1.text = "游 戏 用 时：" + GameMinuteTime.ToString() +" ： "+ (int)GameSimTime;
            FailAnim.SetTrigger("Fail");//放动画
        }
        else
        {
            for (int i = 0; i < MonsterClone.Count; i++)
            {
                MonsterClone[i].GetComponent<Moveing>().ShortMonster.SetBool("Idle", false);
            }

            _audio.PlayOneShot(_audioList[11]);
            BackGound.SetActive(true);
            DefNum.text = "防 御 波 数：" + WaveNum.ToString();
            LostHp.text = "剩 余 生 命：" + HeadTowerHp.ToString();
            UsingTime.text = "游 戏 用 时：" + GameMinuteTime.ToString() + " ： " + (int)GameSimTime;
            SuccessAnim.SetTrigger("Success");//放动画
        }
    }

    /// <summary>
    /// Re-enables the UI and clears IsOver so that Update runs its game logic again.
    /// </summary>
    public void StartRunGame()
    {
        allUI.enabled = true;
        IsOver = false;
    }

    //射击
    public void  Shoot()
    {
        // The shot sound plays even when the magazine is empty, followed by the empty-magazine
        // sound.
        _audio.PlayOneShot(_audioList[0]);
        if(Bulletnum>0)
        {
            Bulletnum--;
            CurBulletnum.text = Bulletnum.ToString();
            Vector2 pos = new Vector2(Screen.width / 2, Screen.height / 2);
            Vector3 p = _cam.ScreenToWorldPoint(pos);
            // The ray starts from the screen centre and follows the camera's forward direction.
            // RaycastAll returns every collider within 100000 units, so one shot costs 50 HP to
            // every monster in line; two stacked 30 HP monsters both fall to -20.
            RaycastHit[] hitinfo = Physics.RaycastAll(p, _cam.transform.forward, 100000);
            print("***************************");
            for (int i = 0; i < hitinfo.Length; i++)
            {
                if (hitinfo[i].collider.gameObject.tag == "Monster")
                {
                    print(hitinfo[i].collider.gameObject.name);
                    float Hp = hitinfo[i].collider.gameObject.GetComponent<Moveing>().MonsterHP - 50;
                    hitinfo[i].collider.gameObject.GetComponent<Moveing>().SetMonsterHP(Hp);
                    // The hit effect is placed at the monster's own Attacked point, not at the
                    // ray's hit point.
                    Attacked = hitinfo[i].collider.gameObject.GetComponent<Moveing>().Attacked;
                    GameObject att = Instantiate(Attacked_Eff);
                    att.transform.position = Attacked.position;
                    Destroy(att, 1f);

                }
            }
        }
        else
        {
            _audio.PlayOneShot(_audioList[10]);
            NoneBullet.SetActive(true);
        }
      
    }

    void Update()
    {
        // Once the game is over, nothing below runs, firing included.
        if (IsOver)
        {
            return;
        }
        // The boss bar follows the latest boss, and keeps its last value once that boss is gone.
        if (boss != null)
        {
            Bosshp = boss.MonsterHP;
        }
        BossHp.fillAmount = Bosshp / 1000;
        // Example: HeadTowerHp 650 gives a fill of 0.65.
        TowerHp.fillAmount = HeadTowerHp / 1000;
        if (Input.GetButtonDown("Fire1"))
        {
            Shoot();
        }
        // Setting IsOver in the same frame stops this check from running again, so WhichTrue is
        // scheduled only once.
        if (TowerHp.fillAmount==0||HeadTowerHp<=0)
        {
            HeadquartersTower.Play("death");
            Invoke("WhichTrue",3);
            IsOver = true;

        }
        // Moveing raises WaveNum past 20 when wave 20's last monster dies: the game is won, and the
        // success panel shows the 20 waves defended.
        else if (WaveNum > 20)
        {
            WaveNum = 20;
            Invoke("WhichTrue",3);
            IsOver = true;
        }
        if (!IsOver)
        {


            // Runs once per raise of the flag. It adds 1 to monster attack and 10 to monster HP,
            // and on waves 10, 15 and 20 it also adds 10 to boss attack and 200 to boss HP.
            // Spawning then starts 0.2 s later and repeats every 7 s. On the first wave, monsters
            // therefore get 11 attack and 40 HP.
            if (Shenmegui)
            {
                WaveAnimation.SetBool("Delay", false);
                _MonsterAttack ++;
                _MonsterHp += 10;
                if (WaveNum == 10 || WaveNum == 15 || WaveNum == 20)
                {
                    _BossAttack += 10;
                    _BossHp += 200;
                }
                CurWave.text = WaveNum.ToString();
                InvokeRepeating("JustCreat", 0.2f, 7);
                Shenmegui = false;
                WaveAdd = false;
            }

            // WaveAdd is raised by Moveing when the last clone dies. While it stays true, Delay is
            // set again every time the timer passes 3 s.
            if (WaveAdd)
            {
                CheckPoint.text = "第  " + Number[WaveNum] + "  波";
                InterludeDelay = InterludeDelay + Time.deltaTime;
                if (InterludeDelay > 3)
                {
                    WaveAnimation.SetBool("Delay", true);
                    InterludeDelay = 0;
                }
            }
        }
        else
        {
            return;
        }
    }

    //开启电系塔
    public void ElectricTower()
    {
        // The tower opens only when its cooling fill is exactly 0, then closes after 10 s by name
        // through Invoke, which leaves the fill at 1.
        if(ElerictCooling.fillAmount==0)
        {
            GameObject go = Instantiate(MonsterEff[2], ShowElectricTower.transform.position, Quaternion.identity);
            IsElectricOpen = true;
            ShowElectricTower.SetActive(true);
            Destroy(go, 2);
            Invoke("CloseElectricTower", 10);
        }
        
    }
    //关闭电系塔
    public void CloseElectricTower()
    {
        ElerictCooling.fillAmount = 1;
        IsElectricOpen = false;
        ShowElectricTower.SetActive(false);
    }
    //开启 火系塔
    public void FireTower()
    {
        if (FireCooling.fillAmount == 0)
        {
            GameObject go = Instantiate(MonsterEff[3], ShowFireTower.transform.position, Quaternion.identity);
            IsFireOpen = true;
            ShowFireTower.SetActive(true);
            Destroy(go, 2);
            Invoke("CloseFireTower", 10);
        }
        
    }
    //关闭火系塔
    public void CloseFireTower()
    {
        FireCooling.fillAmount = 1;
        IsFireOpen = false;
        ShowFireTower.SetActive(false);
    }
    //开启弓弩塔
    public void BowTower()
    {
        if (ArrowCooling.fillAmount == 0)
        {
           GameObject go = Instantiate(MonsterEff[3], ShowArrowTower.transform.position, Quaternion.identity);
            IsBowOpen = true;
            ShowArrowTower.SetActive(true);
            Destroy(go, 2);
            Invoke("CloseArrowTower", 10);
        }
        
    }
    //关闭弓弩塔
    public void CloseArrowTower()
    {
        ArrowCooling.fillAmount = 1;
        IsBowOpen = false;
        ShowArrowTower.SetActive(false);
    }
    //换子弹
    public void ChangBullet()
    {
        // Refills to 30 no matter how many rounds remain, and hides the empty-magazine prompt that
        // Shoot showed.
        Bulletnum = 30;
        CurBulletnum.text = Bulletnum.ToString();
        NoneBullet.SetActive(false);
    }
}
