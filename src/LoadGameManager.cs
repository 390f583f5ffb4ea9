/*
 * Opens mini-games for an Android host app through the UnityPlayer current activity. On start it
 * asks the host whether to enter or exit, then after a second reports ready or exits, depending on
 * what SendEnterOrExit stored. playGame either opens a game marked present in PlayerPrefs or
 * queues it in loadingGameList and starts its download. Opening a game shows its panel, picks its
 * fill texture and loads the scene whose build index is the game number, while Update mirrors load
 * progress into that texture.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class LoadGameManager : MonoBehaviour
{
	public static LoadGameManager lgm;
	public UIPanel[] uiPanel;

	private AsyncOperation async;
	private int process;
	public GameObject loadUI; 
	public UITexture us;
	public UITexture[] usList;
	public Texture2D[] allLogo;
	public List<string> loadingGameList = new List<string>();
	/// <summary>
	/// Expects "gameID,gunType", for example "0,2", and fails on input with no comma.
	/// </summary>
	public void SendEnterOrExit(string _value)
	{
		turnGameID = _value.Split (',') [0];


		PlayerPrefs.SetString ("gunType", _value.Split (',') [1]);

	}
	private string turnGameID;
	/// <summary>
	/// If the host has not called SendEnterOrExit within the one-second wait, turnGameID is still
	/// null, which is not "0", so the app exits.
	/// </summary>
	IEnumerator Start()
	{
		lgm = this;
		yield return new WaitForSeconds(0.1f);
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("unityGetEnterOrExit");
		yield return new WaitForSeconds(1f);
		if (turnGameID == "0") {
			SendAndroidOrIos_Ready ();
		} else {
			SendAndroidOrIos_Exit ();
		}
	}
	void SendAndroidOrIos_Ready()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("UnitySceneReady");
	}
	void SendAndroidOrIos_Exit()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("exitUnity");
	}
	public void ChooseGame()
	{
		SendAndroidOrIos_Ready ();
	}
	/// <summary>
	/// Game "0" is ignored; any other id is either opened or queued for download.
	/// </summary>
	public void playGame(string _gameID)
	{
		if (_gameID != "0")
		{
			if (PlayerPrefs.HasKey ("allGame" + _gameID))
			{

				// Reports the games still downloading as a comma-joined list, e.g. ["3","5"]
				// becomes "3,5".
				if (loadingGameList.Count > 0)
				{
					string gameLoadingBack = string.Empty;
					for (int i = 0; i < loadingGameList.Count; i++) {
						if (i == loadingGameList.Count - 1) {
							gameLoadingBack += loadingGameList [i];
						} else {
							gameLoadingBack = gameLoadingBack + loadingGameList [i] + ",";
						}
					}
					AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
					jo.Call("unityGameLoadingList",gameLoadingBack);
				}


				switch (_gameID) {
				case "1":
					EnterGame1 ();
					break;
				case "2":
					EnterGame2 ();
					break;
				case "3":
					EnterGame3 ();
					break;
				case "4":
					EnterGame4 ();
					break;
				case "5":
					EnterGame5 ();
					break;
				case "6":
					EnterGame6 ();
					break;
				case "7":
					EnterGame7 ();
					break;
				case "8":
					EnterGame8 ();
					break;
				} 

			}
			else
			{

				// Games 1 and 7, and games 2 and 6, are paired; if the partner is already queued,
				// no new download starts and the host just gets a progress of 0.
				bool isL = false;
				if (_gameID == "1") {
					for (int i = 0; i < loadingGameList.Count; i++) {
						if (loadingGameList [i] == "7") {
							isL = true;
							break;
						}
					}
				}
				if (_gameID == "2") {
					for (int i = 0; i < loadingGameList.Count; i++) {
						if (loadingGameList [i] == "6") {
							isL = true;
							break;
						}
					}
				}
				if (_gameID == "7") {
					for (int i = 0; i < loadingGameList.Count; i++) {
						if (loadingGameList [i] == "1") {
							isL = true;
							break;
						}
					}
				}
				if (_gameID == "6") {
					for (int i = 0; i < loadingGameList.Count; i++) {
						if (loadingGameList [i] == "2") {
							isL = true;
							break;
						}
					}
				}
				// The id is appended on every call, before the download branch is chosen.
				loadingGameList.Add (_gameID);
				if (!isL) {
					// Download slots are zero-based, so game "3" uses slot 2.
					DownloadAssetBundle.da.StartDownload (int.Parse (_gameID) - 1);
				} else {
					AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
					jo.Call("unitySendLoadValue", 0.0f,_gameID);
				}
			}
		}
	}
	/// <summary>
	/// Game n shows uiPanel[n-1], uses usList[n-1] as its progress fill, and loads build index n.
	/// </summary>
	public void EnterGame1()
	{
		uiPanel [0].alpha = 1;
		us = usList[0];
		StartCoroutine(loading("1"));
	}
	public void EnterGame2()
	{
		uiPanel [1].alpha = 1;
		us = usList[1];
		StartCoroutine(loading("2"));
	}
	public void EnterGame3()
	{
		uiPanel [2].alpha = 1;
		us = usList[2];
		StartCoroutine(loading("3"));
	}
	public void EnterGame4()
	{
		uiPanel [3].alpha = 1;
		us = usList[3];
		StartCoroutine(loading("4"));
	}
	public void EnterGame5()
	{
		uiPanel [4].alpha = 1;
		us = usList[4];
		StartCoroutine(loading("5"));
	}
	public void EnterGame6()
	{
		uiPanel [5].alpha = 1;
		us = usList[5];
		StartCoroutine(loading("6"));
	}
	public void EnterGame7()
	{
		uiPanel [6].alpha = 1;
		us = usList[6];
		StartCoroutine(loading("7"));
	}
	public void EnterGame8()
	{
		uiPanel [7].alpha = 1;
		us = usList[7];
		StartCoroutine(loading("8"));
	}

	/// <summary>
	/// Unlike EnterGame1–8, this leaves us unchanged, so Update fills whichever texture was set
	/// last.
	/// </summary>
	public void EnterGame(string _sceneID)
	{
		loadUI.SetActive (true);
		StartCoroutine (loading (_sceneID));
	}

	/// <summary>
	/// If parsing fails, async keeps its previous value, and yielding a null async only waits one
	/// frame.
	/// </summary>
	IEnumerator loading(string _sceneID)
	{
		yield return new WaitForSeconds (1f);
		try{
			async = SceneManager.LoadSceneAsync (int.Parse (_sceneID));
		}
		catch (System.Exception ex) {
			Debug.Log (ex);
		}
		yield return async;
	}

	private static Dictionary<string,int> dj;
	void Update () {
		if (async != null) {
			// Progress is cut to whole percent: 0.456 becomes 45 and then a fill of 0.45.
			process=(int)(async.progress*100);
			us.fillAmount = process/100f;
		}
	}

	public void SaveGame()
	{
		PlayerPrefs.SetInt ("resetGame", 0);
	}
}
