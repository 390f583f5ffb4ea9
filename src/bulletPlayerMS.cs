/*
 * Homing projectile wired to ShootManager. It aims 2 units above its target, and with no target it
 * bursts after 0.2 s into one copy per entry of allMonster. On npc contact it passes damage and
 * its own position to the target's HitBodyManager. A typeID 0 projectile flies straight and skips
 * triggers.
 */
using UnityEngine;
using System.Collections;

public class bulletPlayerMS : MonoBehaviour {

    public int typeID;
    public bulletPlayerMS bullet;
    [SerializeField]
    public float speed = 10f;
    float distanceToTarget;
    Transform myTarget;
    public GameObject hit_tx;
    Transform pos1;
    bool move = true;
    bool isTurn = true;
    public int demage;
    float angle1 = -20, angle2 = 20;
    Vector3 targetPos;
    void Awake()
    {
        pos1 = transform.FindChild("pos").transform;
    }

    IEnumerator Shoot()
    {
        while (move)
        {
            try
            {
                // The aim point sits 2 units above the target, but currentDist below is measured
                // to the target itself, so the 0.5 stop check uses the unshifted position.
                targetPos =new Vector3(myTarget.transform.position.x, myTarget.transform.position.y + 2, myTarget.transform.position.z);
            }
            catch (System.Exception e)
            {
                Instantiate(hit_tx, pos1.position, Quaternion.identity);
                Destroy(gameObject);
                ShootManager.sManager.PlayAudio(6);
                yield break;
            }
            transform.LookAt(targetPos);
            // Same curve as the other homing bullet: angle = min(1, current/initial distance) ×
            // 45, and the yaw offset is clamped to ±20 degrees.
            float angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) * 45;
            transform.rotation = transform.rotation * Quaternion.Euler(0, Mathf.Clamp(-angle, angle1, angle2), 0);

            float currentDist = Vector3.Distance(transform.position, myTarget.transform.position);
           
            if (currentDist < 0.5f)
            {
                move = false;

            }
            transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, currentDist));
            yield return null;
        }
    }

    void Update()
    {
        if (typeID == 0)
        {
            transform.Translate(Vector3.forward * 10.0f * Time.deltaTime);
        }
    }

    public void Init(Transform _target, int _demage)
    {
        demage = _demage;
        if (_target != null)
        {
            myTarget = _target;
            distanceToTarget = Vector3.Distance(transform.position, myTarget.transform.position);
            StartCoroutine(Shoot());

        }
        else
        {
            // A shorter 0.2 s fuse before the burst.
            Invoke("Bomb", 0.2f);
        }
    }

    void Bomb()
    {
        if (ShootManager.sManager.allMonster.Count > 0)
        {
            // Each copy is Init'd with one monster, so 3 monsters give 3 homing bullets; with
            // none, only the hit effect appears.
            for (int i = 0; i < ShootManager.sManager.allMonster.Count; i++)
            {
                bulletPlayerMS obj = Instantiate(bullet, pos1.position, Quaternion.identity) as bulletPlayerMS;
                obj.Init(ShootManager.sManager.allMonster[i].transform, demage);
            }
        }
        Instantiate(hit_tx, pos1.position, Quaternion.identity);
        Destroy(gameObject);
        ShootManager.sManager.PlayAudio(6);
    }

    void OnTriggerEnter(Collider other)
    {
        if (typeID == 0)
        {
            return;
        }
        if (other.CompareTag("npc"))
        {
            
                other.GetComponent<HitBodyManager>().Hitby(demage,transform.position);
            
            Destroy(gameObject);
            ShootManager.sManager.PlayAudio(6);
        }
    }
}
