/*
 * Runs the endless shooting mode. Awake resets the shared static score and reads the saved
 * "gunType" setting. The Start coroutine sets defaults and, 0.2 seconds later, clears the
 * spawner's list and starts the asset load. Update does nothing until StartRunGame sets isStart;
 * after that it keeps the combo window and the play clock going and calls Shexian on each left
 * mouse press while isOver is false. The first press only ends the guide. Each later press sends a
 * ray through the screen centre and sorts every object it hits by name. Fruits and animals score
 * points, build the combo and rotate the preview strip. Pickups change state on the
 * EndlessFruitCreat.spwan, EndlessFruitChang.us and EndlessDongjie.us singletons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Vuforia;

public class EndlessUi : MonoBehaviour {

    /// <summary>
    /// Static handle to the running instance. It is assigned in Start, not Awake, so other scripts
    /// that read it before this object's Start has run get nothing usable.
    /// </summary>
    public static EndlessUi us;

    public GameObject Txt;
    public bool isOver;
    public int Num;
    int btnum;
    [SerializeField]
    bool Shoot;
    /// <summary>
    /// Set by name lookups would fail without these scene objects; the arrays below are indexed by
    /// fixed numbers inside Shexian and CreatWZ.
    /// </summary>
    public GameObject[] Halfobj;


    /// <summary>
    /// Running total score. It is static, so it is shared by every script and survives a scene
    /// reload, which is why Awake sets it back to zero.
    /// </summary>
    public static int fenshu1;
    /// <summary>
    /// Staging amount for one award. It is added into fenshu1 and then set back to zero at once, so
    /// it stays at zero between awards.
    /// </summary>
    public static int fenshu2;
    public Text label1;
    /// <summary>
    /// Effect prefabs indexed by the Wz argument of CreatWZ: 0 to 10 for the fruit groups and 11 to
    /// 16 for the pickups. The array needs at least 17 entries.
    /// </summary>
    public GameObject[] ListWZ;
    Vector3 fruit;
    /// <summary>
    /// Sound clips used by index 0, 1, 2, 4, 5, 7, 8, 9 and 10 in this file, so the array needs at
    /// least 11 entries.
    /// </summary>
    public AudioClip[] impact;
    public AudioSource _audio;
    public EndlessDongjie dongjie1;

    public GameObject ps;
    public GameObject Laser;
    public GameObject fire;

    /// <summary>
    /// Result of the last RaycastAll, kept as a field but refilled on every shot.
    /// </summary>
    RaycastHit[] hit;

    /// <summary>
    /// Label of the last thing shot. MovePicture compares it to sprite names in the preview strip.
    /// </summary>
    public string Name;
    public Text label3;

    public GameObject BigGun;

    public EndlessAnim[] StarDes;

    public GameObject Guide1;
    public GameObject MoveObject;
    public bool Candes;
    float changTime;

    public bool Boom;
    public bool Hour;

    /// <summary>
    /// Counts presses made while Shoot is false. Only the press that finds it at zero ends the
    /// guide.
    /// </summary>
    public int GuideNum;
    public GameObject BG;

    public int Integral;

    public bool HeartTime;

    public GameObject ChangGun;

    /// <summary>
    /// Multiplier applied to fruit points in HitFruit. Start sets it to 1.
    /// </summary>
    public int StrokesFraction;

    public Text Bullet;
    /// <summary>
    /// Ammo for the normal gun. Start sets it to 30, and it only goes down while MinFire is true.
    /// </summary>
    public int ButtleNum;
    public bool IsShoot;

    public GameObject BulletDefect;

    public Text TimeListen;

    /// <summary>
    /// Combo badge images picked by ListenCombe at index combe - 2, for combe values 2 to 5. The
    /// list therefore needs at least four sprites.
    /// </summary>
    public List<Sprite> CombSprite = new List<Sprite>();
    /// <summary>
    /// Images whose alpha Awake sets from the saved gun type.
    /// </summary>
    public Image[] Lock;

    public string deviceTypeID;

    /// <summary>
    /// Turns on the canvas and unlocks Update. Before this call no input, clock or combo logic
    /// runs.
    /// </summary>
    public void StartRunGame()
    {
        allUI.enabled = true;

        isStart = true;
    }
    /// <summary>
    /// Resets the static scores before any Start runs and applies the lock overlay for the stored
    /// device type.
    /// </summary>
    void Awake()
    {
        fenshu1 = 0;
        fenshu2 = 0;
        _audio =gameObject.GetComponent<AudioSource>();

        // If the key is missing, deviceTypeID keeps whatever value was set on the component.
        if (PlayerPrefs.HasKey ("gunType"))
        {
            deviceTypeID = PlayerPrefs.GetString("gunType");
        }
        // "1" makes every lock image fully transparent and "0" leaves them partly visible at alpha
        // 197/255. Any other value leaves the images as they are.
        if (deviceTypeID == "1")
        {
            for (int i = 0; i < Lock.Length; i++)
            {
                Lock[i].color = new Color (255, 255, 255, 0);
            }
        }
        else
            if (deviceTypeID == "0")
        {
            for (int i = 0; i < Lock.Length; i++)
            {
                Lock[i].color = new Color(255, 255, 255, 197f / 255);
            }
        }
    }
    public Canvas allUI;
    bool isStart;
    /// <summary>
    /// Runs as a coroutine, so it can wait before touching other singletons.
    /// </summary>
    IEnumerator Start () {
        IsShoot = true;
        HeartTime = false;
        isOver = false;
        Shoot = false;

       us = this;
        // Both lookups go by scene object name, so objects called "Score" and "OpenFire" must
        // exist in the scene.
        label1 = GameObject.Find("Score").GetComponent<Text>();
        fire = GameObject.Find("OpenFire").gameObject;

        StrokesFraction = 1;

        ButtleNum = 30;

        TimeWork = false;

        // The spawner list is cleared and the download is started only after this 0.2 second
        // delay. EndlessFruitCreat.spwan and DownloadAssetBundle.da must be assigned by then.
        yield return  new WaitForSeconds(0.2f);

        EndlessFruitCreat.spwan.Fruit.Clear();
        DownloadAssetBundle.da.StartLoad();
    }

    /// <summary>
    /// Forces a garbage collection, then releases assets that nothing references any more.
    /// </summary>
    void Conllet()
    {
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }
   public int TimeMinute;
   public int TimeSecond;
    public float _Timer;
    public bool TimeWork;
    /// <summary>
    /// Advances the on-screen clock while TimeWork is true; Shexian switches it on when the guide
    /// ends. Each time _Timer reaches one second it is set to zero rather than reduced by one, so
    /// any fraction over the second is dropped.
    /// </summary>
    void ListenTime()
    {
        if (TimeWork)
        {
            _Timer += Time.deltaTime;
            if (_Timer >= 1)
            {
                TimeSecond++;
                _Timer = 0;
                TimeListen.text = TimeMinute + ":" +  TimeSecond;
                // Rollover example: at 1:59 the next tick makes TimeSecond 60, and in the same
                // frame the label is rewritten to "2:0". The text has no zero padding.
                if (TimeSecond>59)
                {
                    TimeMinute++;
                    TimeSecond = 0;
                    TimeListen.text = TimeMinute + ":" + TimeSecond;
                }

            }
        }

    }
    public Transform Campos;


    /// <summary>
    /// Combo window. The timer starts counting when ListenCombe sets isCombe and only resets once
    /// it passes one second. After that Update clears the combo unless a new hit sets isCombe
    /// again.
    /// </summary>
    public float combeTimer;
    public bool isCombe;
    public Image CombPic;
    public Animator Combing;
    int combe;
    void Update () {
        if (!isStart)
        {
            return;
        }
        // Mirrors the static score into a per-instance field every frame.
        Integral = fenshu1;

        if (isCombe)
        {
            combeTimer += Time.deltaTime;
            if (combeTimer >1)
            {
                combeTimer = 0;
                isCombe = false;
            }
        }
        else
        {
            // Once the window has closed, the combo badge animation is switched off and the combo
            // count goes back to zero.
            Combing.SetBool("Comb", false);
            combe = 0;
            if (combe>=5)
            {
                label1.text = ( fenshu1 + 5).ToString();
            }
            else if (combe>=10)
            {
                combe = 0;
                Combing.SetBool("Comb", false);
            }
        }

        ListenTime();
        if (Input.GetMouseButtonDown(0) && !isOver)
        {
            Shexian();
            
        }
    }

    /// <summary>
    /// Finds the strip entry whose sprite name equals Name and whose IsCollder is true, then
    /// recycles it to the front. Later entries each move one holder back, the last holder is placed
    /// 100 units left of the first and becomes index 0, and the matched copy goes into it with a
    /// random new sprite.
    /// </summary>
    void MovePicture()
    {
        for (int i = 0; i < EndlessFruitCreat.spwan.FruitCopyArray.Count; i++)
        {
            if (Name == EndlessFruitCreat.spwan.FruitCopyArray[i].GetComponent<Image>().sprite.name)
            {
                if (EndlessFruitCreat.spwan.FruitCopyArray[i].GetComponent<EndlessAnim>().IsCollder == true)
                {
                    MoveObject = EndlessFruitCreat.spwan.FruitCopyArray[i];
                    // Example: with five copies and a match at index 2, les is 2. Copies 3 and 4
                    // are reparented into holders 2 and 3 and centred there.
                    int renge = EndlessFruitCreat.spwan.FruitCopyArray.IndexOf(MoveObject);
                    int les = (EndlessFruitCreat.spwan.FruitCopyArray.Count - 1) - renge;
                    int add1 = 1; int add2 = 0;
                    for (int j = 0; j < les; j++)
                    {
                        EndlessFruitCreat.spwan.FruitCopyArray[renge + add1].transform.parent = EndlessFruitCreat.spwan.FruitChooseArray[renge + add2].transform;
                        EndlessFruitCreat.spwan.FruitCopyArray[renge + add1].transform.localPosition = Vector3.zero;
                        add1++;
                        add2++;
                    }

                    EndlessFruitCreat.spwan.FruitChooseArray[EndlessFruitCreat.spwan.FruitChooseArray.Count - 1].transform.localPosition = new Vector3(EndlessFruitCreat.spwan.FruitChooseArray[0].transform.localPosition.x - 100, EndlessFruitCreat.spwan.FruitChooseArray[0].transform.localPosition.y, EndlessFruitCreat.spwan.FruitChooseArray[0].transform.localPosition.z);
                    GameObject wait1 = EndlessFruitCreat.spwan.FruitChooseArray[EndlessFruitCreat.spwan.FruitChooseArray.Count - 1];
                    EndlessFruitCreat.spwan.FruitChooseArray.Remove(EndlessFruitCreat.spwan.FruitChooseArray[EndlessFruitCreat.spwan.FruitChooseArray.Count - 1]);
                    EndlessFruitCreat.spwan.FruitChooseArray.Insert(0, wait1);

                    GameObject wait2 = EndlessFruitCreat.spwan.FruitCopyArray[renge];
                    EndlessFruitCreat.spwan.FruitCopyArray.Remove(EndlessFruitCreat.spwan.FruitCopyArray[renge]);
                    // After this Remove and Insert, indices up to renge hold entries that were
                    // already checked, so the loop can carry on scanning the rest without skipping
                    // any.
                    EndlessFruitCreat.spwan.FruitCopyArray.Insert(0, wait2);

                    EndlessFruitCreat.spwan.FruitCopyArray[0].transform.parent = EndlessFruitCreat.spwan.FruitChooseArray[0].transform;
                    // Clearing IsCollder stops the recycled copy from matching again when the loop
                    // reaches it later.
                    EndlessFruitCreat.spwan.FruitCopyArray[0].GetComponent<EndlessAnim>().IsCollder = false;
                    EndlessFruitCreat.spwan.FruitCopyArray[0].transform.localPosition = Vector3.zero;
                    EndlessFruitCreat.spwan.FruitCopyArray[0].GetComponent<Image>().sprite = EndlessFruitCreat.spwan.sprite[Random.Range(0, EndlessFruitCreat.spwan.sprite.Length)];

                }
            }
        }
    }
    /// <summary>
    /// Scores one fruit hit. Name takes the category label, not the hit object's name. The strip is
    /// updated, the object destroyed and the effect spawned at its position. Example: fenshu 5 with
    /// StrokesFraction 1 and a total of 20 gives fenshu2 = 5, fenshu1 = 25, the label shows 25, and
    /// fenshu2 goes back to 0.
    /// </summary>
    void HitFruit(string _FruitName, string FruitName,Vector3 fruitpos,GameObject obj,int Wz,int fenshu)
    {
        _FruitName = FruitName;
        Name = _FruitName;

        MovePicture();
        _audio.PlayOneShot(impact[1]);
        // fruit must be set before CreatWZ, because the effect is spawned at that position.
        fruit = fruitpos;
        Destroy(obj);
        CreatWZ(Wz);
        fenshu2 += (fenshu) * StrokesFraction;

        fenshu1 = fenshu2 + fenshu1;
        label1.text = fenshu1.ToString();
        fenshu2 = 0;
    }

    /// <summary>
    /// Counts consecutive hits inside the combo window. Counts of 2, 3, 4 and 5 show CombSprite 0
    /// to 3, and reaching 5 starts the count again from zero.
    /// </summary>
    void ListenCombe()
    {
        combe++;
        isCombe = true;
        if (combe>=2)
        {
            Combing.SetBool("Comb", true);
            CombPic.sprite = CombSprite[combe - 2];
            if (combe ==5)
            {
                combe = 0;
            }
        }
    }
    /// <summary>
    /// Handles a left mouse press. While Shoot is false it only runs the guide branch at the end.
    /// Once Shoot is true, MinFire picks between the gun with limited ammo and the other gun, which
    /// has no ammo check.
    /// </summary>
    public void Shexian()
    {
     
        if (Shoot)
        {
            if (EndlessFruitChang.us.MinFire == true)
            {
                // After the ammo runs out, every press just plays the empty sound. Nothing in this
                // file sets IsShoot back to true except Start.
                if (IsShoot == false)
                {
                    _audio.PlayOneShot(impact[2]);

                    return;
                }
                // Example: from 30, the 30th shot leaves ButtleNum at 0. The 31st press fires
                // nothing; it turns IsShoot off and shows the empty-ammo indicator.
                if (ButtleNum <= 0)
                {
                    print("------------------------------");
                    IsShoot = false;
                    BulletDefect.SetActive(true);
                    Bullet.text = (0).ToString();
                    return;
                }
                else
                {
                    BulletDefect.SetActive(false);
                    ButtleNum--;
                    Bullet.text = ButtleNum.ToString();
                }




                // Muzzle effect placed under the OpenFire object and removed after two seconds.
                GameObject psP = Instantiate(ps);
                psP.transform.parent = fire.transform;
                psP.transform.localPosition = Vector3.zero;
                psP.transform.localRotation = Quaternion.identity;

                Destroy(psP,2);

                _audio.PlayOneShot(impact[0]);

                // The ray starts at the camera's world point for the screen centre, with z taken
                // as zero from the Vector2, and runs 1000 units along Campos.forward.
                Vector2 turePoint = new Vector2(Screen.width / 2, Screen.height / 2);
                Vector3 _pos = Camera.main.ScreenToWorldPoint(turePoint);

                      // RaycastAll returns every collider along the ray, so a single shot can
                      // score several objects at once.
                      hit = Physics.RaycastAll(_pos, Campos.forward, 1000);
                       // Adds any pending fenshu2 into the total before the hits are handled.
                       fenshu1 = fenshu2 + fenshu1;

                for (int i = 0; i < hit.Length; i++)
                {
                    // Each fruit branch matches three prefab clone names to one label, one effect
                    // index and a point value of 5 or 3. The same table is repeated in the MinFire
                    // false branch below, so any change must be made in both places.
                    if (hit[i].collider.gameObject.name == "Apple(Clone)" || hit[i].collider.gameObject.name == "Horse1(Clone)" || hit[i].collider.gameObject.name == "Cheqiyu1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Apple", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 0, 5);
                    }
                    else if (hit[i].collider.gameObject.name == "Lemon(Clone)" || hit[i].collider.gameObject.name == "Rooster1(Clone)" || hit[i].collider.gameObject.name == "Jinqiangyu1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Lemon", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 1, 5);
                    }
                    else if (hit[i].collider.gameObject.name == "Watermelon(Clone)" || hit[i].collider.gameObject.name == "Bull1(Clone)" || hit[i].collider.gameObject.name == "Xiaohuangyu1(Clone)")
                    {
                        ListenCombe();
                        // Example: a "Bull1(Clone)" hit counts as "Watermelon", uses effect 2 and
                        // is worth 3 points times StrokesFraction.
                        HitFruit(hit[i].collider.gameObject.name, "Watermelon", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 2, 3);
                    }
                    else if (hit[i].collider.gameObject.name == "Banana(Clone)" || hit[i].collider.gameObject.name == "Rabbit1(Clone)" || hit[i].collider.gameObject.name == "Dinianyu1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Banana", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 3, 3);
                    }
                    else if (hit[i].collider.gameObject.name == "Orange(Clone)" || hit[i].collider.gameObject.name == "Pig1(Clone)" || hit[i].collider.gameObject.name == "Shiziyu1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Orange", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 4, 5);
                    }
                    else if (hit[i].collider.gameObject.name == "Coconut(Clone)" || hit[i].collider.gameObject.name == "Fangyu1(Clone)" || hit[i].collider.gameObject.name == "Sheep1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Coconut", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 5, 3);
                    }
                    else if (hit[i].collider.gameObject.name == "Grape(Clone)" || hit[i].collider.gameObject.name == "Haigui1(Clone)" || hit[i].collider.gameObject.name == "Chick1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Grape", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 6, 3);
                    }
                    else if (hit[i].collider.gameObject.name == "Hamimelon(Clone)" || hit[i].collider.gameObject.name == "Goat1(Clone)" || hit[i].collider.gameObject.name == "Hetun1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Hamimelon", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 7, 3);
                    }
                    else if (hit[i].collider.gameObject.name == "Kiwifruit(Clone)" || hit[i].collider.gameObject.name == "Duck1(Clone)" || hit[i].collider.gameObject.name == "Xiaolvyu1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Kiwifruit", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 8, 5);
                    }
                    else if (hit[i].collider.gameObject.name == "Pear(Clone)" || hit[i].collider.gameObject.name == "Hen1(Clone)" || hit[i].collider.gameObject.name == "Tianshiyu1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Pear", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 9, 5);
                    }
                    else if (hit[i].collider.gameObject.name == "Pineapple(Clone)" || hit[i].collider.gameObject.name == "Cow1(Clone)" || hit[i].collider.gameObject.name == "Xiaochouyu1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Pineapple", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 10, 5);
                    }
                    else if (hit[i].collider.gameObject.name == "Bomb(Clone)")
                    {
                        // Pickups are renamed without the clone suffix, and that short name is
                        // what goes into Name. Pickups do not add to the combo.
                        hit[i].collider.gameObject.name="Bomb";
                        Name = hit[i].collider.gameObject.name;
                        _audio.PlayOneShot(impact[5]);
                        fruit = hit[i].collider.gameObject.transform.position;
                        Destroy(hit[i].collider.gameObject);
                        CreatWZ(11);
                        // Bomb sets Boom and stops the spawner's movement.
                        Bomb();
                    }
                    
                    else if (hit[i].collider.gameObject.name == "Cartridge(Clone)")
                    {
                        hit[i].collider.gameObject.name = "Cartridge";
                        Name = hit[i].collider.gameObject.name;
                        _audio.PlayOneShot(impact[7]);
                        fruit = hit[i].collider.gameObject.transform.position;
                        Destroy(hit[i].collider.gameObject);
                        CreatWZ(12);
                        // Switches to the other gun, so from then on shots take the MinFire false
                        // branch and use no ammo.
                        EndlessFruitChang.us.MinFire = false;
                        EndlessFruitChang.us.ChangGun();
                        EndlessFruitChang.us.Gunbutton = false;
                    }
                    else if (hit[i].collider.gameObject.name == "EndlessStar(Clone)")
                    {
                        hit[i].collider.gameObject.name = "EndlessStar";
                        Name = hit[i].collider.gameObject.name;
                        _audio.PlayOneShot(impact[9]);
                        fruit = hit[i].collider.gameObject.transform.position;
                        Destroy(hit[i].collider.gameObject);
                        CreatWZ(13);
                        // The star gives a flat 100 points; StrokesFraction does not apply to it.
                        fenshu2 += 100;

                        fenshu1 = fenshu2 + fenshu1;
                        label1.text = fenshu1.ToString();
                        fenshu2 = 0;
                    }
                    else if (hit[i].collider.gameObject.name == "Heart(Clone)")
                    {
                        hit[i].collider.gameObject.name = "Heart";
                        Name = hit[i].collider.gameObject.name;
                        _audio.PlayOneShot(impact[9]);
                        fruit = hit[i].collider.gameObject.transform.position;
                        Destroy(hit[i].collider.gameObject);
                        CreatWZ(14);
                        // Only raises the HeartTime flag; this file never clears it after Start.
                        HeartTime = true;
                    }
                    else if (hit[i].collider.gameObject.name == "Hourglass(Clone)")
                    {
                        hit[i].collider.gameObject.name = "Hourglass";
                        Name = hit[i].collider.gameObject.name;
                        _audio.PlayOneShot(impact[10]);
                        fruit = hit[i].collider.gameObject.transform.position;
                        Destroy(hit[i].collider.gameObject);
                        CreatWZ(15);
                        // Sets Hour and stops the spawner's movement.
                        Hourglass();
                        EndlessFruitChang.us.Slowbutton = false;
                    }
                    else if (hit[i].collider.gameObject.name == "SnowFlower(Clone)")
                    {
                        hit[i].collider.gameObject.name = "SnowFlower";
                        Name = hit[i].collider.gameObject.name;
                        _audio.PlayOneShot(impact[4]);
                        fruit = hit[i].collider.gameObject.transform.position;
                        Destroy(hit[i].collider.gameObject);
                        CreatWZ(16);
                        // Stops spawning and sets the freeze flag on EndlessDongjie.us.
                        EndlessFruitCreat.spwan.isSpwan = false;
                        EndlessDongjie.us.isDongjie = true;
                        EndlessFruitChang.us.Isbutton = false;
                    }
                }
            }
            else if (EndlessFruitChang.us.MinFire == false)
            {
                // Shows the ChangGun visual on every shot from this gun; HoldUp hides it again.
                ChangGun.SetActive(true);
                _audio.PlayOneShot(impact[8]);

                Vector2 turePoint = new Vector2(Screen.width / 2, Screen.height / 2);
                Vector3 _pos = Camera.main.ScreenToWorldPoint(turePoint);

                // Same ray and the same hit table as the normal gun, but with no ammo check and no
                // muzzle effect.
                hit = Physics.RaycastAll(_pos, Campos.forward, 1000);
                fenshu1 = fenshu2 + fenshu1;

                for (int i = 0; i < hit.Length; i++)
                {
                    if (hit[i].collider.gameObject.name == "Apple(Clone)" || hit[i].collider.gameObject.name == "Horse1(Clone)" || hit[i].collider.gameObject.name == "Cheqiyu1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Apple", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 0, 5);
                    }
                    else if (hit[i].collider.gameObject.name == "Lemon(Clone)" || hit[i].collider.gameObject.name == "Rooster1(Clone)" || hit[i].collider.gameObject.name == "Jinqiangyu1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Lemon", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 1, 5);
                    }
                    else if (hit[i].collider.gameObject.name == "Watermelon(Clone)" || hit[i].collider.gameObject.name == "Bull1(Clone)" || hit[i].collider.gameObject.name == "Xiaohuangyu1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Watermelon", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 2, 3);
                    }
                    else if (hit[i].collider.gameObject.name == "Banana(Clone)" || hit[i].collider.gameObject.name == "Rabbit1(Clone)" || hit[i].collider.gameObject.name == "Dinianyu1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Banana", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 3, 3);
                    }
                    else if (hit[i].collider.gameObject.name == "Orange(Clone)" || hit[i].collider.gameObject.name == "Pig1(Clone)" || hit[i].collider.gameObject.name == "Shiziyu1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Orange", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 4, 5);
                    }
                    else if (hit[i].collider.gameObject.name == "Coconut(Clone)" || hit[i].collider.gameObject.name == "Fangyu1(Clone)" || hit[i].collider.gameObject.name == "Sheep1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Coconut", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 5, 3);
                    }
                    else if (hit[i].collider.gameObject.name == "Grape(Clone)" || hit[i].collider.gameObject.name == "Haigui1(Clone)" || hit[i].collider.gameObject.name == "Chick1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Grape", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 6, 3);
                    }
                    else if (hit[i].collider.gameObject.name == "Hamimelon(Clone)" || hit[i].collider.gameObject.name == "Goat1(Clone)" || hit[i].collider.gameObject.name == "Hetun1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Hamimelon", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 7, 3);
                    }
                    else if (hit[i].collider.gameObject.name == "Kiwifruit(Clone)" || hit[i].collider.gameObject.name == "Duck1(Clone)" || hit[i].collider.gameObject.name == "Xiaolvyu1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Kiwifruit", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 8, 5);
                    }
                    else if (hit[i].collider.gameObject.name == "Pear(Clone)" || hit[i].collider.gameObject.name == "Hen1(Clone)" || hit[i].collider.gameObject.name == "Tianshiyu1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Pear", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 9, 5);
                    }
                    else if (hit[i].collider.gameObject.name == "Pineapple(Clone)" || hit[i].collider.gameObject.name == "Cow1(Clone)" || hit[i].collider.gameObject.name == "Xiaochouyu1(Clone)")
                    {
                        ListenCombe();
                        HitFruit(hit[i].collider.gameObject.name, "Pineapple", hit[i].collider.gameObject.transform.position, hit[i].collider.gameObject, 10, 5);
                    }
                    else if (hit[i].collider.gameObject.name == "Bomb(Clone)")
                    {
                        hit[i].collider.gameObject.name = "Bomb";
                        Name = hit[i].collider.gameObject.name;
                        _audio.PlayOneShot(impact[5]);
                        fruit = hit[i].collider.gameObject.transform.position;
                        Destroy(hit[i].collider.gameObject);
                        CreatWZ(11);
                        Bomb();
                    }
                    else if (hit[i].collider.gameObject.name == "Cartridge(Clone)")
                    {
                        hit[i].collider.gameObject.name = "Cartridge";
                        Name = hit[i].collider.gameObject.name;
                        _audio.PlayOneShot(impact[7]);
                        fruit = hit[i].collider.gameObject.transform.position;
                        Destroy(hit[i].collider.gameObject);
                        CreatWZ(12);
                        EndlessFruitChang.us.MinFire = false;
                        EndlessFruitChang.us.ChangGun();
                        EndlessFruitChang.us.Gunbutton = false;
                    }
                    else if (hit[i].collider.gameObject.name == "EndlessStar(Clone)")
                    {
                        hit[i].collider.gameObject.name = "EndlessStar";
                        Name = hit[i].collider.gameObject.name;
                        _audio.PlayOneShot(impact[9]);
                        fruit = hit[i].collider.gameObject.transform.position;
                        Destroy(hit[i].collider.gameObject);
                        CreatWZ(13);
                        fenshu2 += 100;

                        fenshu1 = fenshu2 + fenshu1;
                        label1.text = fenshu1.ToString();
                        fenshu2 = 0;
                    }
                    else if (hit[i].collider.gameObject.name == "Heart(Clone)")
                    {
                        hit[i].collider.gameObject.name = "Heart";
                        Name = hit[i].collider.gameObject.name;
                        _audio.PlayOneShot(impact[9]);
                        fruit = hit[i].collider.gameObject.transform.position;
                        Destroy(hit[i].collider.gameObject);
                        CreatWZ(14);
                        HeartTime = true;
                    }
                    else if (hit[i].collider.gameObject.name == "Hourglass(Clone)")
                    {
                        hit[i].collider.gameObject.name = "Hourglass";
                        Name = hit[i].collider.gameObject.name;
                        _audio.PlayOneShot(impact[10]);
                        fruit = hit[i].collider.gameObject.transform.position;
                        Destroy(hit[i].collider.gameObject);
                        CreatWZ(15);
                        Hourglass();
                        EndlessFruitChang.us.Slowbutton = false;
                    }
                    else if (hit[i].collider.gameObject.name == "SnowFlower(Clone)")
                    {
                        hit[i].collider.gameObject.name = "SnowFlower";
                        Name = hit[i].collider.gameObject.name;
                        _audio.PlayOneShot(impact[4]);
                        fruit = hit[i].collider.gameObject.transform.position;
                        Destroy(hit[i].collider.gameObject);
                        CreatWZ(16);
                        EndlessFruitCreat.spwan.isSpwan = false;
                        EndlessDongjie.us.isDongjie = true;
                        EndlessFruitChang.us.Isbutton = false;
                    }
                }

               
            }
        }
 
        else
        {
            // Guide branch: spawning and movement are paused first. Only the first press, with
            // GuideNum at 0, turns them back on, unlocks shooting, hides the guide text and
            // background and starts the clock.
            EndlessFruitCreat.spwan.isSpwan = false;
            EndlessFruitCreat.spwan.isMove = false;
            if (GuideNum == 0)
            {
                Shoot = true;
                Txt.SetActive(false);
                EndlessFruitCreat.spwan.isSpwan = true;
                EndlessFruitCreat.spwan.isMove = true;
                BG.SetActive(false);
                TimeWork = true;
            }
            GuideNum++;
        }

    }

    /// <summary>
    /// Hides the ChangGun visual that shots from the other gun turn on.
    /// </summary>
    public void HoldUp()
    {
        ChangGun.SetActive(false);
    }

    void Hourglass()
    {
        Hour = true;
        EndlessFruitCreat.spwan.isMove = false;
    }
    /// <summary>
    /// Sets Boom and stops the spawner's movement.
    /// </summary>
    void Bomb()
    {
        Boom = true;
        EndlessFruitCreat.spwan.isMove = false;
    }
    public void PlayGame()
    {
        Guide1.SetActive(false);
    }

    /// <summary>
    /// Spawns ListWZ[index] at the last hit position with a random rotation and destroys it after
    /// two seconds. The index must be below the length of ListWZ.
    /// </summary>
    void CreatWZ(int index)
    {
        GameObject effect = Instantiate(ListWZ[index], fruit, Random.rotation);
        effect.transform.position = new Vector3(fruit.x, fruit.y, fruit.z);

        Destroy(effect, 2);
    }


}
