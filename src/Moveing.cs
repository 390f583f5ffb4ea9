/*
 * Controls one monster or boss. Start sends its NavMeshAgent toward the manager's _ExitPos. On
 * reaching the tower collider that matches its id, OnTriggerEnter stops the monster, turns it
 * toward the exit point and arms one of four attack timers. Update then fires the animator's
 * Attack trigger every 3 or 4 seconds. The public attack methods either launch a Bullet at
 * _ExitPos or lower the tower's health directly. When HP reaches 0, Update removes the monster
 * from the tower targets and the manager's clone list, advances the wave if that list is now
 * empty, and plays the death trigger once.
 */
using UnityEngine;                                                                      
using System.Collections.Generic;                                                        
using UnityEngine.AI;                                                                     

public class Moveing : MonoBehaviour     
{
	/// <summary>
	/// Replaced in Start by the agent found on this object.
	/// </summary>
	public NavMeshAgent _MonsterPos;                        
	private float Timer;                                            
	public Transform Attacked;                               
	private bool ShortAttack;                                         
	/// <summary>
	/// Chooses the behaviour on arrival: ids 1 and 4 stop at a HeadquartersTower collider, while
	/// ids 2 and 3 stop at an InHeadTower collider.
	/// </summary>
	public int id;                                              
	/// <summary>
	/// Written by Bullet, TowerAttack and the manager's Shoot; a value of 0 or less starts the
	/// death branch on the next Update.
	/// </summary>
	public float MonsterHP;                                            
	public GameObject AttackPrefab;                                      
	/// <summary>
	/// Used as the animator for every id, not only the short-range types.
	/// </summary>
	public Animator ShortMonster;                            
	public float _monsterAttack;
	public int _monsterDefence;
	public Transform AttakPos;                   
	private Transform target;                                      
	private bool RemoteAttack;                                               
	private bool ShortAttack1;                              
	private bool BigBossAttack;                                    
	private float ShortTimer;                                     
	private float ShortTimer1;                                      
	private float BigBossTimer;                                     
	private Rigidbody rigi;                                         
	/// <summary>
	/// Ensures the death bookkeeping runs only once per monster.
	/// </summary>
	private bool isDeath;
	/// <summary>
	/// Multiplier in Fs1Attack's damage formula.
	/// </summary>
	public float Aggressivity;//怪兽攻击力
	public GameObject FireArrow;
	/// <summary>
	/// A material asset reference, so changing its colour affects every renderer that shares it.
	/// </summary>
	public Material Shuijing;

	public void SetMonsterHP(float monsterHp)
	{
		MonsterHP=monsterHp;
	}
    public void SetmonsterAttack(float _monsterAttack)
    {
        this._monsterAttack = _monsterAttack;
    }

    public void SetMonsterPos(Transform Monsterpostion)
	{
		target = Monsterpostion;
	}
	public void SetAggressivity(float _aggressivity)
	{
		Aggressivity = _aggressivity;
	}

	void Start()
    {
		rigi = this.gameObject.GetComponent<Rigidbody>();              
		_MonsterPos = GetComponent<NavMeshAgent>();                      
		// us comes from the manager's Awake, which has already run for monsters spawned during
		// play.
		_MonsterPos.SetDestination(DefensiveTowerGameManager.us._ExitPos.position);                          
		print(DefensiveTowerGameManager.us._ExitPos.position);

	}
	
	// Update is called once per frame                                                  	                                                                    
	void Update()
    {
		
		// The death branch runs once: it clamps HP, unlinks the monster from the towers and the
		// clone list, then plays the Die trigger and sound.
		if (MonsterHP <= 0 && !isDeath) {                             
			MonsterHP = 0;
			DefensiveTowerGameManager.us.RemoveTargetFormTaList (this.gameObject);                    
			DefensiveTowerGameManager.us.MonsterClone.Remove (this.gameObject);                             
            // Only the last monster alive advances the wave. For example, on wave 3 with one clone
            // left, its death makes WaveNum 4 and raises WaveAdd.
            if (DefensiveTowerGameManager.us.MonsterClone.Count <= 0)
            {
                DefensiveTowerGameManager.us.WaveNum = DefensiveTowerGameManager.us.WaveNum+1;                            
                DefensiveTowerGameManager.us.WaveAdd = true;                              
            }
            ShortMonster.SetTrigger("Die");
            DefensiveTowerGameManager.us._audio.PlayOneShot(DefensiveTowerGameManager.us._audioList[1]);
            isDeath = true;
            // Disabling the agent stops movement while the death animation plays.
            _MonsterPos.enabled = false;
            return;
		}
		    
        // Dead monsters skip the attack timers on every later frame.
        if (isDeath)
        {
            return;
        }
		// Each armed timer adds frame time and fires Attack once it passes its limit. The ranged
		// and big boss timers use 4 s, and the two short-range timers use 3 s.
		if (RemoteAttack)                                            
		{                                                                      
			Timer = Timer + Time.deltaTime;
			if(Timer>4)
			{                             
                ShortMonster.SetTrigger("Attack");                 
				// Resetting to 0 rather than subtracting the period drops the leftover fraction,
				// so each period is slightly longer than its limit.
				Timer=0;
			}                                           
		}                                                                      
		if (ShortAttack)                                             
		{                                                                      
			ShortTimer = ShortTimer + Time.deltaTime;    
			if(ShortTimer > 3)
			{                             
				ShortMonster.SetTrigger("Attack");                      
				ShortTimer = 0;                                     
			}                                                                       
		}             
		if (ShortAttack1)                                              
		{                                                                       
			ShortTimer1 = ShortTimer1 + Time.deltaTime;                  
			if (ShortTimer1 > 3)                                          
			{                                                                       
				ShortMonster.SetTrigger ("Attack");                     
				ShortTimer1 = 0;                                      
			}                                                                      
		}                                                                       
		if (BigBossAttack)                                             
		{                                                                       
			BigBossTimer = BigBossTimer+Time.deltaTime; 
			if (BigBossTimer > 4) {                            
				ShortMonster.SetTrigger ("Attack");                     
				BigBossTimer = 0;                                          
			}                                                                       
		}                                                                     
	}                                                                        


