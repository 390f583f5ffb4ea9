/*
 * Drives one button of the level picker. A level is unlocked when PlayerPrefs holds
 * levelKey+levelID ("mlevel" for monster hunt, "zlevel" for the battlefield), and the stored star
 * count from 0 to 3 sets the star fill. Level 1 is always unlocked, because its key is seeded with
 * 0 stars. QuitGame tells the host through unitySetEnterOrExit and goes back to scene 0 one second
 * later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MsChooseUI : MonoBehaviour
{
	public UITexture starList;
	public GameObject lockObj;
	public int levelID;
	public GameObject starBG;
	private bool isLock = true;
	public string levelName;
	public string levelKey = "mlevel";
	void Start ()
	{
		if (!PlayerPrefs.HasKey (levelKey + "1")) {
			PlayerPrefs.SetInt (levelKey + "1", 0);
		}
		if (!PlayerPrefs.HasKey (levelKey + levelID.ToString ())) {
			isLock = true;
			starBG.SetActive (false);
			lockObj.SetActive (true);
		} else {
			isLock = false;
			starBG.SetActive (true);
			lockObj.SetActive (false);
			Init (PlayerPrefs.GetInt (levelKey + levelID.ToString ()));
		}
	}
	
	public void ChooseLevel ()
	{
		if (isLock) {
			return;
		}
		SceneManager.LoadScene (levelName);
	}

	/// <summary>
	/// With 2 stars, 0.669 of the three-star strip is filled; values outside 0–3 leave the fill
	/// unchanged.
	/// </summary>
	public void Init (int _star)
	{
		if (_star == 1) {
			starList.fillAmount = 0.338f;
		} else if (_star == 2) {
			starList.fillAmount = 0.669f;
		} else if (_star == 3) {
			starList.fillAmount = 1f;
		} else if (_star == 0) {
			starList.fillAmount = 0;
		}
	}

	public void QuitGame ()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("unitySetEnterOrExit","1");
		jo.Dispose();
		jc.Dispose();
		
		Invoke ("QuitGame1", 1f);
	}
	
	void QuitGame1 ()
	{
		SceneManager.LoadScene (0);
	}
}
