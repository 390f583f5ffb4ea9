/*
 * Keeps a UI widget over a world object. Each frame it projects a point through the main camera to
 * screen space, then back out through the "Camera1" UI camera with z flattened to 0. Init makes it
 * follow a moving transform, and SetHP then fills the slider. Init_out instead pins it to one
 * fixed point and removes it half a second later.
 */
using UnityEngine;

public class TextManager : MonoBehaviour {

    UISlider us;
    int max;
    Transform target;
    Vector3 pos,pos1;
	// Use this for initialization
    public Camera uc;
    public Camera mCamera;
    public enum GAME_TYPE
    {
        tk = 0,
        ms = 1,
    }
    public int id;
    bool isBreakTex;
    Vector3 targetPos;
    public GAME_TYPE game_type;
    void Awake()
    {
        // Only id 0 fetches the UISlider, so SetHP needs an instance with id 0.
        if (id == 0)
        {
            us = GetComponent<UISlider>();
        }
        uc = GameObject.Find("Camera1").GetComponent<Camera>();
        mCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
    }
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (target != null)
        {
            pos = mCamera.WorldToScreenPoint(target.position);
            pos1 = uc.ScreenToWorldPoint(pos);
            pos1.z = 0;
            transform.position = pos1;
        }
        if (isBreakTex)
        {
            pos = mCamera.WorldToScreenPoint(targetPos);
            pos1 = uc.ScreenToWorldPoint(pos);
            pos1.z = 0;
            transform.position = pos1;
            Destroy(gameObject, 0.5f);
        }
        if (id == 0)
        {
            // For id 0, the tk type brings any scale above 0.5 down to 0.4, while ms forces 0.25
            // every frame.
            if (game_type == GAME_TYPE.tk)
            {
                if (transform.localScale.x > 0.5f)
                {
                    transform.localScale = new Vector3(0.4f, 0.4f, 1);
                }
                
            }
            else
            {
                transform.localScale = new Vector3(0.25f, 0.25f, 1);
            }
        }

    }

    public void Init(int _max, Transform _target)
    {
        max = _max;
        target = _target;
    }

    public void SetHP(int _cur)
    {
        // Both values are cast to float before dividing: max 100 and cur 25 give 0.25, where
        // integer division would give 0.
        us.value = (float)_cur / (float)max;
    }

    public void Init_out(Vector3 _pos)
    {
        targetPos = _pos;
        isBreakTex = true;
    }
}
