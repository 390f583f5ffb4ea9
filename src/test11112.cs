/*
 * Enemy controller. It chases the "mine" object over a NavMesh, stops in range to attack or use
 * boss skills, spawns projectiles, and takes hits that tint its materials and may roll a reward.
 * Chasing runs only while the static DefaultTrackableEventHandler.isFoundTarget flag and isMove1
 * are set. Start creates a TextManager that tracks the "pos" child as an HP label. DropItem and
 * Death both take the enemy out of ShootManager's allMonster list and destroy it.
 */
using UnityEngine;
using System.Collections;
using Vuforia;

public class test11112 : MonoBehaviour {
    public int dropID;
    public ParticleSystem[] effList;
    public enum NPC_TYPE
    {
        monster1 = 0,
        monster2,
        boss,
    }

    [SerializeField]
    public NPC_TYPE npc_type;
    public Transform target;
    public int maxHP = 100;
    public int curHP = 100;
    [SerializeField]
    public float speed = 1.0f;
    [SerializeField]
    public int demage = 10;

    Animator anim;
    bool isMove;
    [SerializeField]
    private float attackTime = 2.0f;
    float timer;
    public bool isMove1;

    public TextManager hpText_pref;
    TextManager hpText;
    public GameObject hit_tx;
    public Material[] m;
    bool isHitby;
    float hitbyTimer;
    /// <summary>
    /// World bounds of ±21.3 on x and z, mapped onto a 223.8 by 223.2 rectangle in UI space for the
    /// map icon.
    /// </summary>
    float x_min_world = -21.3f, x_max_world = 21.3f, z_min_world = -21.3f, z_max_world = 21.3f;
    float x_min_ui = -609f, x_max_ui = -385.2f, y_min_ui = 109f, y_max_ui = 332.2f;

    float tempValue_ui_x;
    float tempValue_ui_y;
    float tempValue_world_x;
    float tempValue_world_y;

    public GameObject myIconPref;
    GameObject myIcon;
    Transform mask;
    public itemManager[] myDropItem;
    public bool isSkill;
    public float skillTime = 30;
    public float moveDistance;
    public float moveDistance_max;
    public float distanceToTarget = 3;

    public bool isMoveDistance;
    public Transform moveDir;
    public UnityEngine.AI.NavMeshAgent nav;
    public Transform[] shootPosList;
    Vector3 targetPos;
    int __rand;
    public int _hp, _score;
    int __index;
    /// <summary>
    /// Both boss shots spawn bulletList[0] at one of the first two shoot points with this enemy's
    /// damage; ShootSkill_boss1 needs at least two entries in shootPosList.
    /// </summary>
    public void ShootSkill_boss1()
    {
        bm = Instantiate(bulletList[0], shootPosList[1].position, Quaternion.identity) as BulletManager;
        bm.SetDemage(demage);
        bm.Init(target,0,1);
    }
	public void ShootSkill_boss1_1()
    {
        bm = Instantiate(bulletList[0], shootPosList[0].position, Quaternion.identity) as BulletManager;
        bm.SetDemage(demage);
        bm.Init(target, 0, 1);
    }
    void Awake()
    {
        target = GameObject.Find("mine").transform;
	    // Materials are gathered only when a "body" child exists; otherwise m keeps its serialized
	    // array, which Update and Hitby loop over.
	    if(transform.FindChild("body"))
	    {
			m = transform.FindChild("body").GetComponent<SkinnedMeshRenderer>().materials;
	    }

	    nav = GetComponent<UnityEngine.AI.NavMeshAgent>();
        anim = GetComponent<Animator>();
    }

