/*
 * Shield that loses HP per hit and plays its hit animation and effect. It reports its HP to
 * GameManager.BossHitby and deactivates once HP drops to zero or below.
 */
using UnityEngine;

public class hudun : MonoBehaviour {
    public int maxHP = 100;
    public int curHP = 100;
    bool isHitby;
    Animator anim;
    public GameObject hit_tx;
    // Use this for initialization
    void Start () {
	anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void Hitby(int _demage, Vector3 pos)
    {
        anim.SetTrigger("isHitby");
        curHP -= _demage;
        GameManager.gm.BossHitby(1, maxHP, curHP);
        if (curHP <= 0)
        {
            gameObject.SetActive(false);
        }
        Instantiate(hit_tx, pos, Quaternion.identity);
    }
}
