/*
 * Runs a support tower that targets monsters inside its trigger. Live monsters that enter are
 * queued once in Monster, and while IsAttack is true the tower attacks the front entry every 2 s.
 * TowerID selects the attack and the manager flag that must be on. Towers 1 and 3 launch homing
 * Bullets, and tower 2 points a lightning effect at the target and removes 150 HP at once. The
 * manager calls RemoveTarget on every tower when a monster dies.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerAttack : MonoBehaviour {

    public GameObject Bullet;
    public Transform Fire;
    [SerializeField]
	private float Timer;
    public List<GameObject> Monster = new List<GameObject>();
    public bool IsAttack;
    public int TowerID;
    public GameObject Electric;
    public bool IsDie;
    int Hp;
    public bool OpenTower;
    public Transform shuijing;

    void Update()
    {
        if (IsAttack)
        {             
            Timer = Timer + Time.deltaTime;
            if (Timer > 2)
            {
                DefensiveTowerGameManager.us._audio.PlayOneShot(DefensiveTowerGameManager.us._audioList[6]);
                Attack();
                Timer = 0;
            }
        }
        // While targets remain, attacking is re-armed every frame, which undoes the false set by
        // RemoveTarget or OnTriggerExit.
        if (Monster.Count>0)
        {
            IsAttack = true;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // A monster's collider turned on again (the marker found after being lost) enters again:
        // it is queued once, and only while alive.
        if (other.gameObject.tag == "Monster" && !Monster.Contains(other.gameObject) && other.gameObject.GetComponent<Moveing>().MonsterHP > 0)
       {
            Monster.Add(other.gameObject);
            IsAttack = true;
        }
    }
	public void RemoveTarget(GameObject obj)
    {
        if (TowerID == 2 && Monster.Count > 0 && Monster[0] == obj)
        {
            // When the front monster, the lightning's target, dies, the lightning is pointed back
            // at shuijing.
            Electric.GetComponent<UVChangLightning>().SetTarget(shuijing);
        }
        Monster.Remove(obj);
        IsAttack = false;
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Monster"&&Monster.Count>0)
        {
			Monster.Remove (other.gameObject);
            IsAttack = false;
		}
    }

    void Attack()
    {
        switch (TowerID)
        {
            case 1:
                if (DefensiveTowerGameManager.us.IsBowOpen && Monster.Count > 0)
                {
                    GameObject go = Instantiate(Bullet, Fire.position, transform.rotation);
                    go.GetComponent<Bullet>().SetTarget(Monster[0].transform);
                }
                break;
            case 2:
                if(DefensiveTowerGameManager.us.IsElectricOpen && Monster.Count > 0)
                {
                    Electric.GetComponent<UVChangLightning>().SetTarget(Monster[0].transform);
                    // Example: a 40 HP monster drops to -110 and runs its death branch on its next
                    // Update.
                    float Hp = Monster[0].GetComponent<Moveing>().MonsterHP - 150;
                    Monster[0].GetComponent<Moveing>().SetMonsterHP(Hp);
                }
                    break;
            case 3:
                if(DefensiveTowerGameManager.us.IsFireOpen && Monster.Count > 0)
                {
                    // A destroyed Unity object compares equal to null, so it is dropped and no
                    // shot is fired in that cycle.
                    if(Monster[0]==null)
                    {
                        Monster.Remove(Monster[0]);
                    }
                    else
                    {
                        GameObject go = Instantiate(Bullet, Fire.position, transform.rotation);
                        go.GetComponent<Bullet>().SetTarget(Monster[0].transform);
                    }
                }
                break;
            default:
                break;
        }
    }
}
