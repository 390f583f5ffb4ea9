/*
 * Handlers for the mode-select screen: each method loads the wave-choice or endless scene for one
 * game, or activates a panel. QuitGame calls unitySetEnterOrExit with "1" on the current Android
 * activity, then loads build index 0 one second later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FruitModeShoot : MonoBehaviour
{
    public GameObject ChuangGuan;
    public GameObject WuXian;
	
	/// <summary>
	/// 点击退出按钮
	/// </summary>
	public void QuitGame()
	{
		// Needs the Android player; the using blocks dispose the Java references after the call.
		using (AndroidJavaClass ajClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject ajObject = ajClass.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			ajObject.Call("unitySetEnterOrExit", new object[]{"1"});
		}
		
		// Invoke runs on scaled time, so the 1-second delay stretches if timeScale is below 1.
		Invoke("QuitGame1", 1);
	}
	void QuitGame1()
	{
		SceneManager.LoadScene(0);
		
	}
    public void Wave()
    {
        SceneManager.LoadScene("WaveChoose");
    }
	
    public void Endless()
    {
        SceneManager.LoadScene("EndlessFire");
    }

     public void AnimalsEndless()
    {
        SceneManager.LoadScene("AnimalsEndless");
    }
     public void AnimalsWave()
     {
        SceneManager.LoadScene("AnimalsChoose");
     }

     public void FishWave()
     {
         SceneManager.LoadScene("FishChoose");
     }
     public void FishEndless()
     {
         SceneManager.LoadScene("FishEndlessFire");
     }
    /// <summary>
    /// Panels are only shown here; nothing in this class hides them.
    /// </summary>
    public void IsWave()
    {
        ChuangGuan.SetActive(true);
    }
    public void IsEndless()
    {
        WuXian.SetActive(true);
    }
}
