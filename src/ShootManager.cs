/*
 * Runs one level of a shooter scene as a MonoBehaviour whose instance Start stores in the static
 * sManager. It plays a story intro, loads per-level wave tables, spawns NPC waves from shuffled
 * spawn points, and handles firing, reloading, gun switching, healing, the shield and damage to
 * the player. Start reads the saved gun settings and begins the asset load. StartRunGame plays the
 * intro, then either opens the tutorial or spawns wave 1 and starts the clock. Update runs the
 * cooldowns, the clock and input, and input stays off until the intro clears isStory.
 * CheckGameOver advances waves once allMonster is empty, and ScoreOut or ScoreOut1 close the
 * round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Vuforia;

public class ShootManager : MonoBehaviour {

	/// <summary>
	/// 需要进行射线检测的层
	/// </summary>
	public LayerMask maskList;
	/// <summary>
	/// Spawn points used while posID is 0. CreatNPC replaces this list with a shuffled copy each
	/// wave and needs at least as many points as the wave has NPCs.
	/// </summary>
	public List<Transform> allBirthPosList = new List<Transform>();
	/// <summary>
	/// Spawn points used once posID becomes 1, which happens after wave 3 outside black-hole mode.
	/// </summary>
	public List<Transform> allBirthPosList1 = new List<Transform>();
	public Animator doorAnim;
	//所有NPC的预制体
	public List<test11112> monsterList_pref = new List<test11112>();
	/// <summary>
	/// 所有在场景中的NPC
	/// </summary>
	public List<test11112> allMonster = new List<test11112>();

	//存储所有NPC的地址
	public List<string> monsterList_string = new List<string>();
	/// <summary>
	/// 管理者对象
	/// </summary>
	public static ShootManager sManager;

	/// <summary>
	/// 场景弹孔
	/// </summary>
	public ParticleSystem[] eff;
	[SerializeField]
	private int ammo = 40;

	[SerializeField]
	private int hp = 100;
	[SerializeField]
	private int ac = 100;

	[SerializeField]
	private UILabel ammoText;
	[SerializeField]
	private UILabel ammoText1;
	[SerializeField]
	private UILabel hpText;
	[SerializeField]
	private UISprite hpSilce;
	[SerializeField]
	private UILabel acText;
	[SerializeField]
	private UISprite acSilce;

	//怪物地图转换
	[SerializeField]
	private Transform myBody;
	/// <summary>
	/// World square, with x and z each from -21.3 to 21.3, that Start maps onto the minimap
	/// rectangle below.
	/// </summary>
	private float x_min_world = -21.3f;
	private float x_max_world = 21.3f;
	private float z_min_world = -21.3f;
	private float z_max_world = 21.3f;

	/// <summary>
	/// Minimap rectangle in UI units, 223.8 wide and 223.2 high.
	/// </summary>
	private float x_min_ui = -609f;
	private float x_max_ui = -385.2f;
	private float y_min_ui = 109f;
	private float y_max_ui = 332.2f;

	private float tempValue_ui_x;
	private float tempValue_ui_y;
	private float tempValue_world_x;
	private float tempValue_world_y;

	public GameObject myIconPref;
	private GameObject myIcon;

	//相机
	public Transform viewObj;

	//被动画隐藏的npc放在这个对象下
	public Transform npcSRoot;
	public GameObject lockObj;
	public GameObject[] ammoList;
	int ammoListNum = 10;
	int ammoIndex;

	/// <summary>
	/// Spare magazines for the current gun, shown as "n/10". RecordAmmo spends one per reload, and
	/// ChangeGun loads this value from gun1_ammoList or gun2_ammoList.
	/// </summary>
	public int ammoMax = 10;

	public int maxWave = 5;
	public int curWave = 1;
	public int score;


	[SerializeField]
	private UILabel scoreText;

	/// <summary>
	/// NPC count per wave, indexed by curWave-1. When the matching levelNPCDataList entry has
	/// commas, it needs at least this many parts, because CreatNPC takes part i for NPC i.
	/// </summary>
	public int[] maxWaveNpcNum;
	public UILabel waveText_cur;
	public UILabel waveText_max;
	public int maxDef = 3000;
	public int curDef = 3000;
	public int maxHP = 100;
	public int curHP = 100;

	public UIPanel allUI;

	/// <summary>
	/// While true, input walks studyIndex through the tutorial. A shot at 0 closes the intro
	/// picture and spawns wave 1. CreatNPC at 1 shows picture 1 and moves to 2, and the next shot
	/// at 2 closes it. OpenDef closes step 4.
	/// </summary>
	public bool isStudy = true;
	public Texture2D[] studyPicList;

	public UITexture studyObj;
	public UITexture studyObj_mask;
	public int studyIndex;
	public string[] levelNPCDataList;

	/// <summary>
	/// Wave after which CheckGameOver advances through the delayed TurnMap coroutine instead of
	/// advancing at once.
	/// </summary>
	int turnMapID = 2;
	/// <summary>
	/// Reload tutorial step: 0 until the first empty-magazine shot shows picture 2, then 1 until
	/// RecordAmmo closes that picture, then 2.
	/// </summary>
	int isTurnAmmoID;
	public UITexture def_eff;

	public int levelID = 1;
	/// <summary>
	/// Where mapList[0] moves after wave 3 outside black-hole mode. ResetGame puts it back at (0,
	/// 59.6, 0).
	/// </summary>
	public Vector3 forwardPos = new Vector3(-2.12f,60.17f,25.86f);

	/// <summary>
	/// When true, Hitby takes damage from curDef instead of curHP.
	/// </summary>
	bool isDef;
	public UITexture hp_ut;
	public UITexture mp_ut;
	public UITexture def_ut;


	//枪
	public GameObject firstGun;
	public GameObject SecondGun;

	public GameObject[] firstGunList;

	/// <summary>
	/// 0 means single shots with one raycast per click. 1 means bursts plus hold-to-fire. Firing,
	/// reloading, healing and the big skill all branch on this value.
	/// </summary>
	public int curGunID;

	//地图转换
	public GameObject[] mapList;
	public BoxCollider[] allCollier;
	public int posID;

	//开场镜头
	public GameObject[] maskButtonList;

	/// <summary>
	/// Blocks all input handling in Update until StartRunGame finishes the intro.
	/// </summary>
	private bool isStory = true;
	private float starTimer = 60f;
	public UILabel starTimeText;
	private bool isStarTime;
	int maxTime = 1;
	/// <summary>
	/// Counts down from 180 alongside the clock. ScoreOut turns the time left into a star rating.
	/// </summary>
	private float starCountTimer = 180f;
	public UITexture winStar;

	/// <summary>
	/// A value of 1 selects the "zlevel" save-key prefix in ScoreOut, and any other value selects
	/// "mlevel".
	/// </summary>
	public int gameTypeID;
	public bool isBlackHole;

	AudioSource _audio;
	public AudioClip[] allAudio;
	public UITexture[] storyTexture;
	public Texture2D[] _storyTexture;
	public UIPanel unlockUP;
	/// <summary>
	/// Two UITextures take turns so that one slide shows while the other is hidden. After a 1 s
	/// delay, level 1 shows three slides 3 s apart and other levels show two. Black-hole mode skips
	/// the slides. The coroutine then loads the wave tables and either opens the first tutorial
	/// picture with the HUD hidden or spawns wave 1 and starts the clock.
	/// </summary>
	public IEnumerator StartRunGame()
	{
		if(!isBlackHole)
		{
			if(levelID == 1)
			{
				yield return new WaitForSeconds(1f);
				storyTexture[0].alpha = 1;
				storyTexture[1].alpha = 0;
				storyTexture[0].mainTexture = _storyTexture[0];
				
				yield return new WaitForSeconds(3f);
				storyTexture[0].alpha = 0;
				storyTexture[1].alpha = 1;
				storyTexture[1].mainTexture = _storyTexture[1];

				yield return new WaitForSeconds(3f);
				storyTexture[0].alpha = 1;
				storyTexture[1].alpha = 0;
				storyTexture[0].mainTexture =  _storyTexture[2];

				yield return new WaitForSeconds(3f);
				storyTexture[0].alpha = 0;
				storyTexture[1].alpha = 0;
			}
			else if(levelID == 2)
			{
				yield return new WaitForSeconds(1f);
				storyTexture[1].alpha = 1;
				storyTexture[0].alpha = 0;
				storyTexture[1].mainTexture = _storyTexture[0];
				
				yield return new WaitForSeconds(3f);
				storyTexture[1].alpha = 0;
				storyTexture[0].alpha = 1;
				storyTexture[0].mainTexture =_storyTexture[1];

				yield return new WaitForSeconds(3f);
				storyTexture[0].alpha = 0;
				storyTexture[1].alpha = 0;
			}
			else
			{
				yield return new WaitForSeconds(1f);
				storyTexture[1].alpha = 1;
				storyTexture[0].alpha = 0;
				storyTexture[1].mainTexture = _storyTexture[0];
				
				yield return new WaitForSeconds(3f);
				storyTexture[1].alpha = 0;
				storyTexture[0].alpha = 1;
				storyTexture[0].mainTexture =_storyTexture[1];
				
				yield return new WaitForSeconds(3f);
				storyTexture[0].alpha = 0;
				storyTexture[1].alpha = 0;
			}
		}
		
		// Clearing isStory is what turns on input handling in Update.
		isStory = false;
		yield return null;
		// Must run before CreatNPC, which reads the wave tables this call fills.
		SetLevelID(levelID);
		RefrushWave();
		
		//开启学习界面
		if(isStudy)
		{
			allUI.alpha = 0f;
			yield return new WaitForSeconds(1f);
			studyObj.GetComponent<TweenPosition>().enabled = true;
			studyObj.GetComponent<TweenPosition>().ResetToBeginning();
			studyObj_mask.alpha = 0.6f;
			studyObj.alpha = 1;
			studyObj.mainTexture = studyPicList[studyIndex];
		}
		else
		{
			// Without the tutorial, wave 1 spawns now. In the tutorial, Shoot spawns it when the
			// first picture is dismissed.
			allUI.alpha = 1f;
			CreatNPC();
			isStarTime = true;
		}
		
		if(allCollier.Length > 0)
		{
			for(int i=0; i<allCollier.Length;i++)
			{
				allCollier[i].gameObject.SetActive(true);
			}
		}
		
		// Levels 2 and up start by switching guns, which only takes effect once the "gun1" key is
		// saved.
		if(levelID >= 2)
		{
			ChangeGun();
		}

		yield return null;
	}

	/// <summary>
	/// Shows firstGun for id 0 and hides it for any other id.
	/// </summary>
	public void TurnGun(int _id)
	{
		if(_id == 0)
		{
			firstGun.SetActive(true);
		}
		else
		{
			firstGun.SetActive(false);
		}
	}
	private void SetLevelData(int _maxWave,int[] _waveNum,string[] _waveNPC)
	{
		maxWave = _maxWave;
		maxWaveNpcNum = _waveNum;
		levelNPCDataList = _waveNPC;
	}
	/// <summary>
	/// Fills the wave tables for levels 1 to 10, and any other id keeps the inspector values. For
	/// example, level 1 wave 2 spawns 5 NPCs from "0,2,0,2,0", alternating prefabs 0 and 2.
	/// </summary>
	private void SetLevelID(int _levelID)
	{
		levelID = _levelID;
		switch (levelID)
		{
		case 1:
			SetLevelData(5,new int[]{4,5,8,8,1},new string[]{"2,2,2,2","0,2,0,2,0","0,0,2,0,2,0,2,0","0,0,2,0,0,2,0,0","3"});
			break;
		case 2:
			SetLevelData(5,new int[]{4,5,8,8,1},new string[]{"2,2,2,2","0,2,0,2,0","0,0,2,0,2,0,2,0","0,0,2,0,0,2,0,0","1"});
			break;
		case 3:
			SetLevelData(5,new int[]{4,5,2,10,2},new string[]{"2,2,2,2","0,2,0,2,0","0,0","0,0,2,0,0,2,0,0,0,2","1,1"});
			break;
		case 4:
			SetLevelData(5,new int[]{1,1,1,1,1},new string[]{"0","0","0","0","1"});
			break;
		case 5:
			SetLevelData(5,new int[]{1,1,1,1,1},new string[]{"0","0","0","0","1"});
			break;
		case 6:
			SetLevelData(5,new int[]{1,1,1,1,1},new string[]{"0","0","0","0","1"});
			break;
		case 7:
			SetLevelData(5,new int[]{1,1,1,1,1},new string[]{"0","0","0","0","1"});
			break;
		case 8:
			SetLevelData(5,new int[]{1,1,1,1,1},new string[]{"0","0","0","0","1"});
			break;
		case 9:
			SetLevelData(5,new int[]{1,1,1,1,1},new string[]{"0","0","0","0","1"});
			break;
		case 10:
			SetLevelData(5,new int[]{1,1,1,1,1},new string[]{"0","0","0","0","1"});
			break;
		}
	}
	/// <summary>
	/// allAudio indexes used in this class: 0 for a gun-0 shot or the big skill, 1 for an empty
	/// magazine, 2 for a reload, 3 for a hit or a win, 4 for a loss, 8 for a gun-1 shot.
	/// </summary>
	public void PlayAudio(int _index)
	{
		_audio.PlayOneShot(allAudio[_index]);
	}
	public string GunTypeID;
	public UITexture gunUITexture;
	public Texture2D[] gunUITextureList;
	/// <summary>
	/// On a first visit to level 2, saves "gun1", shows the unlock panel for 3 s and equips gun 1
	/// with damage 30. Only after that wait are _audio and sManager set, so both stay unset during
	/// it.
	/// </summary>
	IEnumerator Start()
	{
		if( PlayerPrefs.HasKey("gunType"))
		{
			GunTypeID = PlayerPrefs.GetString("gunType");
		}
		// A missing key or a saved "0" counts as the default gun type, which shows the "g" child
		// on each mask button and otherwise hides it.
		if(GunTypeID == string.Empty || GunTypeID == "0")
		{
			for(int i=0;i < maskButtonList.Length;i++)
			{
				maskButtonList[i].transform.FindChild("g").gameObject.SetActive(true);
			}
		}
		else
		{
			for(int i=0;i < maskButtonList.Length;i++)
			{
				maskButtonList[i].transform.FindChild("g").gameObject.SetActive(false);
			}
		}
		//首次打开，显示机关枪
		if(levelID == 2)
		{
			if(!PlayerPrefs.HasKey("gun1"))
			{
				PlayerPrefs.SetInt("gun1", 1);
				gunUITexture.alpha = 1;
				gunUITexture.mainTexture = gunUITextureList[1];

				unlockUP.alpha = 1;
				yield return new WaitForSeconds(3);
				unlockUP.alpha = 0;
				yield return new WaitForSeconds(1);
				// Equips gun 1 directly rather than through ChangeGun, so ammo, cur_Ammo and the
				// ammo labels keep their gun-0 values.
				curGunID = 1;
				firstGun.SetActive(false);
				firstGun = firstGunList[0];
				TurnGun(0);
				demage = 30;
			}
		}
		if(PlayerPrefs.HasKey("gun1"))
		{
			gunUITexture.alpha = 1;
		}
		_audio = GetComponent<AudioSource>();
		sManager = this;
		tempValue_ui_x = x_max_ui - x_min_ui;
		tempValue_ui_y = y_max_ui - y_min_ui;
		tempValue_world_x = x_max_world - x_min_world;
		tempValue_world_y = z_max_world - z_min_world;

		// Linear map measured from the max edges. For example, myBody at x = 0 gives 21.3 / 42.6 =
		// 0.5, so UI x = -385.2 - 223.8 * 0.5 = -497.1. Likewise z = 0 gives UI y = 332.2 - 223.2
		// * 0.5 = 220.6.
		float targetVector_X = (x_max_world - myBody.position.x) / tempValue_world_x;
		float targetVector_Y = (z_max_world - myBody.position.z) / tempValue_world_y;
		Vector3 pos1 = new Vector3(x_max_ui - tempValue_ui_x * targetVector_X,
		                           y_max_ui - tempValue_ui_y * targetVector_Y, 0);

		// Emptied here, so the list must be refilled before CreatNPC indexes it.
		monsterList_pref.Clear();
		
		DownloadAssetBundle.da.StartLoad();
	}
	/// <summary>
	/// Forces a garbage collection, then unloads assets that are no longer referenced.
	/// </summary>
	void Conllet()
	{
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}
	private void BirthNPC_start()
	{
		BirthNPC(0);
	}
	
	/// <summary>
	/// Spawns prefab _index at a random point from allBirthPosList with unit scale, and adds it to
	/// allMonster so that CheckGameOver counts it.
	/// </summary>
	private void BirthNPC(int _index)
	{
		int random = Random.Range(0,allBirthPosList.Count);
		test11112 tempObj = Instantiate(monsterList_pref[_index],allBirthPosList[random].position,Quaternion.identity) as test11112;
		tempObj.transform.parent = npcSRoot;
		tempObj.transform.localScale = new Vector3(1,1,1);
		tempObj.isMove1 = true;
		allMonster.Add(tempObj);
	}
	
	public void StartGame()
	{
		for(int i=0;i<allMonster.Count;i++)
		{
			
		}
	}
	
	/// <summary>
	/// Damage given to the big-skill bullet. Start raises it to 30 when gun 1 is first unlocked.
	/// </summary>
	int demage = 10;
	/// <summary>
	/// Magazine capacity of the current gun, 40 or 60. It is shown after the slash and is the
	/// amount RecordAmmo refills to.
	/// </summary>
	public int cur_Ammo = 100;
	/// <summary>
	/// Rounds saved for each gun so that ChangeGun can restore a magazine. Firing decrements the
	/// count for curGunID.
	/// </summary>
	public int gun1_ammo = 40;
	public int gun2_ammo = 60;
	public int gun1_ammoList = 10;
	public int gun2_ammoList = 10;
	
	/// <summary>
	/// 大招冷却
	/// </summary>
	void Update()
	{
		// Cooldown icons drain from full to empty. The big skill re-arms after 30 s and healing
		// after 40 s. For example, 12 s into the big-skill cooldown the icon shows 1 - 12/30 =
		// 0.6.
		if(!isBigSkill)
		{
			bigSkillTimer += Time.deltaTime;
			skillList[0].fillAmount = 1 - bigSkillTimer/30f;
			if(bigSkillTimer > 30f)
			{
				isBigSkill = true;
				bigSkillTimer = 0;
			}
		}
		if(!isReHP)
		{
			ReHPTimer += Time.deltaTime;
			skillList[1].fillAmount = 1 - ReHPTimer/40f;
			if(ReHPTimer > 40f)
			{
				isReHP = true;
				ReHPTimer = 0;
			}
		}

		// Two-minute clock. It starts at 60 with maxTime 1, so the label reads "1:60" down to
		// "1:00". At zero it restarts at 59 with maxTime 0 and red text, and reaching zero a
		// second time loses the round.
		if(isStarTime && !isWin && !isBlackHole)
		{
			
			starTimer -= Time.deltaTime;
			starCountTimer -= Time.deltaTime;
			if(starTimer <=0)
			{
				if(maxTime > 0)
				{
					starTimer = 59;
					maxTime = 0;
					starTimeText.color = Color.red;
				}
			}
			if(maxTime <= 0 && starTimer <= 0)
			{
				isStarTime = false;
				
				StartCoroutine(ScoreOut1());
				isGameOver = true;
				allUI.alpha = 0f;
				losePauel.alpha = 1f;
			}

			// Single-digit seconds get a leading zero, so 5.7 s with maxTime 0 shows "0:05".
			if(((int)starTimer).ToString().Length == 1)
			{
				starTimeText.text = maxTime.ToString() + ":0" + ((int)starTimer).ToString();
			}
			else
			{
				starTimeText.text = maxTime.ToString() + ":" + ((int)starTimer).ToString();
			}
		}

		// Counter-rotates lockObj on z by this object's yaw, so a yaw of 90 gives z = -90.
		lockObj.transform.rotation = Quaternion.Euler(0,0,-this.transform.eulerAngles.y);
		if(!isStory)
		{
			if(Input.GetKeyDown(KeyCode.L))
			{
				Shoot();
			}
			
			if(Input.GetKeyDown(KeyCode.P))
			{
				RecordAmmo();
			}
			if(Input.GetKeyDown(KeyCode.O))
			{
				BigSkill();
			}
			if(Input.GetKeyDown(KeyCode.G))
			{
				ChangeGun();
			}

			// Gun 0 fires once per click. Gun 1 fires on press and then once more each second the
			// button is held, and releasing the button hides fireTX.
			if( curGunID == 0 || isSkill)
			{
				if(Input.GetMouseButtonDown(0))
				{
					Shoot();
				}
			}
			else
			{
				if(curGunID == 1)
				{
					if(Input.GetMouseButtonDown(0))
					{
						Shoot();
					}
					if(Input.GetMouseButton(0))
					{
						shootTimer += Time.deltaTime;
						if(shootTimer > 1f)
						{
							Shoot();
							shootTimer = 0f;
						}
					}
					
					if(Input.GetMouseButtonUp(0))
					{
						fireTX.SetActive(false);
						shootTimer = 0f;
					}
				}
			}

		}
		
	}

	public void StartDoor()
	{
		__doorAnim.SetBool("isOpen", true);
	}

	/// <summary>
	/// 恢复生命值
	/// </summary>
	public void ReHP()
	{
		// A GunTypeID of "0" only shows the tip and blocks healing. Otherwise, once the cooldown
		// allows, gun 0 heals 100 and gun 1 heals 200, both capped at maxHP.
		if(GunTypeID == "0")
		{
			HPTips();
		}

		if(!isReHP || GunTypeID == "0")
		{
			return;
		}

		
		if(curGunID == 0)
		{
			curHP = Mathf.Min(curHP + 100, maxHP);
			hp_ut.fillAmount = (float)curHP /(float)maxHP;
		}
		else
		{
			curHP = Mathf.Min(curHP + 200, maxHP);
			hp_ut.fillAmount = (float)curHP /(float)maxHP;
		}
		isReHP = false;
	}

	/// <summary>
	/// 放大招
	/// </summary>
	public void BigSkill()
	{
		// Needs the cooldown to be ready, the static DefaultTrackableEventHandler.isFoundTarget to
		// be true and GunTypeID not to be "0". Only gun 0 spawns a bullet at shootPos with demage.
		// With gun 1 the call does nothing and the skill stays ready.
		if(GunTypeID == "0")
		{
			SkillTips();
		}
		
		if(!isBigSkill || !DefaultTrackableEventHandler.isFoundTarget || GunTypeID == "0")
		{
			return;
		}
		
		if(curGunID == 0)
		{
			_audio.PlayOneShot(allAudio[0]);
			bulletPlayerMS tempObj = Instantiate(bullet,shootPos.position,shootPos.transform.rotation) as bulletPlayerMS;
			tempObj.Init(null,demage);
			isBigSkill = false;
		}
		else
		{
		}
	}
	
	/// <summary>
	/// Restarts the TweenAlpha from its beginning, so repeated calls replay the fade.
	/// </summary>
	public void BreakView()
	{
		hitbyBreak.SetActive(true);
		hitbyBreak.GetComponent<TweenAlpha>().enabled = true;
		hitbyBreak.GetComponent<TweenAlpha>().ResetToBeginning();
	}
	public float bigSkillTimer;
	public bool isBigSkill;
	public bulletPlayerMS bullet;
	public Transform shootPos;

	public float ReHPTimer;
	public bool isReHP;
	public UITexture[] skillList;
	public UILabel tips_text;

	public GameObject warnPauel;
	public Transform[] moveDir;
	//计算枪口和地标方向射线
	public void Shoot()
	{
		// Order matters. Tutorial clicks are swallowed before any ammo is spent. An empty magazine
		// then plays a sound and shows a tip, plus the reload picture once in the tutorial. Only
		// after that is a round consumed.
		if(!isShoot)
		{
			return;
		}
		
		if(isStudy)
		{
			if(studyIndex == 0)
			{
				studyObj_mask.alpha = 0f;
				studyObj.alpha = 0;
				studyIndex++;
				allUI.alpha = 1f;
				CreatNPC();
				return;
			}
			else if(studyIndex == 2)
			{
				studyObj_mask.alpha = 0f;
				studyObj.alpha = 0;
				studyIndex++;
				return;
			}
		}
		
		if(ammo <= 0)
		{
			_audio.PlayOneShot(allAudio[1]);
			ShowTips("子弹不足");

			if(isStudy)
			{
				if(isTurnAmmoID == 0)
				{
					studyObj.mainTexture = studyPicList[2];
					studyObj.GetComponent<TweenPosition>().enabled = true;
					studyObj.GetComponent<TweenPosition>().ResetToBeginning();
					studyObj_mask.alpha = 0.6f;
					studyObj.alpha = 1;
					isTurnAmmoID++;
				}
			}
			return;
		}
		
		if(curGunID == 0)
		{
			_audio.PlayOneShot(allAudio[0]);
		}
		else
		{
			_audio.PlayOneShot(allAudio[8]);
		}
		// Gun 0 restarts every bullet-hole particle system with Stop then Play. Gun 1 turns on
		// fireTX, which the mouse-up handler or StopMachineGun turns off again.
		if(curGunID == 0)
		{
			gun1_ammo--;
			for(int i=0;i<eff.Length;i++)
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
		ammo--;
		ammoText1.text = ammo.ToString() + "/" + cur_Ammo.ToString();
		
		// The first shot to reach this point only uses a round and sets isShoot111. Hit detection
		// starts from the next shot.
		if(!isShoot111)
		{
			isShoot111 = true;
			return;
		}
		if(isSkill)
		{
			
		}
		else if(curGunID == 0)
		{
			ShootLine();
		}
		else
		{
			// Gun 1 adds a burst on top of the round taken above, so one click with 60 rounds
			// leaves 59 and then down to 56.
			StartCoroutine(ShootMachineGun());
		}

		// Invoked by name, so renaming ShootOpen breaks this call without a compile error.
		Invoke("ShootOpen",1f);
	}
	/// <summary>
	/// Fires up to three raycasts 0.1 s apart. Each one checks ammo first, so the count cannot go
	/// below zero here. Each shot takes a round from ammo and from the current gun's saved count,
	/// then refreshes the label.
	/// </summary>
	IEnumerator ShootMachineGun()
	{
		if(ammo <= 0)
		{
			ShowTips("子弹不足");
		}
		else
		{
			if(curGunID == 0)
			{
				gun1_ammo -= 1;
			}
			else
			{
				gun2_ammo -= 1;
			}

			ShootLine();
			ammo -= 1;
			ammoText1.text = ammo.ToString() + "/" + cur_Ammo.ToString();
		}
		yield return new WaitForSeconds(0.1f);
		if(ammo <= 0)
		{
			ShowTips("子弹不足");
		}
		else
		{
			if(curGunID == 0)
			{
				gun1_ammo -= 1;
			}
			else
			{
				gun2_ammo -= 1;
			}
			ShootLine();
			ammo -= 1;
			ammoText1.text = ammo.ToString() + "/" + cur_Ammo.ToString();
		}
		yield return new WaitForSeconds(0.1f);
		if(ammo <= 0)
		{
			ShowTips("子弹不足");
		}
		else
		{
			if(curGunID == 0)
			{
				gun1_ammo -= 1;
			}
			else
			{
				gun2_ammo -= 1;
			}
			
			ShootLine();
			ammo -= 1;
			ammoText1.text = ammo.ToString() + "/" + cur_Ammo.ToString();
		}
	}
	
	public bool isGameOver;

	public UIPanel winPauel;
	public UIPanel losePauel;

	public UILabel scoreEnd;
	public UILabel scoreEnd1;
	public UILabel winText;
	public UILabel loseText;
	public bool isWin;
	bool isOver;
	bool isOver1;

	public UITexture ut;
	public ParticleSystem bmob;

	private void ShootOpen()
	{
		isShoot = true;
	}
	private bool isShoot = true;
	/// <summary>
	/// Projects s_pos to the screen through camera_ui at depth 1, then casts from Camera.main
	/// through that point for up to 10000 units on the maskList layers. Only a collider tagged
	/// "npc" is hit, with a fixed 50 rather than demage, and it needs a HitBodyManager component.
	/// </summary>
	private void ShootLine()
	{
		//射线检测
		Camera cam = camera_ui;
		Vector3 v = cam.WorldToScreenPoint(s_pos.position);
		v.z = 1;
		Ray ray = Camera.main.ScreenPointToRay(v);

		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 10000f,maskList)) 
		{
			if(hit.collider.CompareTag("npc"))
			{
				hit.collider.GetComponent<HitBodyManager>().Hitby(50,hit.point);
			}
			if(hit.collider.CompareTag("bullet"))
			{
			}
			if(hit.collider.CompareTag("hudun"))
			{
			}
		}
	}
	public Camera camera_ui;
	public Transform s_pos;
	public GameObject hitbyBreak;
	public Animator __doorAnim;

	/// <summary>
	/// Sets the text and restarts the fade, so a new tip replays from full.
	/// </summary>
	public void ShowTips(string _t)
	{
		tips_text.text = _t;
		tips_text.GetComponent<TweenAlpha>().ResetToBeginning();
		tips_text.GetComponent<TweenAlpha>().enabled = true;
	}

	/// <summary>
	/// 补充子弹
	/// </summary>
	public void RecordAmmo()
	{
		// With spare magazines left, one is spent, the current gun's saved rounds reset to 40 or
		// 60, and the magazine refills to cur_Ammo. With none left, nothing beyond the tutorial
		// step changes. For example, ammoMax 1 becomes 0 and the label turns red.
		if(isStudy)
		{
			if(isTurnAmmoID == 1)
			{
				studyObj_mask.alpha = 0f;
				studyObj.alpha = 0;
				isTurnAmmoID++;
			}
		}
		
		
		if(ammoMax == 0)
		{
			ammoMax = 0;
			return;
		}
		
		else
		{
			PlayAudio(2);
			ammoMax--;
			
			if(curGunID == 0)
			{
				gun1_ammoList--;
				gun1_ammo = 40;
			}
			else
			{
				gun2_ammoList--;
				gun2_ammo = 60;
			}

			if(ammoMax == 0)
			{
				ammoText.color = Color.red;
			}
			ammoText.text = ammoMax.ToString() + "/10";
			ammo = cur_Ammo;
			ammoText1.text = ammo.ToString() + "/" + cur_Ammo.ToString();
		}
	}
	
	/// <summary>
	/// Call after curWave or maxWave changes.
	/// </summary>
	public void RefrushWave()
	{
		waveText_cur.text = curWave.ToString();
		waveText_max.text = "/  " + maxWave.ToString();
	}
	
	/// <summary>
	/// Hides the HUD and shows the warning for 3 s, waits 0.5 s more, then spawns the boss at the
	/// prefab's scale with no movement range. It joins allMonster only at that point.
	/// </summary>
	IEnumerator BossCreat(test11112 _boss,Vector3 _pos)
	{

		allUI.alpha = 0f;
		warnPauel.SetActive(true);
		yield return new WaitForSeconds(3);
		allUI.alpha = 1f;
		warnPauel.SetActive(false);
		yield return new WaitForSeconds(0.5f);

		test11112 tempObj = Instantiate(_boss,_pos,Quaternion.identity) as test11112;
		tempObj.moveDistance_max = 0f;
		tempObj.moveDir = moveDir[Random.Range(0,moveDir.Length)];

		tempObj.transform.parent = npcSRoot;
		tempObj.transform.localScale = _boss.transform.localScale;
		tempObj.isMove1 = true;
		allMonster.Add(tempObj);
	}

	/// <summary>
	/// Does nothing until "gun1" is saved. Otherwise it flips curGunID and swaps in that gun's
	/// capacity, spare magazines and saved rounds. It then shows firstGunList[0] for gun 1 or
	/// firstGunList[1] for gun 0.
	/// </summary>
	public void ChangeGun()
	{
		if( !PlayerPrefs.HasKey("gun1"))
		{
			return;
		}
		if(curGunID == 0)
		{
			gunUITexture.mainTexture = gunUITextureList[1];
			curGunID = 1;
			cur_Ammo = 60;
			ammoMax = gun2_ammoList;
			ammo = gun2_ammo;
			ammoText1.text = ammo.ToString() + "/" + cur_Ammo.ToString();
			ammoText.text = ammoMax.ToString() + "/10";
			firstGun.SetActive(false);
			firstGun = firstGunList[0];
			TurnGun(0);
			
		}
		else
		{
			gunUITexture.mainTexture = gunUITextureList[0];
			curGunID = 0;
			
			firstGun.SetActive(false);
			firstGun = firstGunList[1];
			TurnGun(0);

			cur_Ammo = 40;
			ammoMax = gun1_ammoList;
			ammo = gun1_ammo;
			ammoText1.text = ammo.ToString() + "/" + cur_Ammo.ToString();
			ammoText.text = ammoMax.ToString() + "/10";
		}
	}
	
	/// <summary>
	/// Spawns wave curWave, counting from 1. Both spawn lists are reshuffled each call, and the
	/// list chosen by posID supplies point i for NPC i.
	/// </summary>
	public void CreatNPC()
	{
		List<Transform> tempList = new List<Transform>();
		
		allBirthPosList = GetRandomList(allBirthPosList);
		allBirthPosList1 = GetRandomList(allBirthPosList1);
		if(posID == 0)
		{
			tempList = allBirthPosList;
		}
		else
		{
			tempList = allBirthPosList1;
		}
		for(int i=0;i<maxWaveNpcNum[curWave-1];i++)
		{
			int index = 0;
			// Without commas, every NPC in the wave uses that single index. With commas, part i
			// picks the prefab for NPC i.
			if(levelNPCDataList[curWave-1].Contains(","))
			{
				index = int.Parse(levelNPCDataList[curWave-1].Split(','  )[i]);
			}
			else
			{
				index = int.Parse(levelNPCDataList[curWave-1]);
			}
			Vector3 pos;
			// Prefabs named "long" or "long 1" spawn 6 units above their point.
			if( monsterList_pref[index].name == "long" ||monsterList_pref[index].name == "long 1")
			{
				pos = new Vector3(tempList[i].position.x,tempList[i].position.y + 6,tempList[i].position.z);
			}
			else
			{
				pos = new Vector3(tempList[i].position.x,tempList[i].position.y,tempList[i].position.z);
			}
			// Bosses go through BossCreat's delay. Other NPCs spawn now, with moveDistance_max = i
			// * 0.3, so the fifth NPC gets 1.2.
			if(monsterList_pref[index].npc_type == test11112.NPC_TYPE.boss)
			{
				StartCoroutine(BossCreat(monsterList_pref[index],pos));
			}
			else
			{
				test11112 tempObj = Instantiate(monsterList_pref[index],pos,Quaternion.identity) as test11112;
				tempObj.moveDistance_max =  i * 0.3f;
				tempObj.moveDir = moveDir[Random.Range(0,moveDir.Length)];
				
				tempObj.transform.parent = npcSRoot;
				tempObj.transform.localScale = monsterList_pref[index].transform.localScale;
				tempObj.isMove1 = true;
				allMonster.Add(tempObj);
			}
		}

		// In the tutorial, the first wave also opens picture 1 and moves studyIndex to 2, which
		// the next shot closes.
		if(isStudy && studyIndex == 1)
		{
			studyObj.mainTexture = studyPicList[1];
			studyObj.GetComponent<TweenPosition>().enabled = true;
			studyObj.GetComponent<TweenPosition>().ResetToBeginning();
			studyObj_mask.alpha = 0.6f;
			studyObj.alpha = 1;
			studyIndex++;
		}
	}
	
	float shootTimer;
	public GameObject fireTX;
	bool isShoot111;
	bool isSkill;
	/// <summary>
	/// Same cleanup as releasing the mouse with gun 1.
	/// </summary>
	public void StopMachineGun()
	{
		fireTX.SetActive(false);
		shootTimer = 0f;
	}
	
	 /// <summary>
	 /// Moves a random element to a new list until none remain. The passed list is emptied because
	 /// outputList refers to it, which is why callers assign the result back. At most 10000 items
	 /// are moved.
	 /// </summary>
	 public List<Transform> GetRandomList(List<Transform> inputList)
	{
		
		List<Transform> outputList = inputList;
		List<Transform> randomOutput = new List<Transform>();
		int randomIndex = 0; //当前随机索引
		for (var i = 0; i < 10000; i++)
		{
			if (outputList.Count > 0)
			{
				randomIndex = Random.Range(0, outputList.Count); //索引的值为列表的长度范围内取随机值
				randomOutput.Add(outputList[randomIndex]); //添加到新数组中
				outputList.Remove(outputList[randomIndex]); //移除原始数组中值
			}
			else
			{
				break;
			}
		}
		return randomOutput;
	 }
	/// <summary>
	/// Acts only while the game is not over and allMonster is empty. After the last wave it shows
	/// the win panel. At wave turnMapID it advances through TurnMap. Otherwise it advances at once,
	/// and leaving wave 3 outside black-hole mode hides the door, moves the map and switches
	/// spawning to allBirthPosList1.
	/// </summary>
	public void CheckGameOver()
	{
		if(isGameOver)
		{
			return;
		}

		if(allMonster.Count < 1)
		{
			if(curWave >= maxWave)
			{
				curWave = maxWave;
				def_eff.transform.parent.GetComponent<UITexture>().alpha = 0;
				allUI.alpha = 0f;
				winPauel.alpha = 1;
				isGameOver = true;
				StartCoroutine(ScoreOut());
			}
			else
			{
				if(curWave == turnMapID)
				{
					StartCoroutine(TurnMap());
				}
				else
				{
					if(curWave == 3)
					{
						if(!isBlackHole)
						{
							__doorAnim.gameObject.SetActive(false);
							mapList[0].transform.position = forwardPos;
							posID = 1;
						}
					}
					curWave++;
					RefrushWave();
					CreatNPC();
				}
			}
		}
	}

	/// <summary>
	/// Under 60 s left gives 1 star, 60 to under 120 gives 2, and anything more gives 3. For
	/// example, winning 50 s in leaves 130 and gives 3. The rating is saved under prefix+levelID
	/// only when that key is missing or holds a lower value, and winStar fills in 0.3 s steps.
	/// </summary>
	IEnumerator ScoreOut()
	{
		PlayAudio(3);
		int starNum = 0;
		isWin = true;
		if(starCountTimer < 60)
		{
			starNum = 1;
			if(gameTypeID == 1)
			{
				if(!PlayerPrefs.HasKey("zlevel" + levelID.ToString()))
				{
					PlayerPrefs.SetInt("zlevel" + levelID.ToString(),1);
				}
				else
				{
					if(starNum > PlayerPrefs.GetInt("zlevel" + levelID.ToString()))
					{
						PlayerPrefs.SetInt("zlevel" + levelID.ToString(),1);
					}
				}
			}
			else
			{
				if(!PlayerPrefs.HasKey("mlevel" + levelID.ToString()))
				{
					PlayerPrefs.SetInt("mlevel" + levelID.ToString(),1);
				}
				else
				{
					if(starNum > PlayerPrefs.GetInt("mlevel" + levelID.ToString()))
					{
						PlayerPrefs.SetInt("mlevel" + levelID.ToString(),1);
					}
				}
			}
			winStar.fillAmount = 0.119f;
			yield return new WaitForSeconds(0.3f);
			winStar.fillAmount = 0.338f;
		}
		else if(starCountTimer >= 60 && starCountTimer < 120)
		{
			starNum = 2;
			if(gameTypeID == 1)
			{
				if(!PlayerPrefs.HasKey("zlevel" + levelID.ToString()))
				{
					PlayerPrefs.SetInt("zlevel" + levelID.ToString(),2);
				}
				else
				{
					if(starNum > PlayerPrefs.GetInt("zlevel" + levelID.ToString()))
					{
						PlayerPrefs.SetInt("zlevel" + levelID.ToString(),2);
					}
				}
			}
			else
			{
				if(!PlayerPrefs.HasKey("mlevel" + levelID.ToString()))
				{
					PlayerPrefs.SetInt("mlevel" + levelID.ToString(),2);
				}
				else
				{
					if(starNum > PlayerPrefs.GetInt("mlevel" + levelID.ToString()))
					{
						PlayerPrefs.SetInt("mlevel" + levelID.ToString(),2);
					}
				}
			}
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
			if(gameTypeID == 1)
			{
				if(!PlayerPrefs.HasKey("zlevel" + levelID.ToString()))
				{
					PlayerPrefs.SetInt("zlevel" + levelID.ToString(),3);
				}
				else
				{
					if(starNum > PlayerPrefs.GetInt("zlevel" + levelID.ToString()))
					{
						PlayerPrefs.SetInt("zlevel" + levelID.ToString(),3);
					}
				}
			}
			else
			{
				if(!PlayerPrefs.HasKey("mlevel" + levelID.ToString()))
				{
					PlayerPrefs.SetInt("mlevel" + levelID.ToString(),3);
				}
				else
				{
					if(starNum > PlayerPrefs.GetInt("mlevel" + levelID.ToString()))
					{
						PlayerPrefs.SetInt("mlevel" + levelID.ToString(),3);
					}
				}
			}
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
			winStar.fillAmount = 1f;
		}
		// Creates the next level's key with 0 if it is absent, leaving any existing value
		// untouched.
		if(gameTypeID == 1)
		{
			if(!PlayerPrefs.HasKey("zlevel" + (levelID + 1).ToString()))
			{
				PlayerPrefs.SetInt("zlevel" + (levelID + 1).ToString(),0);
			}
		}
		else
		{
			if(!PlayerPrefs.HasKey("mlevel" + (levelID + 1).ToString()))
			{
				PlayerPrefs.SetInt("mlevel" + (levelID + 1).ToString(),0);
			}
		}
		isWin = true;
	}
	
	/// <summary>
	/// Levels 1 and 2 have their own scenes, and every other level shares the "0" scene of its
	/// mode.
	/// </summary>
	public void WinGame()
	{
		if(isBlackHole)
		{
			if(levelID == 1)
			{
				SceneManager.LoadScene("zdfy1");
			}
			else if(levelID == 2)
			{
				SceneManager.LoadScene("zdfy2");
			}
			else
			{
				SceneManager.LoadScene("zdfy0");
			}
		}
		else
		{
		if(levelID == 1)
		{
			SceneManager.LoadScene("msslz1");
		}
		else if(levelID == 2)
		{
			SceneManager.LoadScene("msslz2");
		}
		else
		{
			SceneManager.LoadScene("msslz0");
		}
		}
	}
	
	public void ExitGame()
	{
		if(isBlackHole)
		{
			SceneManager.LoadScene("zdLoading");
		}
		else
		{
			SceneManager.LoadScene("msLoading");
		}
	}

	/// <summary>
	/// Counts up in steps of 5 every 0.01 s and ends on the exact score, so 12 shows 5, 10, then
	/// 12. A score of 0 leaves the label as it is.
	/// </summary>
	IEnumerator ScoreOut1()
	{
		PlayAudio(4);
		int _score = 0;
		for(int i=0;i<score;i++)
		{
			_score+= 5;
			if(_score >= score)
			{
				_score = score;
				scoreEnd1.text = _score.ToString();
				break;
			}
			scoreEnd1.text = _score.ToString();
			yield return new WaitForSeconds(0.01f);
		}

	}
	/// <summary>
	/// Restores ammo, magazines, wave, score, HP and panels, moves mapList[0] back, then spawns
	/// wave 1 after 2 s. It leaves curDef, curGunID and the clock as they are.
	/// </summary>
	public IEnumerator ResetGame()
	{
		isDef = false;
		def_eff.transform.parent.GetComponent<UITexture>().alpha = 0f;
		ammoIndex = 0;
		ammoMax = 10;
		ammoText.text = ammoMax.ToString() + "/10";
		for(int i=0;i<ammoList.Length;i++)
		{
			ammoList[i].GetComponent<UITexture>().fillAmount = 1;
			ammoList[i].SetActive(true);
		}
		
		cur_Ammo  = 40;
		ammoListNum = 10;
		curWave  = 1;
		
		allUI.alpha = 0f;
		winPauel.alpha = 0f;
		losePauel.alpha = 0;
		score = 0;
		curHP = maxHP;
		isGameOver = false;
		isWin = false;
		RefrushWave();
		// SetAmmo_out refills the magazine to 40. SetHP_out(0) only redraws the HP bar, since
		// curHP already equals maxHP.
		SetAmmo_out();
		SetHP_out(0);
		mapList[0].transform.position = new Vector3(0,59.6f,0);
		
		allUI.alpha = 1f;
		yield return new WaitForSeconds(2f);
		CreatNPC();
	}
	/// <summary>
	/// Waits 4 s in total before advancing and spawning the next wave.
	/// </summary>
	IEnumerator TurnMap()
	{
		yield return new WaitForSeconds(3f);
		yield return new WaitForSeconds(1);
		curWave++;
		RefrushWave();
		CreatNPC();
	}
	/// <summary>
	/// Shows the picture with the same tween and mask as the built-in steps, without changing
	/// studyIndex.
	/// </summary>
	public void StudyOut(int _index)
	{
		studyObj.mainTexture = studyPicList[_index];
		studyObj.GetComponent<TweenPosition>().enabled = true;
		studyObj.GetComponent<TweenPosition>().ResetToBeginning();
		studyObj_mask.alpha = 0.6f;
		studyObj.alpha = 1;
	}
	/// <summary>
	/// 伤害
	/// </summary>
	/// <param name="_demage">伤害值</param>
	public void Hitby(int _demage)
	{
		// A drained shield is switched off before damage is applied, so the hit that drains it
		// still lands on curDef. For example, curDef 10 and a hit of 50 leave -40, and only the
		// next hit reaches HP. The isOver and isOver1 guards keep flashes from overlapping.
		if(isGameOver)
		{
			return;
		}
		if(curDef <= 0)
		{
			SetHP_MP_DEF(0);
			def_eff.transform.parent.GetComponent<UITexture>().alpha = 0f;
			isDef = false;
		}
		
		if(isDef)
		{
			curDef -= _demage;
			SetHP_MP_DEF(1);
			if(!isOver1)
			{
				StartCoroutine(Hitby_1());
			}
		}
		else
		{
			if(!isOver)
			{
				StartCoroutine(Hitby_2());
			}
			curHP -= _demage;
			SetHP_MP_DEF(0);
		}

		_audio.PlayOneShot(allAudio[3]);
		if(curHP <= 0)
		{
			isGameOver = true;
			allUI.alpha = 0f;
			losePauel.alpha = 1;
			StartCoroutine(ScoreOut1());
		}
	}

	/// <summary>
	/// Walks backwards, which keeps the loop valid if Death removes entries from allMonster.
	/// </summary>
	void FailReset()
	{
		if(allMonster.Count > 0)
		{
			for(int i=allMonster.Count-1;i>=0;i--)
			{
				allMonster[i].Death();
			}
		}
	}
	/// <summary>
	/// Flashes twice over 0.4 s, each time restoring the parent texture's saved colour.
	/// </summary>
	IEnumerator Hitby_1()
	{
		isOver1 = true;
		
		Color __tempCor = def_eff.transform.parent.GetComponent<UITexture>().color;
		def_eff.transform.parent.GetComponent<UITexture>().alpha = 1f;
		def_eff.alpha = 0.4f;
		def_eff.transform.parent.GetComponent<UITexture>().color = new Vector4(1,1,1,1);
		yield return new WaitForSeconds(0.2f);
		def_eff.alpha = 1;
		def_eff.transform.parent.GetComponent<UITexture>().color = __tempCor;
		yield return new WaitForSeconds(0.1f);
		def_eff.alpha = 0.4f;
		def_eff.transform.parent.GetComponent<UITexture>().color = new Vector4(1,1,1,1);
		yield return new WaitForSeconds(0.1f);
		def_eff.alpha = 1;
		def_eff.transform.parent.GetComponent<UITexture>().color = __tempCor;
		isOver1 = false;
	}
	/// <summary>
	/// Pulses the red overlay's alpha through 0.2, 0.5, 0.3, 0.5 and back to 0 over 0.5 s.
	/// </summary>
	IEnumerator Hitby_2()
	{
		ut.color = Color.red;
		isOver = true;
		ut.alpha = 0.2f;
		yield return new WaitForSeconds(0.2f);
		ut.alpha = 0.5f;
		yield return new WaitForSeconds(0.1f);
		ut.alpha = 0.3f;
		yield return new WaitForSeconds(0.1f);
		ut.alpha = 0.5f;
		yield return new WaitForSeconds(0.1f);
		ut.alpha = 0;
		isOver = false;
	}
	/// <summary>
	/// Id 0 redraws the HP bar and id 1 the shield bar. Other ids do nothing.
	/// </summary>
	void SetHP_MP_DEF(int _id)
	{
		if(_id == 0)
		{
			hp_ut.fillAmount = (float)curHP/(float)maxHP;
		}
		else if(_id == 1)
		{
			mp_ut.fillAmount = (float)curDef/(float)maxDef;
		}
	}
	
	/// <summary>
	/// Caps at maxHP, so 90 + 20 with a maxHP of 100 gives 100. Negative values lower curHP with no
	/// floor here.
	/// </summary>
	public void SetHP_out(int _hp)
	{
		if(curHP + _hp > maxHP)
		{
			curHP = maxHP;
			hp_ut.fillAmount = (float)curHP /(float)maxHP;
		}
		else
		{
			curHP += _hp;
			hp_ut.fillAmount = (float)curHP /(float)maxHP;
		}
	}
	/// <summary>
	/// 开启防护罩
	/// </summary>
	public void OpenDef()
	{
		// The shield turns on only if it is off, and curDef is not refilled, so a drained shield
		// is switched off again by the next Hitby.
		if(isStudy)
		{
			if(studyIndex == 4)
			{
				studyObj_mask.alpha = 0f;
				studyObj.alpha = 0;

				studyIndex++;

			}
		}

		if(!isDef)
		{
			def_eff.transform.parent.GetComponent<UITexture>().alpha = 1f;
			isDef = true;
		}
	}

	public void SetNPCSPos(bool _active)
	{
		if(allMonster.Count > 0)
		{
			for(int i=0;i<allMonster.Count;i++)
			{
				allMonster[i].gameObject.SetActive(_active);
			}
		}
	}
	
	/// <summary>
	/// Moves bmob to the object found by the name "mine" and restarts it. It then applies five hits
	/// of 5 every 0.5 s, 25 in total, which the shield takes when it is on.
	/// </summary>
	public void SkillHitby(bool _active)
	{
		bmob.gameObject.SetActive(_active);
		bmob.transform.position = GameObject.Find("mine").transform.position;
		bmob.Stop();
		bmob.Play();
		StartCoroutine(SkillHitby1());
	}
	
	IEnumerator SkillHitby1()
	{
		yield return new WaitForSeconds(0.5f);
		Hitby(5);
		yield return new WaitForSeconds(0.5f);
		Hitby(5);
		yield return new WaitForSeconds(0.5f);
		Hitby(5);
		yield return new WaitForSeconds(0.5f);
		Hitby(5);
		yield return new WaitForSeconds(0.5f);
		Hitby(5);
	}
	
	public Texture2D[] texList;
	public UITexture breakTex;

	/// <summary>
	/// Instantiates breakTex with a random texture from texList and passes _pos to its TextManager.
	/// </summary>
	public void HitBreakShow(Vector3 _pos)
	{
		int index = Random.Range(0,texList.Length);
		UITexture obj = Instantiate(breakTex) as UITexture;
		obj.mainTexture = texList[index];
		obj.GetComponent<TextManager>().Init_out(_pos);
	}

	/// <summary>
	/// 计入分数
	/// </summary>
	public void SetScore(int _score)
	{
		score += _score;
	}

	/// <summary>
	/// Refills the magazine to 40 whatever curGunID is.
	/// </summary>
	public void SetAmmo_out()
	{
		if(ammoMax == 0)
		{
			ammoText.color = Color.red;
		}
		ammoText.text = ammoMax.ToString() + "/10";
		ammo = 40;
		ammoListNum = 10;
	}

	/// <summary>
	/// With the default gun type it shows "tips1" on the first mask button, otherwise "tips" on the
	/// second. The tip is hidden 1 s later through Invoke by name, so renaming the Close methods
	/// breaks this.
	/// </summary>
	public void SkillTips()
	{

		if(GunTypeID == string.Empty || GunTypeID == "0")
		{
			maskButtonList[0].transform.FindChild("tips1").gameObject.SetActive(true);
			Invoke("CloseTips",1);
		}
		else
		{
			maskButtonList[1].transform.FindChild("tips").gameObject.SetActive(true);
			Invoke("CloseSkillTips",1);
		}
	}

	void CloseSkillTips()
	{
		maskButtonList[1].transform.FindChild("tips").gameObject.SetActive(false);
	}
	void CloseTips()
	{
		maskButtonList[0].transform.FindChild("tips1").gameObject.SetActive(false);
	}
	/// <summary>
	/// Works like SkillTips, except that the non-default tip is "tips" on the first mask button.
	/// </summary>
	public void HPTips()
	{

		if(GunTypeID == string.Empty || GunTypeID == "0")
		{
			maskButtonList[0].transform.FindChild("tips1").gameObject.SetActive(true);
			Invoke("CloseTips",1);
		}
		else
		{
			maskButtonList[0].transform.FindChild("tips").gameObject.SetActive(true);
			Invoke("CloseHPTips",1);
		}
	}

	void CloseHPTips()
	{
		maskButtonList[0].transform.FindChild("tips").gameObject.SetActive(false);
	}
}
