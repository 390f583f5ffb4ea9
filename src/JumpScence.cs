/*
 * Level-select buttons for three games sharing one script. Level1 to Level5 each check their own
 * UnLock texture and, only if its alpha is exactly 0, store the level index 0 to 4 in PlayerPrefs
 * and load the game's wave scene. GameID picks both the scene and the key: "LevelID" for Fruit,
 * "Level" for Animals, "Levelid" for Fish; any other GameID loads nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class JumpScence : MonoBehaviour
{

    public GameObject Level;

    public int ID;
    public int Scroe;
    public UITexture UnLock;
    public UITexture UnLock1;
    public UITexture UnLock2;
    public UITexture UnLock3;
    public UITexture UnLock4;

   public UILabel PassWave;
   public UILabel PassWave1;
   public UILabel PassWave2;
   public UILabel PassWave3;
   public UILabel PassWave4;
   public string GameID;
    
    public void Start()
    {
        
    }
    public void Level1()
    {
        print("sdfsdfds");
       
        // Any nonzero alpha, even a partly faded one, blocks the button.
        if (UnLock.alpha == 0)
        {
            if (GameID == "Fruit")
            {
                // PlayerPrefs keys are case-sensitive, so "LevelID" and "Levelid" are separate
                // entries; for example Level3 with GameID "Fish" writes Levelid = 2.
                PlayerPrefs.SetInt("LevelID", 0);
                SceneManager.LoadScene("Play");
            }
            else if (GameID == "Animals")
            {
                PlayerPrefs.SetInt("Level", 0);
                SceneManager.LoadScene("AnimalsWave");
            }
            else if (GameID == "Fish")
            {
                PlayerPrefs.SetInt("Levelid", 0);
                SceneManager.LoadScene("FishWave");
            }
        }
    }
    /// <summary>
    /// Same pattern as Level1, gated by UnLock1 and storing index 1.
    /// </summary>
    public void Level2()
    {
        if (UnLock1.alpha == 0)
        {
            if (GameID == "Fruit")
            {
                PlayerPrefs.SetInt("LevelID", 1);
                SceneManager.LoadScene("Play");
            }
            else if (GameID == "Animals")
            {
                PlayerPrefs.SetInt("Level", 1);
                SceneManager.LoadScene("AnimalsWave");
            }
            else if (GameID == "Fish")
            {
                PlayerPrefs.SetInt("Levelid", 1);
                SceneManager.LoadScene("FishWave");
            }
        }
    }

    /// <summary>
    /// Gated by UnLock2, storing index 2.
    /// </summary>
    public void Level3()
    {
        if (UnLock2.alpha == 0)
        {
            if (GameID == "Fruit")
            {
                PlayerPrefs.SetInt("LevelID", 2);
                SceneManager.LoadScene("Play");
            }
            else if (GameID == "Animals")
            {
                PlayerPrefs.SetInt("Level", 2);
                SceneManager.LoadScene("AnimalsWave");
            }
            else if (GameID == "Fish")
            {
                PlayerPrefs.SetInt("Levelid", 2);
                SceneManager.LoadScene("FishWave");
            }
        }
    }

    /// <summary>
    /// Gated by UnLock3, storing index 3.
    /// </summary>
    public void Level4()
    {
        if (UnLock3.alpha == 0)
        {
            if (GameID == "Fruit")
            {
                PlayerPrefs.SetInt("LevelID", 3);
                SceneManager.LoadScene("Play");
            }
            else if (GameID == "Animals")
            {
                PlayerPrefs.SetInt("Level", 3);
                SceneManager.LoadScene("AnimalsWave");
            }
            else if (GameID == "Fish")
            {
                PlayerPrefs.SetInt("Levelid", 3);
                SceneManager.LoadScene("FishWave");
            }
        }
    }

    /// <summary>
    /// Gated by UnLock4, storing index 4; each UnLock field number is one below its level number.
    /// </summary>
    public void Level5()
    {
        if (UnLock4.alpha == 0)
        {
            if (GameID == "Fruit")
            {
                PlayerPrefs.SetInt("LevelID", 4);
                SceneManager.LoadScene("Play");
            }
            else if (GameID == "Animals")
            {
                PlayerPrefs.SetInt("Level", 4);
                SceneManager.LoadScene("AnimalsWave");
            }
            else if (GameID == "Fish")
            {
                PlayerPrefs.SetInt("Levelid", 4);
                SceneManager.LoadScene("FishWave");
            }
        }
    }
}
