/*
 * The endless fruit game's freeze, as FruitChangColor's Bisha is for the wave game. Setting
 * isDongjie (the snowflake pickup or EndlessFruitChang.Bisha, which also stop spawning) holds every
 * thrown fruit and pickup still in the air for 4 seconds; then they fall again, isDongjie is
 * cleared and spawning goes on, unless the game is over by then.
 */
using UnityEngine;

public class EndlessDongjie : MonoBehaviour
{
    public static EndlessDongjie us;
    public bool isDongjie = false;//是否冻结
    float timer;

    void Awake()
    {
        us = this;
    }

    void Update()
    {
        if (!isDongjie)
        {
            return;
        }
        timer += Time.deltaTime;
        bool freeze = timer < 4.0f;
        for (int i = 0; i < EndlessFruitCreat.spwan.tempFruitList.Count; i++)
        {
            if (EndlessFruitCreat.spwan.tempFruitList[i] != null)
            {
                EndlessFruitCreat.spwan.tempFruitList[i].GetComponent<Rigidbody>().isKinematic = freeze;
            }
        }
        if (!freeze)
        {
            print("解冻");
            if (!EndlessUi.us.isOver)
            {
                EndlessFruitCreat.spwan.isSpwan = true;
            }
            isDongjie = false;
            timer = 0;
        }
    }
}