    IEnumerator Start()
    {
        // Each enemy instantiates its own HP label, with maxHP as the full value.
        hpText = Instantiate(hpText_pref) as TextManager;
        Transform pos = transform.FindChild("pos").transform;
        hpText.Init(maxHP, pos);

        tempValue_ui_x = x_max_ui - x_min_ui;
        tempValue_ui_y = y_max_ui - y_min_ui;
        tempValue_world_x = x_max_world - x_min_world;
        tempValue_world_y = z_max_world - z_min_world;

        // A localPosition.x of 21.3 gives 0, or -609 in UI space, and -21.3 gives 1, or -385.2; x
        // 0 gives 0.5, or -497.1. The second axis uses localPosition.y against the z bounds.
        float targetVector_X = (x_max_world - transform.localPosition.x) / tempValue_world_x;
        float targetVector_Y = (z_max_world - transform.localPosition.y) / tempValue_world_y;
        Vector3 uiPos = new Vector3(x_min_ui + tempValue_ui_x * targetVector_X, y_max_ui - tempValue_ui_y * targetVector_Y, 0);
        yield return null;
    }
    void Update()
    {

        if (myIcon!=null)
        {
            float targetVector_X = (x_max_world - transform.localPosition.x) / tempValue_world_x;
            float targetVector_Y = (z_max_world - transform.localPosition.y) / tempValue_world_y;
            Vector3 uiPos = new Vector3(x_min_ui + tempValue_ui_x * targetVector_X, y_max_ui - tempValue_ui_y * targetVector_Y, 0);
            myIcon.transform.localPosition = uiPos;
        }
        if (npc_type == NPC_TYPE.boss)
        {
            // Boss skill cooldown: while no skill is pending, 30 seconds count down, then isSkill
            // is raised and the clock resets to 30.
            if (!isSkill)
            {
                skillTime -= Time.deltaTime;
                if (skillTime <= 0)
                {
                    isSkill = true;
                    skillTime = 30;
                }
            }
            
        }
        // For one second after a hit the tint stays and all movement logic is skipped; after that
        // the materials turn white again.
        if (isHitby)
        {
            hitbyTimer += Time.deltaTime;
            if (hitbyTimer > 1)
            {
                for (int i = 0; i < m.Length; i++)
                {
                    m[i].color = Color.white;
                }
                hitbyTimer = 0;
                isHitby = false;
            }
        }
        else
        {

            if (curHP <= 0)
            {
                return;
            }
            if (DefaultTrackableEventHandler.isFoundTarget && isMove1)
            {
                if (target != null)
                {
                    // The target is flattened to this enemy's height, so distances ignore vertical
                    // offset.
                    targetPos = new Vector3(target.position.x, transform.position.y, target.position.z);
                    if (nav.enabled)
                    {
                        nav.SetDestination(targetPos);
                    }
                    // Inside distanceToTarget, the enemy first spends moveDistance_max seconds
                    // heading for moveDir, then switches to facing and attacking.
                    if (Vector3.Distance(transform.position, targetPos) < distanceToTarget)
                    {
                        if (!isMoveDistance)
                        {
                            moveDistance += Time.deltaTime;
                            if (moveDir != null)
                            {
                                nav.enabled = true;
		                        nav.SetDestination(moveDir.position);
                            }
                            if (moveDistance > moveDistance_max)
                            {
                                isMoveDistance = true;
                                moveDistance = 0;
                            }
                        }
                        else
                        {
                            iTween.LookUpdate(gameObject, new Vector3(targetPos.x, transform.position.y, targetPos.z), 1);
                            nav.enabled = false;
                            anim.SetBool("isWalk", false);
                            if (!isSkill)
                            {
                                timer += Time.deltaTime;
                                // With the default attackTime of 2, isAttack fires each time timer
                                // reaches 2, and the timer then restarts.
                                if (timer >= attackTime)
                                {
                                    anim.SetTrigger("isAttack");
                                    timer = 0;
                                }
                            }
                            else
                            {
                                    // During tutorial step 3, a boss skill closes that step and
                                    // advances studyIndex.
                                    if (ShootManager.sManager.isStudy &&ShootManager.sManager. studyIndex == 3)
                                    {
                                        ShootManager.sManager.StudyOut(3);
                                        ShootManager.sManager.studyIndex++;
                                    print("asfdfsfsd");
                                    }
                                anim.SetTrigger("isSkill");

                                    isSkill = false;
                            }
                        }
                    }
                    else
                    {
                        // Out of range, navigation resumes toward the target's real position and
                        // the walk animation plays.
                        nav.enabled = true;
                        nav.SetDestination(target.position);
                        anim.SetBool("isWalk", true);
                    }
                }
                else
                {

                }
            }
            else
            {
                // With no found target or no isMove1, the agent stops and idles.
                nav.enabled = false;
                anim.SetBool("isWalk", false);
            }
        }
       
    }

