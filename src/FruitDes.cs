/*
 * Keeps this object's Rigidbody kinematic, frozen in place, while PlayFruitSpwan.spwan.isSpwan is
 * false and releases it otherwise, then destroys the object once it falls below y = -40.
 */
using UnityEngine;

public class FruitDes : MonoBehaviour
{
    Rigidbody rigid;
    /// <summary>
    /// Force magnitude that PlayFruitSpwan applies when this object spawns at a point other than 0
    /// or 6.
    /// </summary>
    public int Froce;
    bool shanchu;
	// Use this for initialization
	void Start ()
    {
        rigid = GetComponent<Rigidbody>();

	}
	
	// Update is called once per frame
	void Update ()
    {
	    if(!PlayFruitSpwan.spwan.isSpwan)
        {
            rigid.isKinematic = true;
        }
	    else
        {
            rigid.isKinematic = false;
        }
        Xiaohui(-40.0f);
	}
    void Xiaohui(float y)
    {
        GameObject go = gameObject;
        if(go.transform.position.y < y)
        {
            Destroy(go);
        }
    }
}
