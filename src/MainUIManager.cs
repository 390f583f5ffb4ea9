/*
 * Loads scene 1 while a slider shows the progress. The scanner callbacks send the scanned data to
 * the host's StartToConnect, show it on the "ab" label, show the loading UI and start the load.
 * StartGame starts the same load after one second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
public class MainUIManager : MonoBehaviour {
	private AsyncOperation async;
	private int process;
	public GameObject loadUI; 
	public UISlider us;
	void Start () {
	}
	public void StartLoad()
	{
		loadUI.SetActive (true);

	}
	void Update () {
		if (async != null) {
			process=(int)(async.progress*100);
			us.value = process/100f;
		}
	}
	IEnumerator loading()
	{
		async = SceneManager.LoadSceneAsync (1);
		yield return async;
	}
	public void ExitGame()
	{
		Application.Quit();
	}

	public void eee()
	{

	}

	void onScannerMessage(string data) {  
		Debug.Log("EasyCodeScannerExample - onScannerMessage data=:" +data);

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");



		string resultData = jo.Call<string>("StartToConnect",data);

		GameObject.Find("ab").GetComponent<UILabel>().text = data;
		loadUI.SetActive (true);

		StartGame1 ();
	}  
	public void StartGame(string _t)
	{
		// _t is ignored, and Invoke finds StartGame1 by name, so renaming that method would stop
		// this without an error.
		Invoke ("StartGame1",1.0f);
}
	void StartGame1()
	{
	StartCoroutine(loading());
	}
	void onScannerEvent(string eventStr) {  
		Debug.Log("EasyCodeScannerExample - onScannerEvent:" +eventStr);  
	}  
	void onDecoderMessage(string data) {  
		Debug.Log("EasyCodeScannerExample - onDecoderMessage data:" +data);  
	}  
}
