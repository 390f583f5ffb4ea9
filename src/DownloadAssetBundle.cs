/*
 * Downloads asset bundles from a remote server and hands the prefab in each one to the game
 * manager chosen by loadType. StartDownload picks a bundle folder, or hands the index to a fresh
 * DownloadAssetBundle1 copy, and StartLoad1 resets the run state and calls DownloadStart.
 * DownloadStart chains three coroutines: the manifest bundle is fetched, then every dependency of
 * fileName, then fileName itself. On the first manifest pass of a run nameList is filled with
 * matching bundle names. Each finished or failed bundle advances myAssetBundleListNum and calls
 * CheckDownloadStart, which starts the next name or, once the list is spent, starts the game for
 * loadType. A few standalone coroutines also load one bundle by URL, with or without the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// A MonoBehaviour whose fields carry the state of one download run between its chained coroutines,
/// so only one run should be active on an instance at a time.
/// </summary>
public class DownloadAssetBundle : MonoBehaviour
{

    /// <summary>
    /// Chooses which name list filters the manifest, which manager receives each loaded prefab and
    /// what CheckDownloadStart does at the end of the list; loadType is set from outside this
    /// class.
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

    public class PlatformManifest
    {

        /// <summary>
        /// Maps the running platform to a folder name, so both Windows editor and player give
        /// "Windows" and both OSX entries give "OSX"; any platform not listed returns null, which
        /// callers have to handle.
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
    /// <summary>
    /// Every prefab loaded by LoadAssetByName is appended here; CloneNPC searches it by name and
    /// DelModel empties it.
    /// </summary>
    public List<GameObject> Clone = new List<GameObject>();
    public int typeID = 0;
    public GameObject effPref;
    public Transform effShowPos;
    /// <summary>
    /// Set in Awake, so it refers to the instance that awoke most recently.
    /// </summary>
    public static DownloadAssetBundle da;
    private void Awake()
    {
        da = this;
    }

    /// <summary>
    /// Passes index 0 to StartDownload; the bundle that index selects depends on downloadID_type.
    /// </summary>
    public void msDownload()
    {
        StartDownload(0);
    }

    /// <summary>
    /// Passes index 1 to StartDownload, with the same dependence on downloadID_type.
    /// </summary>
    public void tkDownload()
    {
        StartDownload(1);
    }

	/// <summary>
	/// Passed as the cache version when the manifest bundle is fetched, so a cached copy stored
	/// under the same number is reused and a higher number forces a fresh download.
	/// </summary>
	public int version;//版本号，资源更新后版本号+1
	/// <summary>
	/// URL of the manifest bundle, rebuilt by StartLoad1 and StartLoad before each run.
	/// </summary>
	private string m_assetPath = string.Empty;
	/// <summary>
	/// Name of the bundle the current chain will load, taken from nameList or built from mapName in
	/// CheckDownloadStart.
	/// </summary>
	public string fileName = string.Empty;
    public List<string> fileNameList = new List<string>();
	/// <summary>
	/// Time.time at the latest DownloadStart; LoadAssetByName logs the time elapsed since it.
	/// </summary>
	private float time;
	private bool isGeted;
    public AudioClip ac;
    public AudioClip ac1;



    /// <summary>
    /// Set true by DownloadStart; while true, Update steps loadIndex.
    /// </summary>
    public bool isLoading = false;

    /// <summary>
    /// Counts calls to DownloadStart across the object's lifetime, since StartLoad1 does not reset
    /// it.
    /// </summary>
    private int loadNum=0;
    public string[] downloadList;
    /// <summary>
    /// Progress counter raised once per dependency fetched and once per main bundle loaded, and
    /// logged against maxAssetLenth.
    /// </summary>
    public int downloadID;
    public LOADTYPE loadType;
    /// <summary>
    /// Folder and manifest name on the server; every dependency and bundle URL is built under it.
    /// </summary>
    public string assetBundleList;
    /// <summary>
    /// Every path is appended to this with a leading slash, so the value must not end with a slash.
    /// </summary>
    public string serverAddress = "http://203.0.113.10";//资源服务器地址
    /// <summary>
    /// Update adds frame time here and steps loadIndex each time it passes 0.1 seconds.
    /// </summary>
    private float loadIndexTimer;
    /// <summary>
    /// Cycles through 0 to 11 while loading, twelve states in all.
    /// </summary>
    private int loadIndex;
    /// <summary>
    /// Template copied by StartDownload when downloadID_type is 1.
    /// </summary>
    public DownloadAssetBundle1 creatBundle;
    /// <summary>
    /// A value of 1 sends StartDownload to a new DownloadAssetBundle1 copy; any other value loads
    /// on this object.
    /// </summary>
    public int downloadID_type;
    /// <summary>
    /// Index in nameList of the next bundle to load; it is raised after a success and after a
    /// failure alike, so a failed name is skipped and not retried.
    /// </summary>
    int myAssetBundleListNum;
    string[] assetNameList;
    /// <summary>
    /// Number of every bundle in the manifest, filtered or not, used only as the denominator in the
    /// progress log; since downloadID also counts dependencies, the logged ratio need not end at
    /// exactly one.
    /// </summary>
    public int maxAssetLenth;

    /// <summary>
    /// Bundle name chosen by the latest StartDownload on this object.
    /// </summary>
    public string myBundleName;
    /// <summary>
    /// Position source for the map prefab; its parent becomes the map's parent.
    /// </summary>
    public Transform mapSPos;
    public string mapName;
    public Vector3 mapScale;
    public Vector3 mapRotation;
    /// <summary>
    /// 0 means the manifest has not been parsed in this run; DownloadAssetBundleManifest sets it to
    /// 1 after building nameList, and StartLoad1 resets it.
    /// </summary>
    int downloadID1 = 0;
    /// <summary>
    /// Set to the game index plus one, so index 2 gives 3; under 主加载 its string form is removed
    /// from loadingGameList when the run ends.
    /// </summary>
    public int assetbundleID;
    /// <summary>
    /// Bundle folder used by StartLoad.
    /// </summary>
    public string assetbundleName;

    public List<DownloadAssetBundle1> loadObjList = new List<DownloadAssetBundle1>();


    /// <summary>
    /// Routes a game index to a bundle folder, either through a new DownloadAssetBundle1 copy or on
    /// this object.
    /// </summary>
    public void StartDownload(int _gameID)
    {



        if (downloadID_type == 1)
        {
            // The copy does the loading, so several copies can run at once without sharing this
            // object's run state.
            DownloadAssetBundle1 da1 = (DownloadAssetBundle1)Instantiate(creatBundle);

            switch (_gameID)
            {
          


                // Each case passes its own index unchanged; an index outside 0 to 7 leaves the new
                // copy created but not started.
                case 0:
                    da1.StartDownload(0);
                    break;
                case 1:
                    da1.StartDownload(1);
                    break;
                case 2:
                    da1.StartDownload(2);
                    break;
                case 3:
                    da1.StartDownload(3);
                    break;
                case 4:
                    da1.StartDownload(4);
                    break;
                case 5:
                    da1.StartDownload(5);
                    break;
                case 6:
                    da1.StartDownload(6);
                    break;
                case 7:
                    da1.StartDownload(7);
                    break;

            }
        }
        else
        {
            // Set before the switch, so even an index outside 0 to 7, which loads nothing, still
            // changes assetbundleID.
            assetbundleID = _gameID + 1;



            // Index 5 uses the same folder as 1 and index 6 the same as 0; which loadType then
            // applies depends on the field, not on the index.
            switch (_gameID)
            {
                case 0:
                    myBundleName = "GameAssetSpaceAndroid";
                    StartLoad1("GameAssetSpaceAndroid");
                    break;

                case 1:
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
                    StartLoad1("GameAssetAnimalAndroid");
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
                    StartLoad1("GameAssetWarAndroid");
                    break;

            }
        }
      
    }

    /// <summary>
    /// Starts a fresh run for a folder; the counters and nameList are cleared here so the next
    /// manifest pass rebuilds the list from empty.
    /// </summary>
    public void StartLoad1(string _assetbundleName)
    {

        assetBundleList = _assetbundleName;
            // The manifest bundle is named after its folder, so a folder named X gives
            // serverAddress plus the fixed path plus "/X/X".
            m_assetPath = serverAddress + "/game/a_resource/ar_resource/StreamingAssets/" + assetBundleList + "/" + assetBundleList;
            nameList.Clear();
            downloadID1 = 0;
            downloadID = 0;
            myAssetBundleListNum = 0;

            DownloadStart();
    }

    /// <summary>
    /// Unlike StartLoad1 this keeps nameList and the counters, so once downloadID1 is 1 the
    /// manifest is not parsed again and the current fileName is loaded once more.
    /// </summary>
    public void StartLoad()
    {

        assetBundleList = assetbundleName;
        m_assetPath = serverAddress + "/game/a_resource/ar_resource/StreamingAssets/" + assetBundleList + "/" + assetBundleList;

        DownloadStart();
    }


    /// <summary>
    /// False while the name-matched bundles load; under 魔兽 and 战地 it turns true once the map bundle
    /// is queued, which changes how LoadAssetByName handles the next prefab and lets
    /// CheckDownloadStart start the game.
    /// </summary>
    bool isMap=false;

    public List<GameObject> objList = new List<GameObject>();


    /// <summary>
    /// Decides the next step after each bundle: load the next name, or, once every name has been
    /// tried, wait one second and finish according to loadType.
    /// </summary>
    public IEnumerator CheckDownloadStart()
    {

        if (myAssetBundleListNum < nameList.Count)
        {


            // DownloadStart fetches the manifest again for each name; with downloadID1 already 1
            // this yields the callback chain without rebuilding nameList.
            fileName = nameList[myAssetBundleListNum];
            DownloadStart();

        }
        else
        {
            // The one-second wait comes before any finishing action, so the game starts at least a
            // second after the last bundle.
            yield return new WaitForSeconds(1);

            switch (loadType)
            {
                case LOADTYPE.主加载:
                    
                    // Removes the first entry equal to assetbundleID, for example "3" for index 2,
                    // and stops there, so a duplicate entry stays in the list.
                    for (int i = 0; i < LoadGameManager.lgm.loadingGameList.Count; i++)
                    {
                        if (LoadGameManager.lgm.loadingGameList[i] == assetbundleID.ToString())
                        {
                            LoadGameManager.lgm.loadingGameList.Remove(LoadGameManager.lgm.loadingGameList[i]);
                            break;
                        }
                    }

                    break;
                case LOADTYPE.魔兽:
                    if(isMap==false)
                    {
                        // A map named m1 is fetched as bundle m1.unity3d, and LoadAssetByName then
                        // loads prefab m1 from it.
                        fileName = mapName + ".unity3d";
                        DownloadStart();
                        // Setting isMap after DownloadStart still works, because the chain just
                        // started is suspended on its manifest download and only reaches
                        // LoadAssetByName in a later frame; after the map loads,
                        // CheckDownloadStart comes back here with isMap true.
                        isMap = true;
                    }
                    else
                    {
                        // The manager's coroutine is started on this MonoBehaviour, so it runs for
                        // as long as this object does.
                        StartCoroutine ( ShootManager.sManager.StartRunGame());
                    }
                    break;
                case LOADTYPE.太空:
                    print("dfsdf");
                    StartCoroutine( GameManager.gm.StartRunGame());
                    break;
                case LOADTYPE.动物:
                    PlayFruitUIStaict.us.StartRunGame();
                    break;
                case LOADTYPE.动物1:
                    EndlessUi.us.StartRunGame();
                    break;
                case LOADTYPE.水果:
                    PlayFruitUIStaict.us.StartRunGame();
                    break;
                case LOADTYPE.水果1:
                    EndlessUi.us.StartRunGame();
                    break;
                case LOADTYPE.鱼:
                    PlayFruitUIStaict.us.StartRunGame();
                    break;
                case LOADTYPE.鱼1:
                    EndlessUi.us.StartRunGame();
                    break;
                case LOADTYPE.塔防:
                    DefensiveTowerGameManager.us.StartRunGame();
                        break;
                case LOADTYPE.战地:
                    // Same two-pass map step as 魔兽: first call queues the map bundle, second call
                    // starts the game.
                    if (isMap == false)
                    {
                        fileName = mapName + ".unity3d";
                        DownloadStart();
                        isMap = true;
                    }
                    else
                    {
                        StartCoroutine(ShootManager.sManager.StartRunGame());
                    }
                    break;
                case LOADTYPE.黑洞:
                    
                    StartCoroutine(GameManager.gm.StartRunGame());
                    break;

            }


        }

        yield return null;
    }

    /// <summary>
    /// Marks loading, counts the call and stamps the start time, then runs the three coroutines in
    /// order, each handing its result to the next through a callback.
    /// </summary>
    public void DownloadStart()
    {

        isLoading = true;
        loadNum += 1;
        time = Time.time;
        // If the manifest fails, this callback is not called and the error path in
        // DownloadAssetBundleManifest moves on to the next name instead.
        StartCoroutine(DownloadAssetBundleManifest((Manifest)=>{
            StartCoroutine(LoadDependenceAsset(fileName, Manifest,(fileName2, Manifest2, bundle)=>{

                // fileName2 is the name captured when dependencies started, so a later change to
                // the fileName field does not affect this load.
                StartCoroutine(LoadAssetByName(fileName2, Manifest2, bundle));
            }));
        }));

    }

    public Text text;
    /// <summary>
    /// Pressing H calls LoadGameOut, which starts a download with index 3.
    /// </summary>
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.H))
        {
            LoadGameOut();
        }

        if (isLoading == true)
        {
            loadIndexTimer += Time.deltaTime;

            // The timer is checked once per frame, so each step takes at least 0.1 seconds and the
            // twelve-state cycle lasts at least 1.2 seconds.
            if (loadIndexTimer > 0.1f)
            {
                if (loadIndex >= 11)
                {
                    loadIndex = 0;
                }
                else
                {
                    loadIndex++;
                }

                loadIndexTimer = 0;
            }
        }

    }

    /// <summary>
    /// Unity stores bundle names in lower case, so names are lowered before any manifest lookup or
    /// URL.
    /// </summary>
    private string GetLower(string s)
    {
        return s.ToLower();
    }
    public AssetBundle ab;

    public UnityEngine.UI.Slider slider;
    public Slider[] sliderList;
    /// <summary>
    /// Fetches the manifest bundle and, on the first pass of a run, builds nameList from it before
    /// calling finish with the manifest.
    /// </summary>
    public IEnumerator DownloadAssetBundleManifest(System.Action<AssetBundleManifest> finish = null)
    {
        
		// Cached by the version field instead of a content hash, because the hashes only become
		// known after this manifest is read.
		WWW www = WWW.LoadFromCacheOrDownload(m_assetPath, version);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(www.error);
			// A failed manifest fetch counts as a failed name: the index moves on and
			// CheckDownloadStart tries the next entry or finishes.
			myAssetBundleListNum += 1;
			StartCoroutine(CheckDownloadStart());
		}
		else
        {


            AssetBundle ab1 = www.assetBundle;
            // "AssetBundleManifest" is the fixed asset name Unity gives the manifest inside the
            // generated manifest bundle.
            AssetBundleManifest manifest = ab1.LoadAsset<AssetBundleManifest>("AssetBundleManifest");

            // Only the first pass of a run filters the bundle list; later passes reuse nameList.
            if (downloadID1 == 0)
            {

                assetNameList = manifest.GetAllAssetBundles();
                maxAssetLenth = assetNameList.Length;

                if (loadType == LOADTYPE.主加载)
                {
                    for (int i = 0; i < assetNameList.Length; i++)
                    {
                        // Bundles whose names contain texture or material words are left out of
                        // nameList, so they load only as dependencies of the prefab bundles.
                        if (assetNameList[i].Contains("textures") == false && assetNameList[i].Contains("texture") == false && assetNameList[i].Contains("materials") == false && assetNameList[i].Contains("matrials") == false)
                        {
                            nameList.Add(assetNameList[i]);
                        }
                    }

                }
                else
                {
                    // For each game type, a bundle is added when the part of its name before the
                    // first dot equals an entry in that manager's list, so goblin.unity3d matches
                    // goblin; nameList follows the manager list order, and a name listed twice is
                    // added twice.
                    switch (loadType)
                    {
                        case LOADTYPE.魔兽:
                            for (int i = 0; i < ShootManager.sManager.monsterList_string.Count; i++)
                            {
                                for (int abI = 0; abI < assetNameList.Length; abI++)
                                {
                                    if (assetNameList[abI].Contains("textures") == false && assetNameList[abI].Contains("texture") == false && assetNameList[abI].Contains("materials") == false && assetNameList[abI].Contains("matrials") == false)
                                    {
                                        // Manifest names are lower case, so an entry with capitals
                                        // in the manager list finds no bundle.
                                        if (assetNameList[abI].Split('.')[0] == ShootManager.sManager.monsterList_string[i])
                                        {
                                            nameList.Add(assetNameList[abI]);
                                        }
                                    }
                                }
                            }
                            break;
                        case LOADTYPE.太空:
                            for (int i = 0; i < GameManager.gm.monsterList_string.Count; i++)
                            {
                                for (int abI = 0; abI < assetNameList.Length; abI++)
                                {
                                    if (assetNameList[abI].Contains("textures") == false && assetNameList[abI].Contains("texture") == false && assetNameList[abI].Contains("materials") == false && assetNameList[abI].Contains("matrials") == false)
                                    {
                                        if (assetNameList[abI].Split('.')[0] == GameManager.gm.monsterList_string[i])
                                        {
                                            nameList.Add(assetNameList[abI]);
                                        }
                                    }
                                }
                            }
                            break;
                        case LOADTYPE.动物:
                            for (int i = 0; i < PlayFruitSpwan.spwan.FruitNameList.Count; i++)
                            {
                                for (int abI = 0; abI < assetNameList.Length; abI++)
                                {
                                    if (assetNameList[abI].Contains("textures") == false && assetNameList[abI].Contains("texture") == false && assetNameList[abI].Contains("materials") == false && assetNameList[abI].Contains("matrials") == false)
                                    {
                                        if (assetNameList[abI].Split('.')[0] == PlayFruitSpwan.spwan.FruitNameList[i])
                                        {
                                            nameList.Add(assetNameList[abI]);
                                        }
                                    }
                                }
                            }
                            break;
                        case LOADTYPE.动物1:
                            for (int i = 0; i < EndlessFruitCreat.spwan.FruitNameList.Count; i++)
                            {
                                for (int abI = 0; abI < assetNameList.Length; abI++)
                                {
                                    if (assetNameList[abI].Contains("textures") == false && assetNameList[abI].Contains("texture") == false && assetNameList[abI].Contains("materials") == false && assetNameList[abI].Contains("matrials") == false)
                                    {
                                        if (assetNameList[abI].Split('.')[0] == EndlessFruitCreat.spwan.FruitNameList[i])
                                        {
                                            nameList.Add(assetNameList[abI]);
                                        }
                                    }
                                }
                            }
                            break;
                        case LOADTYPE.水果:
                            for (int i = 0; i < PlayFruitSpwan.spwan.FruitNameList.Count; i++)
                            {
                                for (int abI = 0; abI < assetNameList.Length; abI++)
                                {
                                    if (assetNameList[abI].Contains("textures") == false && assetNameList[abI].Contains("texture") == false && assetNameList[abI].Contains("materials") == false && assetNameList[abI].Contains("matrials") == false)
                                    {
                                        if (assetNameList[abI].Split('.')[0] == PlayFruitSpwan.spwan.FruitNameList[i])
                                        {
                                            nameList.Add(assetNameList[abI]);
                                        }
                                        else {
                                            // Under 水果 each unmatched name is printed, so one
                                            // bundle can be printed once per list entry it fails
                                            // to match.
                                            print(assetNameList[abI].Split('.')[0]);
                                        }
                                    }
                                }
                            }
                            break;
                        case LOADTYPE.水果1:
                            for (int i = 0; i < EndlessFruitCreat.spwan.FruitNameList.Count; i++)
                            {
                                for (int abI = 0; abI < assetNameList.Length; abI++)
                                {
                                    if (assetNameList[abI].Contains("textures") == false&& assetNameList[abI].Contains("texture") == false && assetNameList[abI].Contains("materials") == false && assetNameList[abI].Contains("matrials") == false)
                                    {
                                        if (assetNameList[abI].Split('.')[0] == EndlessFruitCreat.spwan.FruitNameList[i])
                                        {
                                            nameList.Add(assetNameList[abI]);
                                        }
                                    }
                                }
                            }
                            break;
                        case LOADTYPE.鱼:
                            for (int i = 0; i < PlayFruitSpwan.spwan.FruitNameList.Count; i++)
                            {
                                for (int abI = 0; abI < assetNameList.Length; abI++)
                                {
                                    if (assetNameList[abI].Contains("textures") == false && assetNameList[abI].Contains("texture") == false && assetNameList[abI].Contains("materials") == false && assetNameList[abI].Contains("matrials") == false)
                                    {
                                        if (assetNameList[abI].Split('.')[0] == PlayFruitSpwan.spwan.FruitNameList[i])
                                        {
                                            nameList.Add(assetNameList[abI]);
                                        }
                                    }
                                }
                            }
                            break;
                        case LOADTYPE.鱼1:
                            for (int i = 0; i < EndlessFruitCreat.spwan.FruitNameList.Count; i++)
                            {
                                for (int abI = 0; abI < assetNameList.Length; abI++)
                                {
                                    if (assetNameList[abI].Contains("textures") == false && assetNameList[abI].Contains("texture") == false && assetNameList[abI].Contains("materials") == false && assetNameList[abI].Contains("matrials") == false)
                                    {
                                        if (assetNameList[abI].Split('.')[0] == EndlessFruitCreat.spwan.FruitNameList[i])
                                        {
                                            nameList.Add(assetNameList[abI]);
                                        }
                                    }
                                }
                            }
                            break;
                        case LOADTYPE.塔防:
                            for (int i = 0; i < DefensiveTowerGameManager.us.MonsterNameList.Count; i++)
                            {
                                for (int abI = 0; abI < assetNameList.Length; abI++)
                                {
                                    if (assetNameList[abI].Contains("textures") == false && assetNameList[abI].Contains("texture") == false && assetNameList[abI].Contains("materials") == false && assetNameList[abI].Contains("matrials") == false)
                                    {
                                        if (assetNameList[abI].Split('.')[0] == DefensiveTowerGameManager.us.MonsterNameList[i])
                                        {
                                            nameList.Add(assetNameList[abI]);
                                        }
                                    }
                                }
                            }
                            break;
                        case LOADTYPE.战地:
                            for (int i = 0; i < ShootManager.sManager.monsterList_string.Count; i++)
                            {
                                for (int abI = 0; abI < assetNameList.Length; abI++)
                                {
                                    if (assetNameList[abI].Contains("textures") == false && assetNameList[abI].Contains("texture") == false && assetNameList[abI].Contains("materials") == false && assetNameList[abI].Contains("matrials") == false)
                                    {
                                        if (assetNameList[abI].Split('.')[0] == ShootManager.sManager.monsterList_string[i])
                                        {
                                            nameList.Add(assetNameList[abI]);
                                        }
                                    }
                                }
                            }
                            break;
                        
                        case LOADTYPE.黑洞:
                            for (int i = 0; i < GameManager.gm.monsterList_string.Count; i++)
                            {
                                for (int abI = 0; abI < assetNameList.Length; abI++)
                                {
                                    if (assetNameList[abI].Contains("textures") == false && assetNameList[abI].Contains("texture") == false && assetNameList[abI].Contains("materials") == false && assetNameList[abI].Contains("matrials") == false)
                                    {
                                        if (assetNameList[abI].Split('.')[0] == GameManager.gm.monsterList_string[i])
                                        {
                                            nameList.Add(assetNameList[abI]);
                                        }
                                    }
                                }
                            }
                            break;

                    }
                  
                   
                    
                }

                // At least one bundle has to match, since the run starts with the first name in
                // nameList.
                fileName = nameList[0];

                downloadID1 = 1;


            }


            // Unload(false) frees the manifest bundle but keeps the loaded manifest object, which
            // the later coroutines still use.
            ab1.Unload(false);
            Debug.Log(manifest);
			if (finish != null)
			{
				finish(manifest);
			}
		}
		// Disposed on the error path as well as on success.
		www.Dispose();
	}



    
	/// <summary>
	/// Fetches every dependency of fileName one at a time and passes the resulting array to
	/// loadAsset; a dependency that fails leaves a null slot and the load carries on with the rest.
	/// </summary>
	public IEnumerator LoadDependenceAsset(string fileName, AssetBundleManifest manifest = null, Action<string, AssetBundleManifest, AssetBundle[]> loadAsset = null)
	{
		if (manifest == null)
		{
			yield return null;
		}

		// GetAllDependencies returns direct and indirect dependencies, so a whole chain of shared
		// bundles is loaded before the main bundle.
		string[] dps = manifest.GetAllDependencies(GetLower(fileName));
        foreach(string a in dps){
            print("dps-------------" + a);
        }
		Debug.Log("依赖资源的数目：" + dps.Length);
		AssetBundle[] dpsBundle = new AssetBundle[dps.Length];
        for (var i = 0; i < dpsBundle.Length; i++)
        {
            Debug.Log(dps[i]);

            // Dependencies are looked for in the same server folder as the manifest.
            string dUrl = serverAddress + "/game/a_resource/ar_resource/StreamingAssets/" + assetBundleList + "/" + dps[i];
            // Each dependency is cached by its manifest hash, so only bundles whose content
            // changed are downloaded again.
            using (WWW www = WWW.LoadFromCacheOrDownload(dUrl, manifest.GetAssetBundleHash(dps[i])))
            {
                yield return www;

                // Raised after failed dependencies too, so the progress counter tracks attempts,
                // not successes.
                downloadID += 1;

                print("加载进度：" + downloadID.ToString() + "/" + maxAssetLenth.ToString());

                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError(www.error);
                }
                else
                {
                    dpsBundle[i] = www.assetBundle;
                }
            }
        }

		if (loadAsset != null)
		{
			// Called even when some dependencies failed; the array then holds nulls, which
			// LoadAssetByName skips when unloading.
			loadAsset (fileName, manifest, dpsBundle);
		}
        print("DownloadMain");
	}

    /// <summary>
    /// Instantiates the prefab matching the first name in nameList at the origin, using this
    /// object's local rotation.
    /// </summary>
    public void OpenDownload()
    {
        GameObject npcClone = CloneNPC(nameList[0], transform , new Vector3(0, 0, 0));

    }


    /// <summary>
    /// Finds a loaded prefab whose lower-case name equals the part of _name before the first dot,
    /// then instantiates it at _pos.
    /// </summary>
    public GameObject CloneNPC(string _name, Transform _trans, Vector3 _pos)
    {
        GameObject npcObj = null;
        // The try covers only the search, for example a null _name; a name with no match leaves
        // npcObj null and that null still reaches Instantiate.
        try
        {
            npcObj = Clone.Find(c => GetLower(c.name) == _name.Split('.')[0]);
        }
        catch (Exception ex)
        {

            text.text = ex.Message;
        }



        // _trans only supplies a rotation; the copy is not parented to it.
        return (GameObject)Instantiate(npcObj, _pos, _trans.localRotation);
    }

    public void LoadGameOut()
    {
        StartDownload(3);

    }

    public List<string> nameList = new List<string>();

	/// <summary>
	/// Loads the main bundle, takes its prefab, gives it to the manager chosen by loadType, moves
	/// on to the next name and then unloads this bundle and its dependencies.
	/// </summary>
	public IEnumerator LoadAssetByName(string fileName, AssetBundleManifest manifest = null, AssetBundle[] dpsBundles = null)
	{
		if (manifest == null)
		{
			yield return null;
		}
        
        string url = serverAddress + "/game/a_resource/ar_resource/StreamingAssets/" + assetBundleList + "/" + GetLower(fileName);
        // The URL and hash lookup both use the lower-case name, matching how the manifest stores
        // it.
        using (var www = WWW.LoadFromCacheOrDownload(url, manifest.GetAssetBundleHash(GetLower(fileName))))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
                // A failed main bundle is skipped the same way as a failed manifest, without
                // adding anything to Clone.
                myAssetBundleListNum += 1;
                StartCoroutine(CheckDownloadStart());
            }
            else
            {
                AssetBundle ab = www.assetBundle;
                
                string prefabName = fileName;
                // The prefab name is the bundle name with its extension and any folder part
                // removed: monsters/goblin.unity3d becomes monsters/goblin and then goblin.
                if (prefabName.LastIndexOf('.') >= 0)
                {
                    prefabName = prefabName.Substring(0, prefabName.LastIndexOf('.'));
				}
				if (prefabName.LastIndexOf('/') >= 0)
				{
					prefabName = prefabName.Substring(prefabName.LastIndexOf('/')+1);
				}

                downloadID += 1;
                myAssetBundleListNum+=1;

               
                print("加载进度：" + downloadID.ToString() + "/" + maxAssetLenth.ToString());

				// The prefab inside the bundle must have the same name as the bundle file, or
				// nothing is found.
				GameObject tempObj = ab.LoadAsset<GameObject>(prefabName);

                Clone.Add(tempObj);


                switch (loadType)
                {
                    case LOADTYPE.魔兽:
                        if (isMap == false)
                        {
                            // Before the map step each prefab is stored by its test11112
                            // component; the map bundle itself goes to the other branch.
                            ShootManager.sManager.monsterList_pref.Add(tempObj.GetComponent<test11112>());
                        }
                        else
                        {
                            // The map is created at mapSPos's world position and then parented;
                            // its local rotation and scale are then set from mapRotation and
                            // mapScale.
                            GameObject sceneObj = Instantiate(tempObj, mapSPos.position, Quaternion.identity) as GameObject;
                            sceneObj.transform.parent = mapSPos.parent;
                            sceneObj.transform.localRotation = Quaternion.Euler(mapRotation);
                            sceneObj.transform.localScale = mapScale;
                            // Passing true includes inactive children, so under 魔兽 the whole map
                            // is present but drawn by no renderer and hit by no collider; 战地
                            // leaves them enabled.
                            Renderer[] rs = sceneObj.GetComponentsInChildren<Renderer>(true);
                            Collider[] cs = sceneObj.GetComponentsInChildren<Collider>(true);

                            foreach (Renderer r in rs)
                            {
                                r.enabled = false;
                            }
                            foreach (Collider c in cs)
                            {
                                c.enabled = false;
                            }
                        }
                       
                        break;
                    case LOADTYPE.太空:


                        GameManager.gm.monsterList_pref.Add(tempObj.GetComponent<NpcManager>());
                        break;

                    case LOADTYPE.动物:
                        PlayFruitSpwan.spwan.Fruit.Add(tempObj);
                        break;

                    case LOADTYPE.动物1:
                        EndlessFruitCreat.spwan.Fruit.Add(tempObj);
                        break;

                    case LOADTYPE.水果:
                        PlayFruitSpwan.spwan.Fruit.Add(tempObj);
                        break;

                    case LOADTYPE.水果1:
                        EndlessFruitCreat.spwan.Fruit.Add(tempObj);
                        break;

                    case LOADTYPE.鱼:
                        PlayFruitSpwan.spwan.Fruit.Add(tempObj);
                        break;

                    case LOADTYPE.鱼1:
                        EndlessFruitCreat.spwan.Fruit.Add(tempObj);
                        break;
                    case LOADTYPE.塔防:
                        // Tower-defence prefabs are split by name: a name containing fs goes to
                        // Monsters, any other to BossMonster.
                        if (tempObj.name.Contains("fs"))
                        {
                            DefensiveTowerGameManager.us.Monsters.Add(tempObj);
                        }
                        else
                        {

                            DefensiveTowerGameManager.us.BossMonster.Add(tempObj);
                        }
                        break;

                    case LOADTYPE.黑洞:


                        // A name containing npc goes to CreatAirPlane and any other to Bossnpc,
                        // both stored by their NpcManager component.
                        if (tempObj.name.Contains("npc"))
                        {
                            GameManager.gm.CreatAirPlane.Add(tempObj.GetComponent<NpcManager>());
                        }
                        else {

                            GameManager.gm.Bossnpc.Add(tempObj.GetComponent<NpcManager>());
                        }
                        
                        break;
                    case LOADTYPE.战地:
                        if (isMap == false)
                        {
                            ShootManager.sManager.monsterList_pref.Add(tempObj.GetComponent<test11112>());
                        }
                        else
                        {
                            GameObject sceneObj = Instantiate(tempObj, mapSPos.position, Quaternion.identity) as GameObject;
                            sceneObj.transform.parent = mapSPos.parent;
                            sceneObj.transform.localRotation = Quaternion.Euler(mapRotation);
                            sceneObj.transform.localScale = mapScale;
                        }

                        break;


                }


                // Started before the unloads below; if another name follows, its chain suspends on
                // its first download, so these unloads finish before it fetches any dependency
                // again.
                StartCoroutine(CheckDownloadStart());

                // Unload(false) keeps the prefab already loaded, so the references stored in Clone
                // and the managers stay usable.
                ab.Unload(false);


            }
		}

        if (dpsBundles.Length>0) {
            foreach(AssetBundle a in dpsBundles)
            print("bundle------------" + a);
        }
        // Dependencies are released only after the main prefab is loaded, since the prefab needs
        // them while loading.
        foreach (AssetBundle bundle in dpsBundles)
        {
            if (bundle != null)
                bundle.Unload(false);
        }

		// Measures from the latest DownloadStart, so it reports the time for this one bundle, not
		// the whole run.
		Debug.Log ("本次加载用时：" + (Time.time - time));

	}

    public void LoadEffect()
    {
        // Invoke finds the method by its string name, so renaming LoadEffect1 stops the delayed
        // call without a compile error.
        Invoke("LoadEffect1", 1f);
    }

    void LoadEffect1()
    {
        StartCoroutine(DownloadSound());
    }
    /// <summary>
    /// Plays the clip through the AudioSource on this same GameObject, which has to be present.
    /// </summary>
    IEnumerator DownloadSound()//下载声音的协程
    {
        WWW www = new WWW(serverAddress + "/game/a_resource/ar_resource/AudioList/5387.OGG");
        yield return www;
        Debug.Log("加载完成");

        AudioClip m_downloadClip = www.GetAudioClip();
        GetComponent<AudioSource>().PlayOneShot(m_downloadClip);
    }

    /// <summary>
    /// Destroys each stored prefab and then empties the list, so CloneNPC finds nothing until new
    /// bundles load.
    /// </summary>
    public void DelModel()
    {
        if (Clone.Count > 0)
        {
            for (int i = 0; i < Clone.Count; i++)
            {
                Destroy(Clone[i]);
            }

            Clone.Clear();
        }
    }
  
    /// <summary>
    /// Downloads a bundle without the cache each time; an empty assetName instantiates the bundle's
    /// main asset, any other name that asset.
    /// </summary>
    public IEnumerator NoCacheingDownloadAsset(string url, string assetName)
    {
        using (WWW www = new WWW(url))
        {
            yield return www;
            if (www.error != null)
            {
                // An exception thrown in a coroutine ends that coroutine, so nothing is
                // instantiated after a download error.
                throw new Exception("WWW download had an error:" + www.error);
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

            // Unload the AssetBundles compressed contents to conserve memory
            bundle.Unload(false);

        } // memory is freed from the web stream (www.Dispose() gets called implicitly)
    }

    // Download the asset bundle with version checking support and supports repeatable compression
    public IEnumerator CacheingDownloadAsset(string url, string assetName, int version)
    {
        // The cache has to be ready before LoadFromCacheOrDownload is used, so this waits one
        // frame at a time.
        while (!Caching.ready)
        {
            yield return null;
        }

        using (WWW www = WWW.LoadFromCacheOrDownload(url, version))
        {
            yield return www;
            if (www.error != null)
            {
                throw new Exception("WWW download had an error:" + www.error);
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

            // Unload the AssetBundles compressed contents to conserve memory
            bundle.Unload(false);

        } // memory is freed from the web stream (www.Dispose() gets called implicitly)
    }

    /// <summary>
    /// Fetches a bundle by cache version and loads a GameObject named myObject from it
    /// asynchronously before instantiating it.
    /// </summary>
    private IEnumerator LoadAssetAsync(string url, int version)
    {
        while (!Caching.ready)
            yield return null;

        using (WWW www = WWW.LoadFromCacheOrDownload(url, version))
        {
            yield return www;
            AssetBundle bundle = www.assetBundle;
            AssetBundleRequest request = bundle.LoadAssetAsync("myObject", typeof(GameObject));
            yield return request;

            // The as cast gives null when the loaded asset is not a GameObject.
            GameObject obj = request.asset as GameObject;
            Instantiate(obj);

            // Unload the AssetBundles compressed contents to conserve memory
            bundle.Unload(false);
        } // memory is freed from the web stream (www.Dispose() gets called implicitly)
    }
}