    void MoveDistance()
    {
        
    }
    public void Hitby(int _demage,Vector3 _pos,int _hitID)
    {
        // Hits on an enemy already at zero HP are ignored, so the death roll happens only once.
        if (curHP <= 0)
        {
            return;
        }
        curHP -= _demage;
        hpText.SetHP(curHP);
        isHitby = true;
        // hitID 0 tints red, 1 tints blue, and any other value tints yellow.
        if (_hitID == 0)
        {
            for (int i = 0; i < m.Length; i++)
            {
                m[i].color = Color.red;
            }
        }
        else if (_hitID == 1)
        {
            for (int i = 0; i < m.Length; i++)
            {
                m[i].color = Color.blue;
            }
        }
        else
        {
            for (int i = 0; i < m.Length; i++)
            {
                m[i].color = Color.yellow;
            }
        }
        Instantiate(hit_tx, _pos, Quaternion.identity);
        if (curHP <= 0)
        {
            // Integer Random.Range excludes 1000, so rolls run from 0 to 999. For normal enemies,
            // 300–349 gives HP and 600–649 gives ammo, 5% each, and other rolls give nothing. For
            // bosses, 100–399 gives HP and 600–899 gives ammo, 30% each, and every other roll
            // gives score, 40%. The reward applies at once; __index only picks the later drop
            // prefab.
            __rand = Random.Range(0,1000);
            if(npc_type != NPC_TYPE.boss)
                {
                    
                    if(__rand>=300&&__rand<350)
                    {
                    	ShootManager.sManager.PlayAudio(9);
                        ShootManager.sManager.SetHP_out(_hp);
                        __index = 1;

                    }
                    else if(__rand >= 600 && __rand < 650)
                    {
                        ShootManager.sManager.PlayAudio(9);
                        ShootManager.sManager.SetAmmo_out();
                        __index = 2;
                    }
                }
                else
                {
                    if(__rand>=100&&__rand<400)
                    {
                        ShootManager.sManager.PlayAudio(9);
                        ShootManager.sManager.SetHP_out(_hp);
                        __index = 1;
                    }
                    else if(__rand >= 600 && __rand < 900)
                    {
                        ShootManager.sManager.PlayAudio(9);
                        ShootManager.sManager.SetAmmo_out();
                        __index = 2;
                    }
                    else
                    {
                        ShootManager.sManager.PlayAudio(9);
                        ShootManager.sManager.SetScore(_score);
                        __index = 3;
                    }
                   
                }
            nav.enabled = false;
            anim.SetTrigger("isDie");
        }
    }

    public void Death()
    {
        // Frees the HP label and map icon, which are separate objects, before leaving allMonster.
        if (hpText != null)
        {
            
            Destroy(hpText.gameObject);
        }
        if (myIcon != null)
        {

            Destroy(myIcon.gameObject);
        }
        ShootManager.sManager.allMonster.Remove(this);
        Destroy(gameObject);
    }

    public Transform shoot_pos;
    public BulletManager[] bulletList;
    public BulletManager bm;
    public BulletManager bm1;
    public void Shoot_anim_event()
    {
        // Spawns at the first shoot point when any are listed, else at shoot_pos; bm keeps the
        // latest projectile for DestroyBullet.
        if (shootPosList.Length > 0)
        {
            bm = Instantiate(bulletList[0], shootPosList[0].position, Quaternion.identity) as BulletManager;
            bm.SetDemage(demage);
            bm.Init(target,0,1);
        }
        else
        {
            bm = Instantiate(bulletList[0], shoot_pos.position, Quaternion.identity) as BulletManager;
            bm.SetDemage(demage);
            bm.Init(target,0,1);
        }
    }

    public void Shoot_anim_event1()
    {
        // The second projectile spawns at this enemy's position with no SetDemage call.
        bm1 = Instantiate(bulletList[1], transform.position, Quaternion.identity) as BulletManager;
        bm1.Init(target, 0, 1);
    }

    void DestroyBullet()
    {
        Destroy(bm.gameObject);
    }

    void DestroyBullet1()
    {
        Destroy(bm1.gameObject);
    }
    int dropIndex;
    public void DropItem()
    {
        // dropIndex grows only when an item is spawned, so at most one item drops.
        if (dropIndex>0)
        {
            return;
        }
        ShootManager.sManager.PlayAudio(9);
        if (__index>0)
        {
            
        // The item appears at a fixed height of 58.5 over this enemy; __index 1 picks
        // myDropItem[0], 2 picks myDropItem[1] and 3 picks myDropItem[2].
        Vector3 pos1 = new Vector3(transform.position.x, 58.5f, transform.position.z);
        itemManager obj = Instantiate(myDropItem[__index-1], pos1,Quaternion.identity) as itemManager;
        obj.Init(target);
        dropIndex++;

        }
        Destroy(hpText.gameObject);
        // The enemy leaves allMonster before CheckGameOver, so the check no longer finds it there.
        ShootManager.sManager.allMonster.Remove(this);
        ShootManager.sManager.CheckGameOver();
        Destroy(gameObject);
    }
    public BoxCollider myHitPoint;
    public void OpenHitPoint()
    {
        // Each call flips the hit collider, so paired calls open and then close it.
        if (myHitPoint != null)
        {
            if (myHitPoint.enabled)
            {
                myHitPoint.enabled = false;
            }
            else
            {
                myHitPoint.enabled = true;
            }
        }
    }
    public GameObject _fx;

    public void Skill()
    {
        // Shows the skill effect and tells ShootManager a skill hit is under way; SkillOver hides
        // the effect again.
        _fx.SetActive(true);
	    ShootManager.sManager.SkillHitby(true);
    }
   public void SkillOver()
    {
        _fx.SetActive(false);
    }
}
