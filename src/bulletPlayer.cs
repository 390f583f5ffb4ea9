/*
 * Player projectile. With a target it homes in through a coroutine; without one it waits a second,
 * then bursts into one homing copy per entry of GameManager's npc_level list. A typeID 0
 * projectile just flies straight, spins a child and ignores triggers. Hits on npc, bullet and
 * hudun colliders pass damage on, then the projectile removes itself and plays audio clip 6.
 */
using UnityEngine;
using System.Collections;

public class bulletPlayer : MonoBehaviour {

    public int typeID;
    public bulletPlayer bullet;
    [SerializeField]
	public float speed = 10f;
    float distanceToTarget;
    Transform myTarget;
    public GameObject hit_tx;
    Transform pos1;
    bool move = true;
    bool isTurn = true;
    public int demage;
    float angle1 = -20,angle2 = 20;
    Animator anim;
    public GameObject bulletTrans;
    Vector3 targetPos;
    void Awake()
    {
        // pos1 is the child named "pos" and serves as the spawn point for effects and burst
        // copies.
        pos1 = transform.FindChild("pos").transform;
        if (GetComponent<Animator>())
        {
            anim = GetComponent<Animator>();
        }
    }

    IEnumerator Shoot()
    {
        while (move)
        {
            try
            {
                // Reading the transform of a destroyed target throws, so the catch treats a lost
                // target as an impact at the projectile's own spot.
                targetPos = myTarget.transform.position;
            }
            catch (System.Exception e)
            {
                Instantiate(hit_tx, pos1.position, Quaternion.identity);
                Destroy(gameObject);
                GameManager.gm.PlayAudio(6);
                yield break;
            }
			transform.LookAt(targetPos);
			// The yaw offset shrinks as the bullet closes in. Starting 10 away and still 10 away
			// gives 45, which is clamped to -20; at 2 away it gives 9, so the path curves and then
			// straightens.
			float angle = Mathf.Min(1, Vector3.Distance(transform.position, targetPos) / distanceToTarget) * 45;
			transform.rotation = transform.rotation * Quaternion.Euler(0, Mathf.Clamp(-angle, angle1, angle2), 0);
			
			float currentDist = Vector3.Distance(transform.position, myTarget.transform.position);
			
			if(currentDist < 0.5f){
				move = false;

			}
			// The step is capped at the remaining distance so it cannot overshoot; at speed 10 and
			// 0.02 s per frame it moves 0.2.
			transform.Translate(Vector3.forward * Mathf.Min(speed*Time.deltaTime, currentDist));
			yield return null;
		}
    }

    void Update()
    {
        if (typeID == 0)
        {
            // Spins bulletTrans 5 degrees per frame around pos1 on the world up axis, while moving
            // forward 10 units per second.
            bulletTrans.transform.RotateAround(pos1.position , Vector3.up, 5.0f);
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
            // With no target, Bomb fans out copies after one second and reports SkillOver.
            Invoke("Bomb", 1f);
        }
    }

    void Bomb()
    {
        if (GameManager.gm.npc_level.Count > 0)
        {
            
            for (int i = 0; i < GameManager.gm.npc_level.Count; i++)
            {
                bulletPlayer obj = Instantiate(bullet, pos1.position, Quaternion.identity) as bulletPlayer;
                obj.Init(GameManager.gm.npc_level[i].transform, demage);
            }
            
        }
        GameManager.gm.SkillOver();
        Instantiate(hit_tx, pos1.position, Quaternion.identity);
        Destroy(gameObject);
        GameManager.gm.PlayAudio(6);
    }

    void OnTriggerEnter(Collider other)
    {
        if (typeID == 0)
        {
            return;
        }
        if (other.CompareTag("npc"))
        {
            if (other.GetComponent<NpcManager>().npc_type == NpcManager.NPC_TYPE.boss)
            {
                other.GetComponent<NpcManager>().Hitby(demage);
            }
            else
            {
                // Bosses take the bullet's own damage; any other npc is passed 10000.
                other.GetComponent<NpcManager>().Hitby(10000);
            }
            Destroy(gameObject);
            GameManager.gm.PlayAudio(6);
        }
        if(other.CompareTag("bullet"))
        {
            other.GetComponent<BulletManager>().Hitby(demage);
            Destroy(gameObject);
            GameManager.gm.PlayAudio(6);
        }
        if (other.CompareTag("hudun"))
        {
            other.GetComponent<hudun>().Hitby(demage, pos1.position);
            Destroy(gameObject);
            GameManager.gm.PlayAudio(6);
        }
        
    }
}
