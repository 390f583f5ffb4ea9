/*
 * Moves a projectile toward its Target every frame, and is removed once Target is gone. On trigger
 * contact it applies damage that depends on id. With id 1 it damages the monster hit and is removed
 * at once. With id 3 it also spawns a short fire burst, once. With id 2 it lowers the headquarters
 * health through the game manager and briefly recolours the Shuijing material.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	public float speed;
	public Transform Target;
	public float Aggressivity;
	public float AddMonsterAggressivity;
	public int id;
	public GameObject FireSputtering;
	public Material Shuijing;
	public void SetTarget(Transform _target)
	{
		Target = _target;
	}
	public void SetAggressivity(float _aggressivity)
	{
		AddMonsterAggressivity = _aggressivity;
	}


	void Start () {}
	void Update () {

		if (Target == null)
		{
			Destroy(this.gameObject);
			return;
		}
		// The bullet turns to face Target before each step, so its path bends to follow a moving
		// target.
		transform.LookAt (Target);
		transform.Translate(Vector3.forward*speed*Time.deltaTime);
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Monster"&&id==1)
		{
			float Hp = other.gameObject.GetComponent<Moveing> ().MonsterHP - Aggressivity;
			other.gameObject.GetComponent<Moveing>().SetMonsterHP(Hp);
			Destroy (this.gameObject);
			
		}

		if (other.gameObject.tag == "Monster" && id == 3)    
		{   
			GameObject go = Instantiate(FireSputtering, other.gameObject.transform.position, Quaternion.identity);
			float Hp = other.gameObject.GetComponent<Moveing>().MonsterHP - Aggressivity;
			other.gameObject.GetComponent<Moveing>().SetMonsterHP(Hp); 
			Destroy(go,1.5f);
			// The 1.6 s delay keeps the bullet alive slightly longer than the 1.5 s fire effect;
			// its collider is off meanwhile, so it hits only once.
			GetComponent<Collider>().enabled = false;
			Destroy(this.gameObject,1.6f);
		}

		if (other.gameObject.tag=="Player"&&id==2)
		{
			// Example: with Aggressivity 10 and AddMonsterAggressivity 22, the tower loses 10 * 10
			// * 22 / 22 = 100. This branch also requires the Target's object to carry a
			// DefensiveTowerGameManager.
			float Hp = Target.GetComponent<DefensiveTowerGameManager>().HeadTowerHp - (10 * Aggressivity * AddMonsterAggressivity/22);
			print (Hp);
            Shuijing.color = new Color(1, 0, 0, 0);
            // One second later Rest_Color restores the material to opaque white and plays clip 12.
            Invoke("Rest_Color", 1);
            Target.GetComponent<DefensiveTowerGameManager>().SetHp(Hp);
			Destroy (this.gameObject,1.2f);

		}


	}
    void Rest_Color()
    {
        DefensiveTowerGameManager.us._audio.PlayOneShot(DefensiveTowerGameManager.us._audioList[12]);
        Shuijing.color = new Color(1, 1, 1, 1);
    }

}
