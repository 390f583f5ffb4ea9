/*
 * Spawns fruit in timed waves. Update counts timer1 down and calls Creat after 4 seconds and then
 * every 5 scaled seconds. Creat and its helpers return at once while isSpwan is false, which Start
 * sets, so nothing spawns until another script turns it on. Each wave plays a sound, calls
 * PlayFruitUIStaict.us.Level, may launch a Star, launches one random fruit prefab from each point
 * in CreatFruit, and advances WaveNum. CreatStar passes its chosen point to FruitDetetion through
 * Limti1 so no fruit spawns on the star's point.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayFruitSpwan : MonoBehaviour
{
    public bool isMove = false;//是否加载玩家台
    float timer;
    public bool isSpwan = true;//死亡图片生成
    public static PlayFruitSpwan spwan;
    public int Wave;//模式
    public int WaveNum;//波数
    public List<GameObject> Fruit = new List<GameObject>();
    public List<string> FruitNameList = new List<string>();

    public GameObject Star;
    public List<Transform> CreatFruit = new List<Transform>();
    float timer1 = 4;
    public int Probability;//模式概率
    /// <summary>
    /// Star chance out of 1000: Probability is drawn from 0 to 999, so the default 500 gives a 50%
    /// chance per wave.
    /// </summary>
    public int Rang = 500;//生成概率
    public FruitDes Froces;

    public GameObject PrefabFruit;
    public GameObject PrefabFruit1;
    public GameObject PrefabFruit2;
    public GameObject PrefabFruit3;

    public UnityEngine.UI.Text TextNowWave;
    public UnityEngine.UI.Text TextNextWave;

    public List<GameObject> tempFruitList = new List<GameObject>();
    public List<GameObject> tempStar = new List<GameObject>();

    public Rigidbody tempRigid;

    /// <summary>
    /// Index of the spawn point to skip; 100 stands for none as long as CreatFruit has no more than
    /// 100 points.
    /// </summary>
    public int Limti1 = 100;//生成屏蔽数

    public Transform Pos;
	// Use this for initialization
	void Start ()
    {
        isMove = true;
        spwan = this;
        timer1 = 4;
        TextNowWave = GameObject.Find("TextNowWave").GetComponent<UnityEngine.UI.Text>();
        TextNextWave = GameObject.Find("TextNextWave").GetComponent<UnityEngine.UI.Text>();
        isSpwan = false;
        
	}

	// Update is called once per frame
	void Update ()
    {
	    timer1 -= Time.deltaTime;
	    if(timer1 <= 0)
	    {
	        Creat();
            // The reset happens even when Creat returns early, so the countdown keeps cycling
            // while spawning is off.
            timer1 = 5.0f;
            
	    }


        
	}
    void Creat()
    {
        if(!isSpwan)
        {
            return;
        }
        PlayFruitUIStaict.us._audio.PlayOneShot(PlayFruitUIStaict.us.impact[5]);
        Probability = UnityEngine.Random.Range(0, 1000);
        PlayFruitUIStaict.us.Level();
        // WaveNum is tested before the increment below, so the wave created while WaveNum is still
        // 5, the sixth one, always gets a star, and likewise for the other listed numbers.
        if(Probability < Rang || WaveNum == 5 || WaveNum == 12 || WaveNum == 20 || WaveNum == 25 || WaveNum == 30 || WaveNum == 45 || WaveNum == 50)
        {
            CreatStar();
            
        }
        FruitDetetion();
        WaveNum ++;
        TextNowWave.text = WaveNum.ToString();
        
    }
    void FruitDetetion()
    {
        if(!isSpwan)
        {
            return;
        }
        for (var index = 0; index < CreatFruit.Count; index++)
        {
            int IDFruit = UnityEngine.Random.Range(0,Fruit.Count);
            // Consumes the skip once and restores 100, so a later wave without a star skips
            // nothing.
            if (index == Limti1)
            {
                Limti1 = 100;
                continue;
            }
            GameObject Fruits = Instantiate(Fruit[IDFruit], CreatFruit[index].position, UnityEngine.Random.rotation);
            if(index == 0)
            {
                // Points 0 and 6 launch diagonally from the sides: x 4 to 5 rightward from point
                // 0, -4 to -5 leftward from point 6, both 18 to 21 upward; the continue below
                // keeps them from also getting the force.
                Fruits.GetComponent<Rigidbody>().velocity = new Vector3(UnityEngine.Random.Range(4f,5f), UnityEngine.Random.Range(18f, 21f),-1);
            }
            if (index == 6)
            {
                Fruits.GetComponent<Rigidbody>().velocity = new Vector3(UnityEngine.Random.Range(-4f, -5f), UnityEngine.Random.Range(18f, 21f), -2);
            }
            if (index == 6 || index == 0)
            {
                continue;
            }
            Froces = Fruits.GetComponent<FruitDes>();
           
            // Other points get a force along Pos's up axis scaled by the prefab's FruitDes.Froce.
            Fruits.GetComponent<Rigidbody>().AddForce(Pos.transform.TransformDirection(Vector3.up) * Froces.Froce);
        }
       
    }
    void CreatStar()
    {
        if(!isSpwan)
        {
            return;
        }
        int i = UnityEngine.Random.Range(0, CreatFruit.Count);

        GameObject go =  Instantiate(Star, CreatFruit[i].position, Quaternion.identity);
        if(i == 6)
        {
            // Side points record the skip index, then give the star the same diagonal velocity the
            // fruit would get.
            Limti1 = i;
            go.GetComponent<Rigidbody>().velocity = new Vector3(UnityEngine.Random.Range(-4f, -5f), UnityEngine.Random.Range(18f, 21f), -2);
        }
        if (i == 0)
        {
            Limti1 = i;
            go.GetComponent<Rigidbody>().velocity = new Vector3(UnityEngine.Random.Range(4f, 5f), UnityEngine.Random.Range(18f, 21f), -1);
        }

        if (i == 6 || i == 0) return;

        Limti1 = i;
        // Other points launch the star with a random force of 820 to 1099 along Pos's up axis.
        go.GetComponent<Rigidbody>().AddForce(Pos.transform.TransformDirection(Vector3.up) * UnityEngine.Random.Range(820,1100));
    }
}
