/*
 * Turns text packets passed to eee into input for the game selected by gameType. Packets holding a
 * comma carry two joystick readings, which are normalized into x and y and switch movement on;
 * Update then steers obj1 in that direction each frame, clamps it to a rectangle and copies its
 * position onto obj. Single-letter packets are forwarded to the static manager of the selected
 * game, usually choosing between an in-game action and a scene change from its win or game-over
 * flags. The pause methods show or hide a per-game panel and stop or restart Time.timeScale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 蓝牙数据接收脚本
/// </summary>
public class ReciveBluetooth : MonoBehaviour
{
    public UILabel text;
    /// <summary>
    /// Holds the most recent comma packet as received, before parsing.
    /// </summary>
    private string tempDate = string.Empty;
    private string tempDate1 = string.Empty;
    /// <summary>
    /// Receives obj1's world position at the end of every Update; while this is null, Update skips
    /// all movement.
    /// </summary>
    public Transform obj;
    /// <summary>
    /// The transform that eee's packets actually steer; it is reset to the local origin by "o"/"p"
    /// packets and clamped in Update.
    /// </summary>
    public Transform obj1;
    /// <summary>
    /// Used only by Shoot111, so it must be assigned for 太空守卫 and 黑洞, whose "a" packets shoot
    /// through it while the win check reads GameManager.gm.
    /// </summary>
    public GameManager gm11;
    /// <summary>
    /// Only "Fruit", "Fish" and "Animals" lead anywhere; for the 水果作战 types, any other value makes
    /// the scene-change paths load nothing.
    /// </summary>
    public string GameID;

    public enum GAMETYPE
    {
        魔兽追猎,
        太空守卫,
        水果作战,
        数字,
        水果作战1,
        塔防,
        战地,
        黑洞
    }
    /// <summary>
    /// Every branch in eee and the pause methods is keyed on this; 数字 has no branch at all, so for
    /// it commands do nothing and the pause methods only change Time.timeScale.
    /// </summary>
    public GAMETYPE gameType;//指定游戏类型
    public bool isShoot;
    void Start()
    {
    }

    /// <summary>
    /// 当前的数据包
    /// </summary>
    public void eee(string _data)
    {
         
        // Substring match, so any packet containing these letters recenters obj1 and stops
        // movement. Because the comma check below is a separate if that runs afterwards, a packet
        // holding both a letter and a comma ends with movement on again.
        if (_data.Contains("o")||_data.Contains("p"))
        {
            obj1.transform.localPosition = new Vector3(0, 0, 0);
            isMove = false;
        }
        // The packet is read as "Y,X": field 0 goes to Y and field 1 to X. A packet with fewer
        // than two fields, or a non-numeric field, makes Split/float.Parse throw, and none of the
        // letter checks below run for it.
        if (_data.Contains(",")) {
            tempDate = _data;
            X = float.Parse(_data.Split(',')[1]);
            Y = float.Parse(_data.Split(',')[0]);

            #region    //新版 这一块  求相对原点的x，y距离
            // Maps a raw reading with 512 as centre onto -1..1. Below centre: X = 256 gives a =
            // 0.5 and x = -0.5; X = 512 gives x = 0. When X is 0, a is 0, so x is not assigned and
            // keeps its value from the previous packet.
            if (X<=512)
            {
                float a = X / 512f;
                if (a!=0)
                {
                    x = -(1f - a);
                }
            }
            else
            {
                // Above centre the divisor is 511, so X = 1023 gives x = 1 and X = 768 gives about
                // 0.501.
                float a = (X - 512f) / 511f;
                x = a;
            }

            // Same mapping as for X, with the same rule that a reading of 0 leaves y unchanged.
            if (Y <= 512)
            {
                float a = Y / 512f;
                if (a!=0)
                {
                    y = -(1f - a);
                }
            }
            else
            {
                float a = (Y - 512f) / 511f;
                y = a;
            }               
            // Movement stays on after this packet until an "o"/"p" packet arrives; Update keeps
            // moving obj1 with the last x and y.
            isMove = true;
#endregion

        }
        // The letter commands are exact string matches, each in its own if, so exactly one block
        // can run for a given packet and the selected game decides the handler.
        if (_data =="a")
        {
           
            // When the win flag is set, "a" confirms the win instead of firing.
            if (gameType == GAMETYPE.太空守卫)
            {
                if (GameManager.gm.isWin)
                {
                    GameManager.gm.WinGame();
                }
                else
                {
                    Shoot111();
                }
               
            }
            if (gameType==GAMETYPE.魔兽追猎)
            {
                if (ShootManager.sManager.isWin)
                {
                    ShootManager.sManager.WinGame();
                }
                else
                {
                    ShootManager.sManager.Shoot();
                }

            }
            if (gameType == GAMETYPE.水果作战)
            {
                EndlessUi.us.Shexian();//射线功能
            }
            if (gameType == GAMETYPE.水果作战1)
            {
                PlayFruitUIStaict.us.Shexian();//射线功能
            }
            if (gameType==GAMETYPE.战地)
            {
                if (ShootManager.sManager.isWin)
                {
                    ShootManager.sManager.WinGame();
                }
                else
                {
                    ShootManager.sManager.Shoot();
                }
            }
            if (gameType == GAMETYPE.黑洞)
            {
                if (GameManager.gm.isWin)
                {
                    GameManager.gm.WinGame();
                }
                else
                {
                    Shoot111();
                }
            }
            // Once the tower game is over, "a" reloads the "Tower_Defence" scene instead of
            // shooting.
            if (gameType == GAMETYPE.塔防)
            {
                if (DefensiveTowerGameManager.us.IsOver)
                {
                    SceneManager.LoadScene("Tower_Defence");
                }
                else
                {
                    DefensiveTowerGameManager.us.Shoot();
                }
            }
        }
        // "b" leaves the game when it has ended and otherwise calls the game's RecordAmmo, Loaded
        // or ChangBullet.
        if (_data == "b")
        {
            
            if (gameType==GAMETYPE.太空守卫)
            {
                if (GameManager.gm.isGameOver || GameManager.gm.isWin)
                {
                    GameManager.gm.OpenChooseLevel();
                }
                else
                {
                    GameManager.gm.RecordAmmo();
                }
            }
            if (gameType==GAMETYPE.魔兽追猎)
            {
                if (ShootManager.sManager.isGameOver || ShootManager.sManager.isWin)
                {

                    SceneManager.LoadScene("msLoading");
                }
                else
                {
                    ShootManager.sManager.RecordAmmo();
                }
            }
            if (gameType == GAMETYPE.水果作战)
            {
                // All three conditions must hold to leave the scene; in any other state "b" calls
                // Loaded instead.
                if (!EndlessFruitCreat.spwan.isMove && !EndlessFruitCreat.spwan.isSpwan && EndlessUi.us.isOver)
                {
                    // GameID picks which scene to return to; the same three-way choice is repeated
                    // for 水果作战1 and in ExitGame_pause.
                    if (GameID == "Fruit")
                    {
                        SceneManager.LoadScene("Fruit");
                    }
                    else if (GameID == "Fish")
                    {
                        SceneManager.LoadScene("FishInfer");
                    }
                    else if (GameID == "Animals")
                    {
                        SceneManager.LoadScene("AnimalsInfer");
                    }
                }
                else
                {
                    EndlessFruitChang.us.Loaded();
                }                
            }
            if (gameType == GAMETYPE.水果作战1)
            {
                if (PlayFruitUIStaict.us.PlayUnLock)
                {
                    if (GameID == "Fruit")
                    {
                        SceneManager.LoadScene("Fruit");
                    }
                    else if (GameID == "Fish")
                    {
                        SceneManager.LoadScene("FishInfer");
                    }
                    else if (GameID == "Animals")
                    {
                        SceneManager.LoadScene("AnimalsInfer");
                    }
                }
                else
                {
                    FruitChangColor.us.Loaded();
                }
            }
            if (gameType == GAMETYPE.战地)
            {
                if (ShootManager.sManager.isGameOver || ShootManager.sManager.isWin)
                {
                    
                    SceneManager.LoadScene("zdLoading");
                }
                else
                {
                    ShootManager.sManager.RecordAmmo();
                }
            }
            if (gameType == GAMETYPE.黑洞)
            {
                if (GameManager.gm.isGameOver || GameManager.gm.isWin)
                {
                   
                    // Build index 0, the first scene in the build settings, is the exit target for
                    // both 黑洞 and 塔防.
                    SceneManager.LoadScene(0);
                }
                else
                {
                    GameManager.gm.RecordAmmo();
                }
            }
            if (gameType == GAMETYPE.塔防)
            {
                if (DefensiveTowerGameManager.us.IsOver)
                {
                    SceneManager.LoadScene(0);
                }
                else
                {
                    DefensiveTowerGameManager.us.ChangBullet();
                }
            }
        }
        // "c" has no branch for the two 水果作战 types, so it does nothing there.
        if (_data == "c")
        {
            
            if (gameType==GAMETYPE.太空守卫)
            {
                GameManager.gm.BigSkill();
            }
            if (gameType == GAMETYPE.魔兽追猎)
            {
                ShootManager.sManager.BigSkill();
            }
            if (gameType == GAMETYPE.战地)
            {
                ShootManager.sManager.BigSkill();
            }
            if (gameType == GAMETYPE.黑洞)
            {
                GameManager.gm.BigSkill();
            }
            if (gameType == GAMETYPE.塔防)
            {
                DefensiveTowerGameManager.us.ElectricTower();
            }
        }
        // "d" has no branch for 塔防.
        if (_data == "d")
        {
            
            if (gameType==GAMETYPE.太空守卫)
            {
                GameManager.gm.StartSkill();
            }
            if (gameType==GAMETYPE.魔兽追猎)
            {
                ShootManager.sManager.ChangeGun();
            }
            if (gameType == GAMETYPE.水果作战)
            {
                EndlessFruitChang.us.ChangFire();
            }
            if (gameType == GAMETYPE.水果作战1)
            {
                FruitChangColor.us.ChangFire();
            }
            if (gameType == GAMETYPE.战地)
            {
                ShootManager.sManager.ChangeGun();
            }
            if (gameType == GAMETYPE.黑洞)
            {
                GameManager.gm.StartSkill();
            }
        }
        if (_data == "e")
        {
            
            if (gameType==GAMETYPE.太空守卫)
            {
                GameManager.gm.OpenDef();
            }
            if (gameType == GAMETYPE.魔兽追猎)
            {
                ShootManager.sManager.OpenDef();
            }
            if (gameType == GAMETYPE.水果作战)
            {
                EndlessFruitChang.us.Bisha();//必杀技
            }
            if (gameType == GAMETYPE.水果作战1)
            {
                FruitChangColor.us.Bisha();//必杀技
            }
            if (gameType == GAMETYPE.战地)
            {
                ShootManager.sManager.OpenDef();
            }
            if (gameType == GAMETYPE.黑洞)
            {
                GameManager.gm.OpenDef();
            }
            if (gameType == GAMETYPE.塔防)
            {
                DefensiveTowerGameManager.us.FireTower();
            }
        }
        // "h" reaches every game type except 数字, each with its own handler.
        if (_data == "h")
        {
            if (gameType==GAMETYPE.太空守卫)
            {
                GameManager.gm.ReHP();
            }
            if (gameType == GAMETYPE.魔兽追猎)
            {
                ShootManager.sManager.ReHP();
            }
            if (gameType == GAMETYPE.水果作战)
            {
                EndlessFruitChang.us.Slowdown();
            }
            if (gameType == GAMETYPE.水果作战1)
            {
                FruitChangColor.us.Slowdown();
            }
            if (gameType == GAMETYPE.战地)
            {
                ShootManager.sManager.ReHP();
            }
            if (gameType == GAMETYPE.黑洞)
            {
                GameManager.gm.ReHP();
            }
            if (gameType == GAMETYPE.塔防)
            {
                DefensiveTowerGameManager.us.BowTower();
            }
        }
        // "j" has no branch for 塔防.
        if (_data == "j")
        {
            if (gameType==GAMETYPE.太空守卫)
            {
                GameManager.gm.StopMachineGun();
            }
            if (gameType ==GAMETYPE.魔兽追猎)
            {
                ShootManager.sManager.StopMachineGun();
            }
            if (gameType==GAMETYPE.水果作战)
            {
                EndlessUi.us.HoldUp();
            }
            if (gameType == GAMETYPE.水果作战1)
            {
                PlayFruitUIStaict.us.HoldUp();
            }
            if (gameType == GAMETYPE.战地)
            {
                ShootManager.sManager.StopMachineGun();
            }
            if (gameType == GAMETYPE.黑洞)
            {
                GameManager.gm.StopMachineGun();
            }
        }
    }
    /// <summary>
    /// 暂停界面ui
    /// </summary>
    public UIPanel pauseUI;
    public RawImage PauseImage;
    public Image image;

    /// <summary>
    /// Each game shows its pause panel its own way: NGUI panels by alpha, and the RawImage or Image
    /// by scaling from zero to one.
    /// </summary>
    public void OpenPauseUI()
    {

        if (gameType==GAMETYPE.太空守卫)
        {
            pauseUI.alpha = 1;
        }
        if (gameType == GAMETYPE.魔兽追猎)
        {
            pauseUI.alpha = 1;
        }
        if (gameType == GAMETYPE.水果作战)
        {
            PauseImage.rectTransform.localScale = new Vector3(1, 1, 1);
        }
        if (gameType == GAMETYPE.水果作战1)
        {
            PauseImage.rectTransform.localScale = new Vector3(1, 1, 1);
        }
        if (gameType == GAMETYPE.塔防)
        {
            image.rectTransform.localScale = new Vector3(1, 1, 1);
        }
        if (gameType == GAMETYPE.黑洞)
        {
            pauseUI.alpha = 1;
        }
        if (gameType == GAMETYPE.战地)
        {
            pauseUI.alpha = 1;
        }
        // Setting Time.timeScale to 0 also makes Time.deltaTime zero, so the obj1 movement in
        // Update stops while paused.
        Time.timeScale = 0;
     }
    public void ClosePauseUI()
    {
        // Time is restarted before hiding the panel; ClosePauseUI is the only shown place that
        // restores timeScale besides ExitGame_pause.
        Time.timeScale = 1;
        if (gameType == GAMETYPE.太空守卫)
        {
            pauseUI.alpha = 0;
        }
        if (gameType == GAMETYPE.魔兽追猎)
        {
            pauseUI.alpha = 0;
        }
        if (gameType == GAMETYPE.水果作战)
        {
            PauseImage.rectTransform.localScale = new Vector3(0, 0, 0);            
        }
        if (gameType == GAMETYPE.水果作战1)
        {
            PauseImage.rectTransform.localScale = new Vector3(0, 0, 0);
        }
        if (gameType == GAMETYPE.塔防)
        {
            image.rectTransform.localScale = new Vector3(0, 0, 0);
        }
        if (gameType == GAMETYPE.黑洞)
        {
            pauseUI.alpha = 0;
        }
        if (gameType == GAMETYPE.战地)
        {
            pauseUI.alpha = 0;
        }
    }
    /// <summary>
    /// 退出游戏
    /// </summary>
    public void ExitGame_pause()
    {
        // Time.timeScale is global and survives scene loads, so it is reset here before leaving
        // the scene; otherwise the next scene would start frozen after OpenPauseUI.
        Time.timeScale = 1;
        print("=========");
        if (gameType == GAMETYPE.太空守卫)
        {
            GameManager.gm.OpenChooseLevel();
        }
        if (gameType == GAMETYPE.魔兽追猎)
        {
            SceneManager.LoadScene("msLoading");
        }
        if (gameType == GAMETYPE.水果作战)
        {
            if (GameID=="Fruit")
            {
                SceneManager.LoadScene("Fruit");
            }
            else if (GameID =="Fish")
            {
                SceneManager.LoadScene("FishInfer");
            }
            else if (GameID =="Animals")
            {
                SceneManager.LoadScene("AnimalsInfer");
            }
        }
        if (gameType == GAMETYPE.水果作战1)
        {
            
            if (GameID =="Fruit")
            {
                SceneManager.LoadScene("Fruit");
            }
           
            else if (GameID =="Fish")
            {
                SceneManager.LoadScene("FishInfer");
            }
           
            else if (GameID =="Animals")
            {
                SceneManager.LoadScene("AnimalsInfer");
            }
        }
        if (gameType == GAMETYPE.塔防)
        {
            SceneManager.LoadScene(0);
        }
        if (gameType == GAMETYPE.黑洞)
        {
            SceneManager.LoadScene(0);
        }
        if (gameType == GAMETYPE.战地)
        {
            SceneManager.LoadScene("zdLoading");
        }
    }
    /// <summary>
    /// 发射子弹
    /// </summary>
    private void Shoot111()
    {
        // Skips the shot once gm11 reports game over, without any win or other check.
        if (gm11.isGameOver)
        {
            return;
        }
        gm11.Shoot();
    }

    #region//操作摇杆

    /// <summary>
    /// Raw joystick readings as parsed from the last comma packet.
    /// </summary>
    private float X;
    private float Y;
    /// <summary>
    /// Normalized direction in the range -1..1, read by Update as the steering offset.
    /// </summary>
    private float x;
    private float y;
    private bool isMove;
    void Update()
    {
        
        #region//模拟器
        // A keyboard shortcut that acts on GameManager.gm whatever gameType is set: it restarts
        // through the ResetGame coroutine after game over and shoots otherwise. It runs before the
        // obj null check.
        if (Input.GetKeyDown(KeyCode.Y))
        {
            if (GameManager.gm.isGameOver)
            {
                StartCoroutine(GameManager.gm.ResetGame());
            }
            else
            {
                GameManager.gm.Shoot();
            }
        }
        if (obj==null)
        {
            return;
        }
        if (isMove)
        {
            // Aims obj1 at a point offset by (x, y) from its own position, so only the direction
            // of the stick matters, not how far it is pushed.
            obj1.LookAt(new Vector3(obj1.position.x+x, obj1.position.y+y, 0));
            // Moves along obj1's new forward axis at a fixed 0.3 world units per second.
            obj1.Translate(Vector3.forward * 0.3f * Time.deltaTime);
            // Clamps the local position to x in -600..600 and y in -326..326, forcing local z to 0
            // whenever a clamp applies.
            if (obj1.localPosition.y < -326)
            {
                obj1.localPosition = new Vector3(obj1.localPosition.x, -326, 0);
            }
            else if (obj1.localPosition.y > 326)
            {
                obj1.localPosition = new Vector3(obj1.localPosition.x, 326, 0);
            }
            if (obj1.localPosition.x < -600)
            {
                obj1.localPosition = new Vector3(-600, obj1.localPosition.y, 0);
            }
            else if (obj1.localPosition.x > 600)
            {
                obj1.localPosition = new Vector3(600, obj1.localPosition.y, 0);
            }
        }
        #endregion
        // Runs every frame while obj is set, even when movement is off, so obj follows resets made
        // by "o"/"p" packets.
        obj.position = obj1.position;
    }

    public void SaveGame()
    {
        // Stores 0 under the PlayerPrefs key "resetGame".
        PlayerPrefs.SetInt("resetGame", 0);

    }
    #endregion

}
