/*
 * Runs four skill gauges, the Images Xuli to Xuli3, which drain every frame while
 * PlayFruitUIStaict.us.isShoot is true. A skill method only acts once its gauge is empty, and
 * Update then runs the timed effect while holding that gauge at 1, so it must drain again before
 * reuse. Bisha stops spawning for 4 seconds, Slowdown sets Time.timeScale to 0.3 for 3 real
 * seconds, ChangFire swaps ACOG_Sight for Gun for 10 seconds, and Strokes sets StrokesFraction to
 * 2 for 5 seconds. The methods ending in 1 only show a prompt chosen by deviceTypeID and hide
 * every prompt 7 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class FruitChangColor : MonoBehaviour
{
    /// <summary>
    /// Gauge order: Xuli gates Bisha, Xuli1 Slowdown, Xuli2 ChangFire and Xuli3 Strokes; all start
    /// full at 1 in Start.
    /// </summary>
    public Image Xuli;
    public Image Xuli1;
    public Image Xuli2;
    public Image Xuli3;
    public float timer;
    public bool isBisha = false;//是否开启必杀技
    float timer111;
    /// <summary>
    /// Set in Start, so it stays null for any script that reads it before this Start has run.
    /// </summary>
    public static FruitChangColor us;


    public GameObject bd;

    float timer1;
    float ResTime;
    public GameObject Gun;
    public GameObject ACOG_Sight;
    public bool MinFire = true;//小枪

    bool isTimeput = false;//是否开启慢速
    public bool cooling;//必杀技
    public bool slowdown;//慢速
    public bool firechang;//快速
    public bool IsCounldBtn;//是否可以开启技能
    public bool IsStrokes;//是否可以击打

    public GameObject Promt;
    public GameObject Promt1;
    public GameObject Promt2;
    public GameObject Promt3;
    public GameObject Promt4;
    public GameObject Promt5;
    public GameObject Promt6;
    public GameObject Promt7;
    public GameObject Promt8;
    public GameObject Snow_eff;
    void Start()
    {
        // GameObject.Find only sees active objects; with no active "BD" it returns null and the
        // .gameObject access throws.
        bd = GameObject.Find("BD").gameObject;
        us = this;
        isBisha = false;
        Xuli.fillAmount = 1;
        Xuli1.fillAmount = 1;
        Xuli2.fillAmount = 1;
        Xuli3.fillAmount = 1;
    }
    float _Timer;
    public string GameID;
    void Update()
    {
        if(!IsStrokes)
        {
        }
        if(MinFire == false)
        {
            // Counted in scaled time, so a Slowdown during this skill stretches it: 10 seconds at
            // timeScale 0.3 would take about 33 real seconds.
            _Timer += Time.deltaTime;
            Xuli2.fillAmount = 1;
            firechang = false;
            if(_Timer > 10)
            {
                MinFire = true;
                ACOG_Sight.SetActive(true);
                Gun.SetActive(false);
                _Timer = 0;
            }
        }
        if(isTimeput)
        {
            // Unscaled time is needed because timeScale is 0.3 here; with deltaTime the 3-second
            // window would last 10 real seconds.
            ResTime += Time.unscaledDeltaTime;
            Xuli1.fillAmount = 1;
            slowdown = false;
            if (ResTime > 3.0f)
            {
                Time.timeScale = 1.0f;
                ResTime = 0;
                isTimeput = false;
            }
        }
        if (PlayFruitUIStaict.us.isShoot)
        {
            timer += Time.deltaTime;
            if(timer >= 0)
            {
                // Steps are per frame, not per second, so drain speed follows frame rate: at 60
                // fps Xuli empties after about 1112 frames (18.5 s) and Xuli3 after about 834
                // frames (14 s). Image clamps fillAmount to 0..1, so the gauges stop at exactly 0,
                // which is what the skill methods test for.
                Xuli.fillAmount -= 0.0009f;
                Xuli1.fillAmount -= 0.0010f;
                Xuli2.fillAmount -= 0.0011f;
                Xuli3.fillAmount -= 0.0012f;
            }
        }
        if(isBisha)
        {
            timer111 += Time.deltaTime;
            Xuli.fillAmount = 1;
            cooling = false;
            if (timer111 >= 4.0f)
            {
                Snow_eff.SetActive(false);
                // Turns spawning back on; Bisha turned it off, which also freezes existing fruit
                // through FruitDes.
                PlayFruitSpwan.spwan.isSpwan = true;
                isBisha = false;
                timer111 = 0;
            }

        }
    }
    void StrokesCooling()
    {
        print("------");
        // Runs 5 scaled seconds after Strokes; restores StrokesFraction from 2 to 1 and refills
        // Xuli3.
        PlayFruitUIStaict.us.StrokesFraction = 1;
        Xuli3.fillAmount = 1;
    }
    public void Bisha()
    {
        if (Xuli.fillAmount == 0)
        {
            PlayFruitUIStaict.us._audio.PlayOneShot(PlayFruitUIStaict.us.impact[4]);
            PlayFruitSpwan.spwan.isSpwan = false;
            Snow_eff.SetActive(true);
            cooling = false;
            isBisha = true;
        }
    }
    /// <summary>
    /// Device type "0" and "1" show different prompt objects and any other ID shows nothing.
    /// Because ClosePromt hides all nine prompts, a pending Invoke from an earlier click can close
    /// a newer prompt before its own 7 seconds pass.
    /// </summary>
    public void Bisha1()//必杀技
    {
        if(PlayFruitUIStaict.us.deviceTypeID == "0")
        {
            print("请使用高配枪");
            Promt2.SetActive(true);
            Invoke("ClosePromt",7f);
            
        }
        else if(PlayFruitUIStaict.us.deviceTypeID == "1")
        {
            Promt6.SetActive(true);
            Invoke("ClosePromt", 7f);
        }
    }
   
    public void Slowdown()
    {
        if (Xuli1.fillAmount == 0)
        {
            isTimeput = true;
            // The whole game slows, including the deltaTime-based timers in Update and the spawn
            // countdown in PlayFruitSpwan.
            Time.timeScale = 0.3f;
            slowdown = false;

        }
    }
    public void Slowdown1()//慢速
    {
        if (PlayFruitUIStaict.us.deviceTypeID == "0")
        {
            print("请使用高配枪");
            Promt3.SetActive(true);
            Invoke("ClosePromt", 7f);
        }
        else if (PlayFruitUIStaict.us.deviceTypeID == "1")
        {
            Promt7.SetActive(true);
            Invoke("ClosePromt", 7f);
        }
    }
    public void ZhuangDan()//装弹
    {
        if(PlayFruitUIStaict.us.deviceTypeID == "0")
        {
            print("请使用高配枪");
            Promt8.SetActive(true);
            Invoke("ClosePromt", 7f);
        }
        else if(PlayFruitUIStaict.us.deviceTypeID == "1")
        {
            Promt8.SetActive(true);
            Invoke("ClosePromt", 7f);
        }
    }
    /// <summary>
    /// Hides every prompt at once, whichever one was opened.
    /// </summary>
    void ClosePromt()
    {
        Promt.SetActive(false);
        Promt1.SetActive(false);
        Promt2.SetActive(false);
        Promt3.SetActive(false);
        Promt4.SetActive(false);
        Promt5.SetActive(false);
        Promt6.SetActive(false);
        Promt7.SetActive(false);
        Promt8.SetActive(false);
    }
    public void ChangFire()
    {
        if(Xuli2.fillAmount == 0)
        {
            ACOG_Sight.SetActive(false);
            Gun.SetActive(true);
            MinFire = false;
            firechang = false;
        }
    }
    public void ChangFire1()//快速
    {
        if (PlayFruitUIStaict.us.deviceTypeID == "0")
        {
            print("请使用高配枪");
            Promt.SetActive(true);
            Invoke("ClosePromt", 7f);
        }

        else if (PlayFruitUIStaict.us.deviceTypeID == "1")
        {
            Promt4.SetActive(true);
            Invoke("ClosePromt", 7f);
        }
    }
    public void Loaded()
    {
        // Refills the magazine to 30 and redraws the bullet counter text before hiding
        // BulletDefect.
        PlayFruitUIStaict.us.IsShoot = true;
        PlayFruitUIStaict.us.ButtleNum = 30;
        PlayFruitUIStaict.us.Bullet.text = PlayFruitUIStaict.us.ButtleNum.ToString();
        PlayFruitUIStaict.us.BulletDefect.SetActive(false);
    }
    //成就屏幕技能退出游戏
    public void QuitGame()
    {
        // Nothing happens until PlayUnLock is true; a GameID other than the three listed loads no
        // scene.
        if(PlayFruitUIStaict.us.PlayUnLock)
        {
            print("------------------------");
            if (GameID == "Fruit")
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("Fruit");
            }
            else if (GameID == "Animals")
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("AnimalsInfer");
            }
            else if (GameID == "Fish")
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("FishInfer");
            }
        }
    }
    public void Strokes()
    {
        if(Xuli3.fillAmount == 0)
        {
            IsStrokes = false;
            PlayFruitUIStaict.us.StrokesFraction = 2;
            Invoke("StrokesCooling", 5f);
        }
    }
    public void Strokes1()
    {
        if (PlayFruitUIStaict.us.deviceTypeID == "0")
        {
            Promt1.SetActive(true);
            Invoke("ClosePromt", 7f);
            print("请使用高配枪");
        }
        else if (PlayFruitUIStaict.us.deviceTypeID == "1")
        {
            Promt5.SetActive(true);
            Invoke("ClosePromt", 7f);
        }
    }
}
