/*
 * The endless fruit game's thrower and picture strip, after PlayFruitSpwan and testDestory.
 * While isSpwan is true, every 5 seconds a fruit from Fruit (the prefabs the download adds for
 * FruitNameList) is thrown up from each point in CreatFruit, and with a chance of Rang in 1000 one
 * of them is a pickup instead (the prefabs of Fruit named in PropNameList); thrown things are kept
 * in tempFruitList and removed when they fall out of sight. While isMove is true, MoveTarget (the parent of the strip's slots, FruitChooseArray)
 * moves right, carrying the target pictures (FruitCopyArray, each an Image with an EndlessAnim
 * whose sprite names the fruit that clears it, sprites taken from sprite). Past HitPos a picture
 * can be cleared; at EndPos it overruns. The bomb and hourglass pickups stop the strip (EndlessUi
 * sets Boom or Hour and isMove false); StopTime seconds later it moves again and the flag is
 * cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EndlessFruitCreat : MonoBehaviour
{
    public static EndlessFruitCreat spwan;
    public bool isSpwan = false;//是否抛出水果和道具
    public bool isMove = false;//图片条是否移动
    public List<GameObject> Fruit = new List<GameObject>();
    public List<string> FruitNameList = new List<string>();
    public List<string> PropNameList = new List<string>();//道具：炸弹 弹夹 星星 爱心 沙漏 雪花
    public int Rang = 300;//道具概率
    public List<Transform> CreatFruit = new List<Transform>();//抛出点
    public Transform Pos;//抛出方向
    public List<GameObject> tempFruitList = new List<GameObject>();//场上的水果和道具
    float timer1 = 4;

    public List<GameObject> FruitChooseArray = new List<GameObject>();//图片条的格子
    public List<GameObject> FruitCopyArray = new List<GameObject>();//目标图片
    public Sprite[] sprite;
    public Transform MoveTarget;//图片条
    public float MoveSpeed = 20f;
    public Transform HitPos;//击打区起点
    public Transform EndPos;//图片条终点
    public float StopTime = 3f;//炸弹和沙漏停止图片条的时间
    float stopTimer;

    void Awake()
    {
        spwan = this;
    }

    void Start()
    {
        for (int i = 0; i < FruitCopyArray.Count; i++)
        {
            FruitCopyArray[i].GetComponent<Image>().sprite = sprite[Random.Range(0, sprite.Length)];
        }
    }

    void Update()
    {
        timer1 -= Time.deltaTime;
        if (timer1 <= 0)
        {
            Creat();
            timer1 = 5.0f;
        }
        for (int i = tempFruitList.Count - 1; i >= 0; i--)
        {
            if (tempFruitList[i] == null)
            {
                tempFruitList.RemoveAt(i);
            }
            else if (tempFruitList[i].transform.position.y < -40.0f)
            {
                Destroy(tempFruitList[i]);
                tempFruitList.RemoveAt(i);
            }
        }

        if (isMove)
        {
            MoveTarget.Translate(Vector3.right * MoveSpeed * Time.deltaTime);
        }
        else if (EndlessUi.us != null && (EndlessUi.us.Boom || EndlessUi.us.Hour))
        {
            stopTimer += Time.deltaTime;
            if (stopTimer > StopTime)
            {
                EndlessUi.us.Boom = false;
                EndlessUi.us.Hour = false;
                stopTimer = 0;
                if (!EndlessUi.us.isOver)
                {
                    print("图片条继续移动");
                    isMove = true;
                }
            }
        }
    }

    void Creat()
    {
        if (!isSpwan)
        {
            return;
        }
        List<GameObject> fruits = new List<GameObject>();
        List<GameObject> props = new List<GameObject>();
        for (int i = 0; i < Fruit.Count; i++)
        {
            if (PropNameList.Contains(Fruit[i].name.ToLower()))
            {
                props.Add(Fruit[i]);
            }
            else
            {
                fruits.Add(Fruit[i]);
            }
        }
        int propIndex = -1;
        if (props.Count > 0 && Random.Range(0, 1000) < Rang)
        {
            propIndex = Random.Range(0, CreatFruit.Count);
        }
        for (int i = 0; i < CreatFruit.Count; i++)
        {
            GameObject go;
            if (i == propIndex)
            {
                go = Instantiate(props[Random.Range(0, props.Count)], CreatFruit[i].position, Quaternion.identity);
            }
            else
            {
                go = Instantiate(fruits[Random.Range(0, fruits.Count)], CreatFruit[i].position, Random.rotation);
            }
            go.GetComponent<Rigidbody>().AddForce(Pos.TransformDirection(Vector3.up) * Random.Range(820, 1100));
            tempFruitList.Add(go);
        }
    }
}