	void OnTriggerEnter(Collider other)                              
	{                        
		// All four cases stop the monster the same way: disable the agent, add a NavMeshObstacle
		// so that agents arriving later steer around it, face the exit point and set Idle. Only
		// the tag checked and the attack flag that gets armed differ.
		switch (id)                                              
		{                                                                       
			case 1:                                                              
				if (other.gameObject.tag == "HeadquartersTower") 
				{                              
					_MonsterPos.enabled = false;                           
					this.gameObject.AddComponent<NavMeshObstacle> (); 
					// Using the monster's own y keeps the turn horizontal, so the body does not
					// tilt toward the exit point.
					Vector3 lookpos = new Vector3 (DefensiveTowerGameManager.us._ExitPos.position.x, this.transform.position.y, DefensiveTowerGameManager.us._ExitPos.position.z);                               
					this.gameObject.transform.LookAt (lookpos);                                 
					ShortMonster.SetBool ("Idle", true);                                     
					RemoteAttack = true;                                             
				}                                                                   
				break;                                                              
			case 2:                                                             
				if (other.gameObject.tag == "InHeadTower") 
				{                              
					_MonsterPos.enabled = false;                         
					this.gameObject.AddComponent<NavMeshObstacle>(); 
					Vector3 lookpos = new Vector3(DefensiveTowerGameManager.us._ExitPos.position.x, this.transform.position.y, DefensiveTowerGameManager.us._ExitPos.position.z);             
					this.gameObject.transform.LookAt(lookpos);                                  
					ShortMonster.SetBool ("Idle", true);                                     
					ShortAttack = true;                                                
				}                                                                       
				break;                                                              
			case 3:                                                         
				if (other.gameObject.tag == "InHeadTower") 
				{                              
					_MonsterPos.enabled = false;                          
					this.gameObject.AddComponent<NavMeshObstacle>(); 
					Vector3 lookpos = new Vector3(DefensiveTowerGameManager.us._ExitPos.position.x, this.transform.position.y, DefensiveTowerGameManager.us._ExitPos.position.z);               
					this.gameObject.transform.LookAt(lookpos);                                  
					ShortMonster.SetBool("Idle", true);                                     
					ShortAttack1 = true;                                               
				}                                                                      
				break;                                                                 
			case 4:                                                                
				if (other.gameObject.tag == "HeadquartersTower") 
				{                            
					_MonsterPos.enabled = false;                         
					this.gameObject.AddComponent<NavMeshObstacle>(); 
					Vector3 lookpos = new Vector3(DefensiveTowerGameManager.us._ExitPos.position.x, this.transform.position.y, DefensiveTowerGameManager.us._ExitPos.position.z);            
					this.gameObject.transform.LookAt(lookpos);                                
					ShortMonster.SetBool ("Idle", true);                                     
					BigBossAttack = true;                                                
				}                                                                         
				break;                                                                   
		}                                                                            

		// Checked for every id, outside the switch: each FireArrow contact removes 50 HP.
		if (other.gameObject.tag == "FireArrow")
        {
			MonsterHP = MonsterHP - 50;
		}                                                                           



	}                                                                              

	/// <summary>
	/// Spawns AttackPrefab at AttakPos with the monster's rotation, aimed at _ExitPos, and destroys
	/// it after 2 s. Bullet's id 2 branch reads the manager component from this Target.
	/// </summary>
	public void LongAttack()                                          
	{                                                                           
		GameObject go = Instantiate (AttackPrefab, AttakPos.position, this.transform.rotation);                                       
		go.GetComponent<Bullet>().SetTarget(DefensiveTowerGameManager.us._ExitPos);                
		Destroy (go,2);                                            
	}                                                                     

	/// <summary>
	/// Same spawn as LongAttack under a separate name.
	/// </summary>
	public void BossAttack()                                             
	{                                                                         
		GameObject go = Instantiate (AttackPrefab, AttakPos.position, this.transform.rotation);                                       
		go.GetComponent<Bullet>().SetTarget(DefensiveTowerGameManager.us._ExitPos);                
		Destroy (go,2); 
	}
	public void DieDown()                              
	{                                                                               
		// ~FreezePositionY sets every constraint except the Y position freeze, so the body can
		// move only vertically during the 3 s before it is destroyed.
		rigi.constraints=~RigidbodyConstraints.FreezePositionY;                           
		DefensiveTowerGameManager.us._audio.PlayOneShot(DefensiveTowerGameManager.us._audioList[1]);
		Destroy(this.gameObject,3f);                             
	}
	public void Fs1Attack()
	{
		// Example: _monsterAttack 11 with Aggressivity 22 removes 10 * 11 * 22 / 22 = 110 health.
		float Hp = DefensiveTowerGameManager.us.HeadTowerHp - (10 * _monsterAttack * Aggressivity/22);
		print (Hp);
		DefensiveTowerGameManager.us._audio.PlayOneShot(DefensiveTowerGameManager.us._audioList[12]);
        Shuijing.color = new Color(1, 0, 0, 0);
        DefensiveTowerGameManager.us.SetHp(Hp);
        // The material shows red for one second, then Rest_Color restores it to opaque white.
        Invoke("Rest_Color", 1);
    }
    void Rest_Color()
    {
        Shuijing.color = new Color(1, 1, 1, 1);
    }

}
