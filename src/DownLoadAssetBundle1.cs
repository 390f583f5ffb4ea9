/*
 * Downloads a chosen game's asset bundles from the resource server through Unity's WWW cache,
 * loads one prefab per bundle and hands each prefab to that game's manager, reporting progress as
 * it goes. StartDownload either spawns a DownloadAssetBundle copy or picks a bundle folder and
 * calls StartLoad1, which resets the counters and calls DownloadStart. DownloadStart chains three
 * coroutines: DownloadAssetBundleManifest reads the manifest and, on the first pass, builds
 * nameList; LoadDependenceAsset fetches the current file's dependencies; LoadAssetByName fetches
 * the file and routes its prefab by loadType. LoadAssetByName then starts CheckDownloadStart,
 * which repeats the chain for the next name or, once the list is exhausted, finishes according to
 * loadType. The counters downloadID, myAssetBundleListNum and maxAssetLenth are shared across the
 * chain and feed two UISliders and, for 主加载, the Android activity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Awake stores the instance in the static da, so other code reaches whichever instance woke last.
/// </summary>
public class DownloadAssetBundle1 : MonoBehaviour
{
	public int typeID;
	public GameObject effPref;
	public Transform effShowPos;
	public static DownloadAssetBundle1 da;

	/// <summary>
	/// Cache version for the manifest bundle: while it stays the same, LoadFromCacheOrDownload
	/// reuses the cached manifest, and a new value forces a fresh download.
	/// </summary>
	public int version=0;
	/// <summary>
	/// Stamped by DownloadStart and used at the end of LoadAssetByName to log how long one file
	/// took.
	/// </summary>
	float time;
	bool isGeted;
	public AudioClip ac;
	public AudioClip ac1;
	/// <summary>
	/// Set by DownloadStart; while true, Update animates loadIndex.
	/// </summary>
	public bool isLoading;
	int loadNum;
	public string[] downloadList;
	/// <summary>
	/// Counts every bundle fetched, dependencies and main files alike, including failed dependency
	/// fetches; it is the numerator of the slider progress.
	/// </summary>
	public int downloadID;
	public LOADTYPE loadType;


	/// <summary>
	/// Server folder name, which is also the name of the manifest bundle inside that folder.
	/// </summary>
	public string assetBundleList;
	public string serverAddress = "http://203.0.113.10";//资源服务器地址
	/// <summary>
	/// When 1, StartDownload hands the work to a fresh DownloadAssetBundle instead of loading here.
	/// </summary>
	public int downloadID_type;

	/// <summary>
	/// Number of bundles in the whole manifest, counted before texture and material bundles are
	/// filtered out of nameList. For example, with 20 bundles and 5 fetched, the sliders show 0.25.
	/// </summary>
	public int maxAssetLenth;


	public string myBundleName;

	/// <summary>
	/// Parent anchor, position, scale and rotation used when a map bundle is placed in the 魔兽 or 战地
	/// flow.
	/// </summary>
	public Transform mapSPos;
	public string mapName;
	public Vector3 mapScale;
	public Vector3 mapRotation;




	public int assetbundleID;
	public string assetbundleName;

	/// <summary>
	/// Every prefab loaded by LoadAssetByName; CloneNPC searches it and DelModel empties it.
	/// </summary>
	public List<GameObject> Clone=new List<GameObject>();
	/// <summary>
	/// URL of the manifest bundle, which has the form folder/folder under the StreamingAssets path.
	/// </summary>
	private string m_assetPath = string.Empty;

	public DownloadAssetBundle creatBundle;

	/// <summary>
	/// 文件名。
	/// </summary>
	public string fileName = string.Empty;

	public List<string> fileNameList = new List<string>();

	public UISlider msUS;
	public UISlider tkUS;

	public List<DownloadAssetBundle> loadObjList=new List<DownloadAssetBundle>();

    /// <summary>
    /// Bundle names to load, in load order. It is built once per StartLoad1 run, on the first
    /// manifest fetch.
    /// </summary>
    public List<string> nameList=new List<string>();
    public List<GameObject> objList = new List<GameObject>();

	/// <summary>
	/// 是否加载地图
	/// </summary>
	bool isMap;

	public UnityEngine.UI.Slider slider;
	public UnityEngine.UI.Slider[] sliderList;
	public Text text;

	/// <summary>
	/// Update cycles loadIndex through 0–11 while loading, one step roughly every 0.1 s.
	/// </summary>
	float loadIndexTimer;
	int loadIndex;

	/// <summary>
	/// Index in nameList of the file being loaded. It advances on success and on failure, so a
	/// failed file is skipped rather than retried.
	/// </summary>
	int myAssetBundleListNum;

	string[] assetNameList;
	/// <summary>
	/// 0 means nameList has not been built for this run. After the first build it is 1, and later
	/// manifest fetches only supply the manifest.
	/// </summary>
	int downloadID1;

	public AssetBundle ab;
    
	void Awake ()
	{
		da = this;
	}

	/// <summary>
	/// Selects which game's name list filters the bundles, where each loaded prefab goes and what
	/// runs once the list is finished.
	/// </summary>
	public enum LOADTYPE
	{
		魔兽,
		太空,
		水果,
		水果1,
		动物,
		动物1,
		鱼,
		鱼1,
		主加载,
		战地,
		塔防,
		黑洞
	}

	/// <summary>
	/// Takes a game id from 0 to 7. Ids 1 and 5 both load GameAssetMsAndroid, and ids 0 and 6 both
	/// load GameAssetSpaceAndroid.
	/// </summary>
	public void StartDownload(int _gameID)
	{
		if(downloadID_type==1)
		{
			// The copy is created before the switch, so an id outside 0–7 still creates an
			// instance that never starts a download.
			DownloadAssetBundle bundle = Instantiate<DownloadAssetBundle> (creatBundle);
			switch(_gameID)
			{
			case 0:
				bundle.StartDownload(0);
				break;
			case 1:
				bundle.StartDownload(1);
				break;
			case 2:
					bundle.StartDownload(2);
				break;
			case 3:
				bundle.StartDownload(3);
				break;
			case 4:
				bundle.StartDownload(4);
				break;
			case 5:
				bundle.StartDownload(5);
				break;
			case 6:
				bundle.StartDownload(6);
				break;
			case 7:
				bundle.StartDownload(7);
				break;
			}
		}
		else
		{
			// 1-based id used in the "allGame" PlayerPrefs keys and in the Android progress
			// messages. For example, game id 3 becomes assetbundleID 4 and loads
			// GameAssetFishAndroid.
			assetbundleID = _gameID + 1;

			switch(_gameID)
			{
			case 0:
				// Only ids 0 and 1 bind a progress slider, found by object name, so that object
				// must exist in the scene.
				tkUS = GameObject.Find ("tkBar").GetComponent<UISlider> ();
				myBundleName = "GameAssetSpaceAndroid";
				StartLoad1("GameAssetSpaceAndroid"); 
				break;
			case 1:
				msUS = GameObject.Find ("msBar").GetComponent<UISlider> ();
				myBundleName = "GameAssetMsAndroid";
				StartLoad1("GameAssetMsAndroid"); 
				break;
			case 2:
				myBundleName = "GameAssetFruitAndroid";
				StartLoad1("GameAssetFruitAndroid"); 
				break;
			case 3:
				myBundleName = "GameAssetFishAndroid";
				StartLoad1("GameAssetFishAndroid");
				break;
			case 4:
				myBundleName = "GameAssetAnimalAndroid";
				StartLoad1 ("GameAssetAnimalAndroid");
				break;
			case 5:
				myBundleName = "GameAssetMsAndroid";
				StartLoad1("GameAssetMsAndroid");
				break;
			case 6:
				myBundleName = "GameAssetSpaceAndroid";
				StartLoad1("GameAssetSpaceAndroid");
				break;
			case 7:
				myBundleName = "GameAssetWarAndroid";
				StartLoad1 ("GameAssetWarAndroid");
				break;
			}
		}
	}

	/// <summary>
	/// Clearing nameList and zeroing downloadID1 makes the next manifest fetch rebuild the list
	/// from scratch. Zeroing the counters restarts progress at 0.
	/// </summary>
	public void StartLoad1(string _assetbundleName)
	{
		assetBundleList = _assetbundleName;
		m_assetPath = serverAddress + "/a_resource/ar_resource/StreamingAssets/"+assetBundleList+"/"+assetBundleList;
		nameList.Clear ();
		downloadID1 = 0;
		downloadID = 0;
		myAssetBundleListNum = 0;
		DownloadStart ();
	}

	/// <summary>
	/// Unlike StartLoad1, this resets neither the counters nor nameList. If downloadID1 is already
	/// 1, no new list is built, so fileName must already name the file to load.
	/// </summary>
	public void StartLoad()
	{
		assetBundleList = assetbundleName;
		m_assetPath = serverAddress + "/a_resource/ar_resource/StreamingAssets/"+assetBundleList+"/"+assetBundleList;
		DownloadStart ();
	}

	/// <summary>
	/// Runs after each main file. If names remain, it sets fileName to the next one and runs the
	/// whole chain again, manifest fetch included. Otherwise it waits one second and then finishes
	/// according to loadType.
	/// </summary>
	public IEnumerator CheckDownloadStart()
	{
		if(myAssetBundleListNum<nameList.Count)
		{
			fileName = nameList [myAssetBundleListNum];
			DownloadStart ();
		}
		else
		{
			yield return new WaitForSeconds (1);
			switch(loadType)
			{
			case LOADTYPE.主加载:
				// assetbundleID 1 and 7 come from the same Space bundle, and 2 and 6 from the same
				// Ms bundle. When one member of such a pair finishes, the partner's flag is also
				// cleared if the partner is waiting in loadingGameList.
				if(assetbundleID==1)
				{	
					for(int i=0;i<LoadGameManager.lgm.loadingGameList.Count;i++)
					{
						if(LoadGameManager.lgm.loadingGameList[i]=="7")
						{
							PlayerPrefs.SetString ("allGame7", "0");
							break;
						}
					}
				}
				if(assetbundleID==2)
				{	
					for(int i=0;i<LoadGameManager.lgm.loadingGameList.Count;i++)
					{
						if(LoadGameManager.lgm.loadingGameList[i]=="6")
						{
							PlayerPrefs.SetString ("allGame6", "0");
							break;
						}
					}
				}
				if(assetbundleID==7)
				{	
					for(int i=0;i<LoadGameManager.lgm.loadingGameList.Count;i++)
					{
						if(LoadGameManager.lgm.loadingGameList[i]=="1")
						{
							PlayerPrefs.SetString ("allGame1", "0");
							break;
						}
					}
				}
				if(assetbundleID==6)
				{	
					for(int i=0;i<LoadGameManager.lgm.loadingGameList.Count;i++)
					{
						if(LoadGameManager.lgm.loadingGameList[i]=="2")
						{
							PlayerPrefs.SetString ("allGame2", "0");
							break;
						}
					}
				}
				// Marks this id's own flag as "0" and removes the first matching entry from
				// loadingGameList. The break right after Remove keeps the loop index from skipping
				// anything.
				PlayerPrefs.SetString ("allGame"+assetbundleID.ToString(), "0");
				for(int i=0;i<LoadGameManager.lgm.loadingGameList.Count;i++)
				{
					if(LoadGameManager.lgm.loadingGameList[i]==assetbundleID.ToString())
					{
						LoadGameManager.lgm.loadingGameList.Remove(LoadGameManager.lgm.loadingGameList[i]);
						break;
					}
				}


				if ( tkUS != null)
				{
					tkUS.value = 1.0f;
				}

				if ( msUS != null)
				{
					msUS.value =  1.0f;
				}

				// Exceptions from the Java bridge are caught and ignored, so the completion steps
				// above still count even where no Android activity exists.
				try
				{
					AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
					AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
					// Reports full progress for this id, and below it for any waiting partner id
					// that shares the same bundle.
					jo.Call ("unitySendLoadValue", new object[2] { (1.0f) , assetbundleID.ToString()});

					if(assetbundleID==1)
					{
						for(int i=0;i<LoadGameManager.lgm.loadingGameList.Count;i++)
						{
							if(LoadGameManager.lgm.loadingGameList[i]=="7")
							{
							jo.Call ("unitySendLoadValue", new object[2] { (1.0f) , "7"});
								break;
							}
						}
					}
					if(assetbundleID==2)
					{
						for(int i=0;i<LoadGameManager.lgm.loadingGameList.Count;i++)
						{
							if(LoadGameManager.lgm.loadingGameList[i]=="6")
							{
								jo.Call ("unitySendLoadValue", new object[2] { (1.0f) , "6"});
								break;
							}
						}
					}
					if(assetbundleID==7)
					{
						for(int i=0;i<LoadGameManager.lgm.loadingGameList.Count;i++)
						{
							if(LoadGameManager.lgm.loadingGameList[i]=="1")
							{
								jo.Call ("unitySendLoadValue", new object[2] { (1.0f) , "1"});
								break;
							}
						}
					}
					if(assetbundleID==6)
					{
						for(int i=0;i<LoadGameManager.lgm.loadingGameList.Count;i++)
						{
							if(LoadGameManager.lgm.loadingGameList[i]=="2")
							{
								jo.Call ("unitySendLoadValue", new object[2] { (1.0f) , "2"});
								break;
							}
						}
					}

				}
				catch(System.Exception ex)
				{



				}

				break;
			case LOADTYPE.太空:
				StartCoroutine (GameManager.gm.StartRunGame ());
				break;
			case LOADTYPE.魔兽:
				// This takes two passes. The first time the list runs out, the map bundle
				// mapName+".unity3d" is queued and isMap is set. The download is asynchronous, so
				// isMap is already true when LoadAssetByName places the map. That load pushes
				// myAssetBundleListNum further past the end, so the next call lands here with
				// isMap set and starts the game.
				if (!isMap)
				{
					fileName = mapName+".unity3d";
					DownloadStart ();
					isMap = true;
				} else
				{
					StartCoroutine(ShootManager.sManager.StartRunGame ());
				}
				break;
			case LOADTYPE.塔防:
				DefensiveTowerGameManager.us.StartRunGame ();
				break;
			case LOADTYPE.黑洞:
				StartCoroutine(GameManager.gm.StartRunGame ());
				break;

			case LOADTYPE.战地:
				if (!isMap)
				{
					fileName = mapName+".unity3d";
					DownloadStart ();
					isMap = true;
				} else
				{
					StartCoroutine(ShootManager.sManager.StartRunGame ());
				}
				break;
			case LOADTYPE.水果1:
				EndlessUi.us.StartRunGame ();
				break;
			case LOADTYPE.水果:
				PlayFruitUIStaict.us.StartRunGame ();
				break;
			case LOADTYPE.动物1:
				EndlessUi.us.StartRunGame ();
				break;
			case LOADTYPE.动物:
				PlayFruitUIStaict.us.StartRunGame ();
				break;
			case LOADTYPE.鱼1:
				EndlessUi.us.StartRunGame ();
				break;
			case LOADTYPE.鱼:
				PlayFruitUIStaict.us.StartRunGame ();
				break;
			}
		}
		yield return null;
	}



	/// <summary>
	/// 开始下载资源。
	/// </summary>
	public void DownloadStart()
	{
		// fileName must name the file before this runs. On a fresh StartLoad1 run it is filled
		// from nameList[0] inside the manifest step.
		isLoading = true;
		loadNum++;
		time=Time.time;
		// Each stage is started from the previous stage's callback, so manifest, dependencies and
		// main file always run in that order. If the manifest fetch fails, its callback is never
		// called and the chain stops there.
		StartCoroutine(DownloadAssetBundleManifest((Manifest) =>
			{
				StartCoroutine(LoadDependenceAsset(fileName, Manifest, (fileName2, Manifest2, bundle) =>
					{			
						StartCoroutine(LoadAssetByName(fileName2, Manifest2, bundle));
						return;
					}));
				return;
			}));
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.H))
		{
			// Pressing H starts the download for game id 3.
			LoadGameOut ();
		}
		if (isLoading)
		{
			loadIndexTimer += Time.deltaTime;
			// Advances loadIndex once more than 0.1 s has built up, wrapping from 11 back to 0, so
			// one full cycle takes about 1.2 s.
			if (loadIndexTimer > 0.1f) {
				if (loadIndex >= 11) {
					loadIndex = 0;
				} else {
					loadIndex++;
				}
				loadIndexTimer = 0;
			}
		}
	}


	/// <summary>
	/// Manifest lookups and bundle URLs use lowercase names, matching the lowercase names Unity
	/// gives asset bundles.
	/// </summary>
	string GetLower(string s)
	{
		return s.ToLower();
	}

	/// <summary>
	/// 下载AssetBundle下的AssetBundleManifest。
	/// </summary>
	public IEnumerator DownloadAssetBundleManifest(System.Action<AssetBundleManifest> finish = null)
	{
		{


			// The manifest bundle is cached by the version field, not by a hash, so a changed
			// manifest on the server is only picked up after version changes.
			WWW www = WWW.LoadFromCacheOrDownload(m_assetPath, version);

			yield return www;

			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.LogError(www.error);
			}
			else
			{ 

				AssetBundle bundle = www.assetBundle;
				// Unity's build writes the manifest as an asset named AssetBundleManifest inside
				// the folder-named bundle.
				AssetBundleManifest assetBundleManifest = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");

				if(downloadID1==0)
				{
					assetNameList = assetBundleManifest.GetAllAssetBundles();
					// maxAssetLenth is taken before filtering, so texture and material bundles
					// still count toward the progress total.
					maxAssetLenth = assetNameList.Length;

					if(loadType==LOADTYPE.主加载)
					{
						for(int i=0;i<assetNameList.Length;i++)
						{
							// Texture and material bundles are left out because they only ever
							// arrive as dependencies of the bundles that are kept.
							if(!assetNameList[i].Contains("textures") && !assetNameList[i].Contains("texture") && !assetNameList[i].Contains("materials") && !assetNameList[i].Contains("matrials"))
							{
								nameList.Add (assetNameList[i]);
							}
						}
					}
					else
					{
						// For game modes, a bundle is kept when the part of its name before the
						// first '.' equals an entry in that game's name list. For example,
						// "boss.unity3d" matches "boss". The order follows the game's list, and a
						// name listed twice is loaded twice. The match is exact and
						// case-sensitive, while manifest names are lowercase.
						switch(loadType)
						{
						case LOADTYPE.太空:
							for(int i=0;i<GameManager.gm.monsterList_string.Count;i++)
							{
								for(int j=0;j<assetNameList.Length;j++)
								{
									if(!assetNameList[j].Contains("textures") && !assetNameList[j].Contains("texture") && !assetNameList[j].Contains("materials") && !assetNameList[j].Contains("matrials"))
									{
										if(assetNameList[j].Split('.')[0] == GameManager.gm.monsterList_string[i])
										{
											nameList.Add (assetNameList[j]);
										}
									}
								}
							}
							break;
						case LOADTYPE.水果:
							for(int i=0;i<PlayFruitSpwan.spwan.FruitNameList.Count;i++)
							{
								for(int j=0;j<assetNameList.Length;j++)
								{
									if(!assetNameList[j].Contains("textures") && !assetNameList[j].Contains("texture") && !assetNameList[j].Contains("materials") && !assetNameList[j].Contains("matrials"))
									{
										if(assetNameList[j].Split('.')[0] == PlayFruitSpwan.spwan.FruitNameList[i])
										{
											nameList.Add (assetNameList[j]);
										}
									}
								}
							}
							break;
						case LOADTYPE.水果1:
							for(int i=0;i<EndlessFruitCreat.spwan.FruitNameList.Count;i++)
							{
								for(int j=0;j<assetNameList.Length;j++)
								{
									if(!assetNameList[j].Contains("textures") && !assetNameList[j].Contains("texture") && !assetNameList[j].Contains("materials") && !assetNameList[j].Contains("matrials"))
									{
										if(assetNameList[j].Split('.')[0] == EndlessFruitCreat.spwan.FruitNameList[i])
										{
											nameList.Add (assetNameList[j]);
										}
									}
								}
							}
							break;
						case LOADTYPE.鱼:
							for(int i=0;i<PlayFruitSpwan.spwan.FruitNameList.Count;i++)
							{
								for(int j=0;j<assetNameList.Length;j++)
								{
									if(!assetNameList[j].Contains("textures") && !assetNameList[j].Contains("texture") && !assetNameList[j].Contains("materials") && !assetNameList[j].Contains("matrials"))
									{
										if(assetNameList[j].Split('.')[0] == PlayFruitSpwan.spwan.FruitNameList[i])
										{
											nameList.Add (assetNameList[j]);
										}
									}
								}
							}
							break;
						case LOADTYPE.鱼1:
							for(int i=0;i<EndlessFruitCreat.spwan.FruitNameList.Count;i++)
							{
								for(int j=0;j<assetNameList.Length;j++)
								{
									if(!assetNameList[j].Contains("textures") && !assetNameList[j].Contains("texture") && !assetNameList[j].Contains("materials") && !assetNameList[j].Contains("matrials"))
									{
										if(assetNameList[j].Split('.')[0] == EndlessFruitCreat.spwan.FruitNameList[i])
										{
											nameList.Add (assetNameList[j]);
										}
									}
								}
							}
							break;
						case LOADTYPE.动物:
							for(int i=0;i<PlayFruitSpwan.spwan.FruitNameList.Count;i++)
							{
								for(int j=0;j<assetNameList.Length;j++)
								{
									if(!assetNameList[j].Contains("textures") && !assetNameList[j].Contains("texture") && !assetNameList[j].Contains("materials") && !assetNameList[j].Contains("matrials"))
									{
										if(assetNameList[j].Split('.')[0] == PlayFruitSpwan.spwan.FruitNameList[i])
										{
											nameList.Add (assetNameList[j]);
										}
									}
								}
							}
							break;
						case LOADTYPE.动物1:
							for(int i=0;i<EndlessFruitCreat.spwan.FruitNameList.Count;i++)
							{
								for(int j=0;j<assetNameList.Length;j++)
								{
									if(!assetNameList[j].Contains("textures") && !assetNameList[j].Contains("texture") && !assetNameList[j].Contains("materials") && !assetNameList[j].Contains("matrials"))
									{
										if(assetNameList[j].Split('.')[0] == EndlessFruitCreat.spwan.FruitNameList[i])
										{
											nameList.Add (assetNameList[j]);
										}
									}
								}
							}
							break;
						case LOADTYPE.魔兽:
							for(int i=0;i<ShootManager.sManager.monsterList_string.Count;i++)
							{
								for(int j=0;j<assetNameList.Length;j++)
								{
									if(!assetNameList[j].Contains("textures") && !assetNameList[j].Contains("texture") && !assetNameList[j].Contains("materials") && !assetNameList[j].Contains("matrials"))
									{
										if(assetNameList[j].Split('.')[0] == ShootManager.sManager.monsterList_string[i])
										{
											nameList.Add (assetNameList[j]);
										}
									}
								}
							}
							break;
						case LOADTYPE.塔防:
							for(int i=0;i<DefensiveTowerGameManager.us.MonsterNameList.Count;i++)
							{
								for(int j=0;j<assetNameList.Length;j++)
								{
									if(!assetNameList[j].Contains("textures") && !assetNameList[j].Contains("texture") && !assetNameList[j].Contains("materials") && !assetNameList[j].Contains("matrials"))
									{
										if(assetNameList[j].Split('.')[0] == DefensiveTowerGameManager.us.MonsterNameList[i])
										{
											nameList.Add (assetNameList[j]);
										}
									}
								}
							}
							break;
						case LOADTYPE.战地:
							for(int i=0;i<ShootManager.sManager.monsterList_string.Count;i++)
							{
								for(int j=0;j<assetNameList.Length;j++)
								{
									if(!assetNameList[j].Contains("textures") && !assetNameList[j].Contains("texture") && !assetNameList[j].Contains("materials") && !assetNameList[j].Contains("matrials"))
									{
										if(assetNameList[j].Split('.')[0] == ShootManager.sManager.monsterList_string[i])
										{
											nameList.Add (assetNameList[j]);
										}
									}
								}
							}
							break;
						case LOADTYPE.黑洞:
							for(int i=0;i<GameManager.gm.monsterList_string.Count;i++)
							{
								for(int j=0;j<assetNameList.Length;j++)
								{
									if(!assetNameList[j].Contains("textures") && !assetNameList[j].Contains("texture") && !assetNameList[j].Contains("materials") && !assetNameList[j].Contains("matrials"))
									{
										if(assetNameList[j].Split('.')[0] == GameManager.gm.monsterList_string[i])
										{
											nameList.Add (assetNameList[j]);
										}
									}
								}
							}
							break;
						}
					}
					
					// At least one bundle must pass the filter, because the first name is read
					// here unconditionally.
					fileName = nameList[0];


					downloadID1 = 1;
				}

				// Unload(false) frees the bundle's data but keeps the already loaded manifest
				// object usable.
				bundle.Unload(false);

				Debug.Log(assetBundleManifest);

				if(finish != null)
				{
					finish(assetBundleManifest);
				}
			}
			// Disposed on both the error path and the success path.
			www.Dispose();
		}
	}

	/// <summary>
	/// 加载依赖资源。
	/// </summary>
	public IEnumerator LoadDependenceAsset(string fileName, AssetBundleManifest manifest = null, System.Action<string, AssetBundleManifest, AssetBundle[]> loadAsset = null)
	{
		if(manifest == null)
		{
			yield return null;
		}

		// GetAllDependencies returns the full recursive set of dependencies for this bundle.
		string[] dps = manifest.GetAllDependencies(GetLower(fileName));
		for(int i = 0;i < dps.Length; i++)
		{
			print("dps-------------"+dps[i]);
		}
		Debug.Log("依赖资源的数目：" + dps.Length);
		// A slot stays null when its download fails, and the cleanup in LoadAssetByName skips null
		// entries.
		AssetBundle[] dpsBundle = new AssetBundle[dps.Length];
		for (int i = 0; i < dpsBundle.Length; i++)
		{
			Debug.Log(dps[i]);
			string dUrl = serverAddress + "/a_resource/ar_resource/StreamingAssets/"+assetBundleList+"/"+dps[i];

			// Each dependency is cached by its manifest hash, so an unchanged dependency is read
			// from the cache instead of the network.
			using (WWW www = WWW.LoadFromCacheOrDownload(dUrl, manifest.GetAssetBundleHash(dps[i])))
			{
				yield return www;
				downloadID++;
				if(loadType==LOADTYPE.主加载)
				{
					try
					{
						AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
						AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
						// Android progress uses main files done (myAssetBundleListNum), so it
						// holds still while dependencies download. The sliders below use
						// downloadID, which moves with every fetch. For example, 3 files done out
						// of 20 sends 0.15.
						jo.Call ("unitySendLoadValue", new object[2] { ((float)myAssetBundleListNum / (float)maxAssetLenth) , assetbundleID.ToString()});

						if(assetbundleID==1)
						{
							for(int i1=0;i1<LoadGameManager.lgm.loadingGameList.Count;i1++)
							{
								if(LoadGameManager.lgm.loadingGameList[i1]=="7")
								{
									jo.Call ("unitySendLoadValue", new object[2] { ((float)myAssetBundleListNum / (float)maxAssetLenth) , "7"});
									break;
								}
							}
						}
						if(assetbundleID==2)
						{
							for(int i1=0;i1<LoadGameManager.lgm.loadingGameList.Count;i1++)
							{
								if(LoadGameManager.lgm.loadingGameList[i1]=="6")
								{
									jo.Call ("unitySendLoadValue", new object[2] { ((float)myAssetBundleListNum / (float)maxAssetLenth) , "6"});
									break;
								}
							}
						}
						if(assetbundleID==7)
						{
							for(int i1=0;i1<LoadGameManager.lgm.loadingGameList.Count;i1++)
							{
								if(LoadGameManager.lgm.loadingGameList[i1]=="1")
								{
									jo.Call ("unitySendLoadValue", new object[2] { ((float)myAssetBundleListNum / (float)maxAssetLenth) , "1"});
									break;
								}
							}
						}
						if(assetbundleID==6)
						{
							for(int i1=0;i1<LoadGameManager.lgm.loadingGameList.Count;i1++)
							{
								if(LoadGameManager.lgm.loadingGameList[i1]=="2")
								{
									jo.Call ("unitySendLoadValue", new object[2] { ((float)myAssetBundleListNum / (float)maxAssetLenth) , "2"});
									break;
								}
							}
						}

					}
					catch(System.Exception ex)
					{



					}
				}

				if ( tkUS != null)
				{
					tkUS.value = (float)downloadID / (float)maxAssetLenth;
				}

				if ( msUS != null)
				{
					msUS.value =  (float)downloadID / (float)maxAssetLenth;
				}

				if (!string.IsNullOrEmpty (www.error)) {
					Debug.LogError (www.error);
				}
				else {
					// Dependencies stay loaded until the main asset has been loaded, so its
					// references can resolve.
					dpsBundle [i] = www.assetBundle;
				}
			}


		}
		if(loadAsset != null)
		{
			loadAsset(fileName, manifest, dpsBundle);
		}
		print ("DownloadMain");
	}

	public void OpenDownload()
	{
		
		// Clones the prefab for the first listed name at the origin.
		GameObject asset1 = CloneNPC(nameList[0], this.transform, new Vector3(0, 0, 0));
	}


	/// <summary>
	/// Looks in Clone for a prefab whose lowercased name equals _name up to its first '.', then
	/// instantiates it at _pos with _trans's local rotation. Exceptions raised by the search are
	/// shown in text.
	/// </summary>
	public GameObject CloneNPC(string _name, Transform _trans, Vector3 _pos)
	{
		GameObject _gmNpc = null;
		try
		{
			_gmNpc = Clone.Find(c => GetLower(c.name) == _name.Split('.')[0]);
		}
		catch(System.Exception ex)
		{
			text.text = ex.Message;
		}
		return Instantiate(_gmNpc, _pos, _trans.localRotation);
	}

	public void LoadGameOut()
	{
		// Game id 3 is the Fish bundle set.
		StartDownload (3);
	}


	/// <summary>
	/// 通过名字加载资源。
	/// </summary>
	public IEnumerator LoadAssetByName(string fileName, AssetBundleManifest manifest = null, AssetBundle[] dpsBundles = null)
	{
		if(manifest == null)
		{
			yield return null;
		}
		// Both the URL and the cache hash use the lowercased name.
		string dUrl = serverAddress + "/a_resource/ar_resource/StreamingAssets/"+assetBundleList+"/" + GetLower(fileName);

		using (WWW www = WWW.LoadFromCacheOrDownload(dUrl, manifest.GetAssetBundleHash(GetLower(fileName))))
		{
			yield return www;

			// On failure the file is skipped: the index advances and the next name is tried. The
			// dependency bundles are still unloaded below.
			if (!string.IsNullOrEmpty (www.error)) {
				Debug.LogError (www.error);
				myAssetBundleListNum++;
				StartCoroutine (CheckDownloadStart());
			}
			else {

				AssetBundle bundle = www.assetBundle;
				string assetName = fileName;

				// Strips the extension, then the folder. For example, "monsters/boss.unity3d"
				// becomes "monsters/boss", then "boss". The prefab inside the bundle must carry
				// that name.
				if (assetName.LastIndexOf('.') >= 0)
					assetName = assetName.Substring(0,assetName.LastIndexOf('.'));
				if (assetName.LastIndexOf('/') >= 0)
					assetName = assetName.Substring(assetName.LastIndexOf('/')+1);


				downloadID++;
				myAssetBundleListNum++;
				if(loadType==LOADTYPE.主加载)
				{
					try
					{
						AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
						AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
						jo.Call ("unitySendLoadValue", new object[2] { ((float)myAssetBundleListNum / (float)maxAssetLenth) , assetbundleID.ToString()});

						if(assetbundleID==1)
						{
							for(int i=0;i<LoadGameManager.lgm.loadingGameList.Count;i++)
							{
								if(LoadGameManager.lgm.loadingGameList[i]=="7")
								{
									jo.Call ("unitySendLoadValue", new object[2] { ((float)myAssetBundleListNum / (float)maxAssetLenth) , "7"});
									break;
								}
							}
						}
						if(assetbundleID==2)
						{
							for(int i=0;i<LoadGameManager.lgm.loadingGameList.Count;i++)
							{
								if(LoadGameManager.lgm.loadingGameList[i]=="6")
								{
									jo.Call ("unitySendLoadValue", new object[2] { ((float)myAssetBundleListNum / (float)maxAssetLenth) , "6"});
									break;
								}
							}
						}
						if(assetbundleID==7)
						{
							for(int i=0;i<LoadGameManager.lgm.loadingGameList.Count;i++)
							{
								if(LoadGameManager.lgm.loadingGameList[i]=="1")
								{
									jo.Call ("unitySendLoadValue", new object[2] { ((float)myAssetBundleListNum / (float)maxAssetLenth) , "1"});
									break;
								}
							}
						}
						if(assetbundleID==6)
						{
							for(int i=0;i<LoadGameManager.lgm.loadingGameList.Count;i++)
							{
								if(LoadGameManager.lgm.loadingGameList[i]=="2")
								{
									jo.Call ("unitySendLoadValue", new object[2] { ((float)myAssetBundleListNum / (float)maxAssetLenth) , "2"});
									break;
								}
							}
						}
					}
					catch(System.Exception ex)
					{



					}
				}
				print ("加载进度：" + myAssetBundleListNum + "/" + maxAssetLenth);

				if ( tkUS != null)
				{
					tkUS.value = (float)downloadID / (float)maxAssetLenth;
				}

				if ( msUS != null)
				{
					msUS.value =  (float)downloadID / (float)maxAssetLenth;
				}

				GameObject asset = bundle.LoadAsset<GameObject>(assetName);

				// Every loaded prefab is recorded for CloneNPC and DelModel, whatever loadType is.
				Clone.Add(asset);

				switch(loadType)
				{
                   
				case LOADTYPE.太空:
					GameManager.gm.monsterList_pref.Add (asset.GetComponent<NpcManager>());
					break;
				case LOADTYPE.魔兽:
					// In map mode the prefab is placed under mapSPos's parent with the configured
					// rotation and scale. All of its renderers and colliders, including those on
					// inactive children, are then disabled.
					if(!isMap)
					{
						ShootManager.sManager.monsterList_pref.Add (asset.GetComponent<test11112>());
					}
					else
					{
						GameObject assetClone = Instantiate (asset, mapSPos.position, Quaternion.identity) as GameObject;
						assetClone.transform.parent = mapSPos.parent;
						assetClone.transform.localRotation = Quaternion.Euler (mapRotation);
						assetClone.transform.localScale = mapScale;

						Renderer[] renderers = assetClone.GetComponentsInChildren<Renderer>(true);
						Collider[] colliders = assetClone.GetComponentsInChildren<Collider>(true);
						foreach(Renderer r in renderers)
						{
							r.enabled = false;
						}
						foreach(Collider c in colliders)
						{
							c.enabled = false;
						}
					}

					break;

				case LOADTYPE.动物:
					PlayFruitSpwan.spwan.Fruit.Add (asset);
					break;

				case LOADTYPE.动物1:
					EndlessFruitCreat.spwan.Fruit.Add  (asset);
					break;

				case LOADTYPE.水果:
					PlayFruitSpwan.spwan.Fruit.Add (asset);
					break;

				case LOADTYPE.水果1:
					EndlessFruitCreat.spwan.Fruit.Add  (asset);
					break;

				case LOADTYPE.鱼:
					PlayFruitSpwan.spwan.Fruit.Add (asset);
					break;
				case LOADTYPE.鱼1:
					EndlessFruitCreat.spwan.Fruit.Add (asset);
					break;


				case LOADTYPE.塔防:
					// Names containing "fs" go to the regular monster list; every other prefab is
					// treated as a boss.
					if(asset.name.Contains("fs"))
					{
						DefensiveTowerGameManager.us.Monsters.Add (asset);
					}
					else
					{
						DefensiveTowerGameManager.us.BossMonster.Add (asset);
					}
					break;

				case LOADTYPE.黑洞:
					// Names containing "npc" go to CreatAirPlane; every other prefab goes to
					// Bossnpc.
					if(asset.name.Contains("npc"))
					{
						GameManager.gm.CreatAirPlane.Add (asset.GetComponent<NpcManager>());
					}
					else
					{
						GameManager.gm.Bossnpc.Add (asset.GetComponent<NpcManager>());
					}

					break;

				case LOADTYPE.战地:
					if(!isMap)
					{
						ShootManager.sManager.monsterList_pref.Add (asset.GetComponent<test11112>());
					}
					else
					{
						GameObject assetClone = Instantiate (asset, mapSPos.position, Quaternion.identity) as GameObject;
						assetClone.transform.parent = mapSPos.parent;
						assetClone.transform.localRotation = Quaternion.Euler (mapRotation);
						assetClone.transform.localScale = mapScale;

						Renderer[] renderers = assetClone.GetComponentsInChildren<Renderer>(true);
						Collider[] colliders = assetClone.GetComponentsInChildren<Collider>(true);
						foreach(Renderer r in renderers)
						{
							r.enabled = false;
						}
						foreach(Collider c in colliders)
						{
							c.enabled = false;
						}
					}

					break;
				}

				// CheckDownloadStart runs synchronously up to its first yield. With names
				// remaining, it launches the next download before this bundle is unloaded.
				// Unload(false) keeps the loaded prefab alive either way.
				StartCoroutine (CheckDownloadStart());

				bundle.Unload(false);
			}
		}

		if(dpsBundles.Length>0)
		{
			foreach (AssetBundle bundle1 in dpsBundles) {
				print ("bundle------------"+bundle1);
			}
		}
		// Dependency bundles are released only now, after the main asset has been loaded from
		// them.
		foreach (AssetBundle bundle in dpsBundles) {
			if (bundle != null)
				bundle.Unload (false);
		}

		// Elapsed time since the DownloadStart that started this file.
		Debug.Log("本次加载用时："+(Time.time-time));
	}

	public void LoadEffect()
	{
		// Starts the sound download after a one-second delay.
		Invoke("LoadEffect1", 1);
	}

	void LoadEffect1()
	{
		StartCoroutine(DownloadSound());
	}

	IEnumerator DownloadSound()
	{
		// Fetches one fixed audio file uncached and plays it once. This needs an AudioSource on
		// the same object.
		WWW www = new WWW(serverAddress + "/a_resource/ar_resource/AudioList/5387.OGG");
		yield return www;
		Debug.Log("加载完成");
		AudioClip m_downloadClip = www.GetAudioClip();
		GetComponent<AudioSource>().PlayOneShot(m_downloadClip);


	}

	public void DelModel()
	{
		// Destroys every object recorded in Clone and empties the list, so later CloneNPC calls
		// find nothing until new bundles load.
		if(Clone.Count>0)
		{
			for(int i=0;i<Clone.Count;i++)
			{
				Destroy (Clone[i]);
			}
			Clone.Clear ();
		}
	}

	/// <summary>
	/// 另一种方式的包下载（这种方式是从web请求下来包，直接存在内存中，所以无法记忆缓存。）
	/// </summary>
	public IEnumerator NoCacheingDownloadAsset(string url, string assetName)
	{
		using (WWW www = new WWW(url))
		{
			yield return www;
			if (www.error != null)
			{
				// Errors are thrown out of the coroutine rather than logged. An empty assetName
				// instantiates the bundle's main asset instead of a named one.
				throw new System.Exception("WWW download had an error:" + www.error);
			}
			AssetBundle bundle = www.assetBundle;
			if (assetName == string.Empty)
			{
				Instantiate(bundle.mainAsset); 
			}
			else
			{
				Instantiate(bundle.LoadAsset(assetName));
			}
			bundle.Unload(false);    
		}
	}

	/// <summary>
	/// 方法很简单，直接使用带资源的版本号，就是这么简单的带缓存的AssetBundle加载方式。
	/// </summary>
	public IEnumerator CacheingDownloadAsset(string url, string assetName, int version)
	{
		// Waits for Unity's cache system before asking it for the bundle.
		while (!Caching.ready)
			yield return null;
		using (WWW www = WWW.LoadFromCacheOrDownload(url, version))
		{
			yield return www;
			if (www.error != null)
			{
				throw new System.Exception("WWW download had an error:" + www.error);
			}
			AssetBundle bundle = www.assetBundle;
			if (assetName == string.Empty)
			{
				Instantiate(bundle.mainAsset); 
			}
			else
			{
				Instantiate(bundle.LoadAsset(assetName));
			}
			bundle.Unload(false);    
		}
	}

	/// <summary>
	/// 异步调用LoadAssetAsync加载AssetBundle
	/// </summary>
	private IEnumerator LoadAssetAsync(string url, int version)
	{
		while (!Caching.ready)
			yield return null;
		using (WWW www = WWW.LoadFromCacheOrDownload(url, version))
		{
			yield return www;
			AssetBundle bundle = www.assetBundle;
			// Always loads the asset named "myObject", asynchronously, and instantiates it once
			// loading completes.
			AssetBundleRequest request = bundle.LoadAssetAsync("myObject", typeof(GameObject));
			yield return request;
			GameObject obj = request.asset as GameObject;
			GameObject.Instantiate(obj);
			bundle.Unload(false);
		}
	}





	/// <summary>
	/// 不同平台目录名字。
	/// </summary>
	public class PlatformManifest
	{
		/// <summary>
		/// Maps a runtime platform to its manifest folder name; editor and player share a name. Any
		/// platform not listed returns null.
		/// </summary>
		public static string GetMainManifest(RuntimePlatform platform)
		{
			switch (platform)
			{
			case RuntimePlatform.WindowsEditor:
			case RuntimePlatform.WindowsPlayer:
				return "Windows";
			case RuntimePlatform.WindowsWebPlayer:
				return "WebPlayer";
			case RuntimePlatform.Android:
				return "Android";
			case RuntimePlatform.IPhonePlayer:
				return "IOS";
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXPlayer:
				return "OSX";
			}
			return null;
		}
	}
}
