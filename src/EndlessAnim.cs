/*
 * Sits on each target picture of the endless fruit game's strip. IsCollder is true while the
 * picture is in the hit zone, from EndlessFruitCreat's HitPos on; only then does a hit on its fruit
 * clear it (EndlessUi also sets it false when the picture goes back to the start).
 * A picture that reaches EndPos ends the game: EndlessUi's isOver is set, spawning, the strip and
 * the timer stop. If a heart is held (EndlessUi's HeartTime) it is spent instead, and the strip is
 * pushed back by the hit zone's length so this picture stands at the start of the zone again.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessAnim : MonoBehaviour
{
    public bool IsCollder;//是否进入击打区

    void Update()
    {
        if (EndlessUi.us == null || EndlessUi.us.isOver)
        {
            return;
        }
        bool inZone = transform.position.x >= EndlessFruitCreat.spwan.HitPos.position.x;
        if (inZone && !IsCollder)
        {
            print(GetComponent<Image>().sprite.name + " 进入击打区");
        }
        IsCollder = inZone;
        if (transform.position.x >= EndlessFruitCreat.spwan.EndPos.position.x)
        {
            if (EndlessUi.us.HeartTime)
            {
                //爱心抵消一次
                print("爱心抵消一次");
                EndlessUi.us.HeartTime = false;
                float back = EndlessFruitCreat.spwan.EndPos.position.x - EndlessFruitCreat.spwan.HitPos.position.x;
                EndlessFruitCreat.spwan.MoveTarget.position -= new Vector3(back, 0, 0);
            }
            else
            {
                //游戏结束
                print("游戏结束");
                EndlessUi.us.isOver = true;
                EndlessUi.us.TimeWork = false;
                EndlessFruitCreat.spwan.isSpwan = false;
                EndlessFruitCreat.spwan.isMove = false;
            }
        }
    }
}
