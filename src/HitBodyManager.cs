/*
 * Forwards a hit's damage and position to myRoot with a body-part code: 0 for hand, 1 for leg, and
 * 2 for head.
 */
using UnityEngine;

public class HitBodyManager : MonoBehaviour
{
	public HIT_TYPE hit_type;
	void Awake()
	{
	}
	void Start()
	{
	}
		
	public enum HIT_TYPE
	{
		hand, head, leg
	}

	public void Hitby(int _demage,Vector3 _pos)
	{
		if (hit_type == HIT_TYPE.hand)
		{
			myRoot.Hitby (_demage, _pos, 0);
		}
		else if (hit_type == HIT_TYPE.leg)
		{

			myRoot.Hitby (_demage, _pos, 1);
		}
		else {
			myRoot.Hitby(_demage, _pos, 2);
		}
	}

	public test11112 myRoot;

}
