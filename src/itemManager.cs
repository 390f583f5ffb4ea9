/*
 * Dropped pickup. Init plays its "is1" animation, and two seconds later the child model starts
 * homing toward the target. The whole object is destroyed once the child is within 1 unit.
 */
using UnityEngine;
using System.Collections;

public class itemManager : MonoBehaviour {

    public enum ITEM_TYPE
    {
        HP = 0,
        AMMO,
        SCORE,
    }

    Transform target;
    bool isFly;
    public Transform myChild;
    float distanceToTarget;
    [SerializeField]
    public float speed = 10f;
    bool move = true;
    public ITEM_TYPE item_type;
    public int _hp, _ammo, _score;
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	if (isFly)
        {
            // The Animator is switched off on every frame of the flight, leaving the child's
            // motion to the coroutine.
            GetComponent<Animator>().enabled = false;
            myChild.LookAt(target);
            if (Vector3.Distance(myChild.position, target.position) < 1f)
            {
                Destroy(gameObject);
            }
        }
	}

    public void Init(Transform _target)
    {
        GetComponent<Animator>().SetTrigger("is1");
        target = _target;
        Invoke("FlyToTarget", 2);
    }

    void FlyToTarget()
    {
        isFly = true;
        // The starting distance is recorded as the reference for the tilt ratio.
        distanceToTarget = Vector3.Distance(transform.position, target.transform.position);
        StartCoroutine(Shoot());
    }
    IEnumerator Shoot()
    {
        while (move)
        {
            Vector3 targetPos = target.transform.position;
            myChild.transform.LookAt(targetPos);
            // The ratio is capped at 1 and multiplied by 20, so the pitch offset runs from -20 at
            // the start to 0 on arrival; halfway gives -10.
            float angle = Mathf.Min(1, Vector3.Distance(myChild.transform.position, targetPos) / distanceToTarget) * 20;
            myChild.transform.rotation = myChild.transform.rotation * Quaternion.Euler(Mathf.Clamp(-angle, -42, 42), 0, 0);
            float currentDist = Vector3.Distance(myChild.transform.position, target.transform.position);
           
            if (currentDist < 0.5f)
            {
                move = false;

            }
            myChild.transform.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, currentDist));
            yield return null;
        }
    }
}
