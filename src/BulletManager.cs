/*
 * An enemy's shot (NpcManager and test11112 create it). Init(target, curve, side) sends it at
 * speed to its target, the player ("mine"), along an arc:
 *   curve - how far the arc bends away from the straight line, in metres at its middle (0 flies
 *           straight);
 *   side  - which way it bends, in eighths of a turn clockwise around the line of flight as seen
 *           from behind the shot: 0 up, 2 right, 4 down, 6 left (8 is up again).
 * The arc always ends on the target, even one that moves, so every curve and side reach it. There
 * the shot hurts the player through the running game's manager (GameManager, else ShootManager)
 * by demage, shows that manager's HitBreakShow where it struck, and is destroyed. The player's
 * shots hit it through Hitby (tag "bullet"): once hp is gone it is destroyed before reaching.
 */
using UnityEngine;

public class BulletManager : MonoBehaviour {

    public int demage = 10;//伤害
    public float speed = 10f;//飞行速度
    public int hp = 1;//子弹生命，被玩家击中扣除
    Transform target;
    Vector3 startPos;//出发点
    Vector3 controlPos;//弧线控制点
    float length;//出发时到目标的距离
    float t;//飞行进度 0-1
    bool isFly;

    public void SetDemage(int _demage)
    {
        demage = _demage;
    }

    public void Init(Transform _target, int _curve, int _side)
    {
        target = _target;
        startPos = transform.position;
        length = Mathf.Max(Vector3.Distance(startPos, target.position), 0.1f);
        //面向目标，取弹道的上方和右方
        transform.LookAt(target.position);
        float angle = _side * 45 * Mathf.Deg2Rad;
        Vector3 bend = transform.up * Mathf.Cos(angle) + transform.right * Mathf.Sin(angle);
        //二次贝塞尔曲线中点偏离直线的距离是控制点偏离的一半
        controlPos = (startPos + target.position) * 0.5f + bend * _curve * 2;
        t = 0;
        isFly = true;
    }

    void Update()
    {
        if (!isFly)
        {
            return;
        }
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }
        t += speed * Time.deltaTime / length;
        if (t >= 1)
        {
            transform.position = target.position;
            HitTarget();
            return;
        }
        Vector3 a = Vector3.Lerp(startPos, controlPos, t);
        Vector3 b = Vector3.Lerp(controlPos, target.position, t);
        Vector3 next = Vector3.Lerp(a, b, t);
        transform.LookAt(next);
        transform.position = next;
    }

    //击中玩家
    void HitTarget()
    {
        isFly = false;
        if (GameManager.gm != null)
        {
            GameManager.gm.Hitby(demage);
            GameManager.gm.HitBreakShow(transform.position);
        }
        else
        {
            ShootManager.sManager.Hitby(demage);
            ShootManager.sManager.HitBreakShow(transform.position);
        }
        Destroy(gameObject);
    }

    //被玩家子弹击中
    public void Hitby(int _demage)
    {
        hp -= _demage;
        if (hp <= 0)
        {
            isFly = false;
            Destroy(gameObject);
        }
    }
}
