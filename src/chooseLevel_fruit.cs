/*
 * Shows a level's saved best score, read from PlayerPrefs under myName followed by myID. It hides
 * the lock texture by zeroing its alpha; levels with no saved key stay as they are.
 */
using UnityEngine;

public class chooseLevel_fruit : MonoBehaviour {
    public int myID;
    public string myName;
    public int score;
    public UILabel scoreText;
    public UITexture unlock;
	// Use this for initialization
	void Start () {
        if (!PlayerPrefs.HasKey(myName + myID.ToString()))
        {
            
        }
        else
        {
            score = PlayerPrefs.GetInt(myName + myID.ToString());
            scoreText.text = score.ToString();
            unlock.color = new Color(255,255,255,0);
        }
    }
}
