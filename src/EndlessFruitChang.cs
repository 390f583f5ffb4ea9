/*
 * The endless fruit game's gun skills, as FruitChangColor is for the wave game. MinFire is true
 * while the small gun is out; ChangGun brings out the big gun for 10 seconds. The gun's keys use a
 * skill: ChangFire ("d") the big gun, Bisha ("e"), while fruit is being thrown, the freeze
 * (spawning stops and EndlessDongjie holds the fruit for 4 seconds), Slowdown ("h") time at 0.3
 * for 3 real seconds. Gunbutton, Isbutton and Slowbutton say whether that skill can be used: using
 * it spends it (a pickup that uses it at once spends it too), and it comes back CoolTime seconds
 * later. Loaded ("b") puts 30 bullets back in EndlessUi.
 */
using UnityEngine;

public class EndlessFruitChang : MonoBehaviour
{
    public static EndlessFruitChang us;
    public GameObject Gun;//大枪
    public GameObject ACOG_Sight;//小枪
    public bool MinFire = true;//小枪
    public bool Gunbutton = true;//快速（大枪）是否可用
    public bool Isbutton = true;//必杀技（冻结）是否可用
    public bool Slowbutton = true;//慢速是否可用
    public float CoolTime = 20f;//技能冷却时间
    float _Timer;
    bool isTimeput = false;//是否开启慢速
    float ResTime;
    float gunCool, isCool, slowCool;

    void Awake()
    {
        us = this;
    }

    void Update()
    {
        if (MinFire == false)
        {
            _Timer += Time.deltaTime;
            if (_Timer > 10)
            {
                MinFire = true;
                ACOG_Sight.SetActive(true);
                Gun.SetActive(false);
                _Timer = 0;
            }
        }
        if (isTimeput)
        {
            ResTime += Time.unscaledDeltaTime;
            if (ResTime > 3.0f)
            {
                Time.timeScale = 1.0f;
                ResTime = 0;
                isTimeput = false;
            }
        }
        //技能冷却
        if (!Gunbutton)
        {
            gunCool += Time.deltaTime;
            if (gunCool > CoolTime)
            {
                Gunbutton = true;
                gunCool = 0;
            }
        }
        if (!Isbutton)
        {
            isCool += Time.deltaTime;
            if (isCool > CoolTime)
            {
                Isbutton = true;
                isCool = 0;
            }
        }
        if (!Slowbutton)
        {
            slowCool += Time.deltaTime;
            if (slowCool > CoolTime)
            {
                Slowbutton = true;
                slowCool = 0;
            }
        }
    }

    public void ChangGun()
    {
        ACOG_Sight.SetActive(false);
        Gun.SetActive(true);
        MinFire = false;
        _Timer = 0;
    }

    public void ChangFire()//快速
    {
        if (Gunbutton)
        {
            Gunbutton = false;
            ChangGun();
        }
    }

    public void Bisha()//必杀技
    {
        if (Isbutton && EndlessFruitCreat.spwan.isSpwan)
        {
            Isbutton = false;
            EndlessUi.us._audio.PlayOneShot(EndlessUi.us.impact[4]);
            EndlessFruitCreat.spwan.isSpwan = false;
            EndlessDongjie.us.isDongjie = true;
        }
    }

    public void Slowdown()//慢速
    {
        if (Slowbutton)
        {
            Slowbutton = false;
            isTimeput = true;
            Time.timeScale = 0.3f;
        }
    }

    public void Loaded()//装弹
    {
        EndlessUi.us.IsShoot = true;
        EndlessUi.us.ButtleNum = 30;
        EndlessUi.us.Bullet.text = EndlessUi.us.ButtleNum.ToString();
        EndlessUi.us.BulletDefect.SetActive(false);
    }
}
