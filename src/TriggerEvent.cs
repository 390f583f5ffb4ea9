/*
 * While an npc-tagged collider is inside this trigger, its NpcManager stays registered with
 * GameManager. On exit it is unregistered and its lock is released.
 */
using UnityEngine;

public class TriggerEvent : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerEnter (Collider other) {
		if (other.CompareTag("npc"))
		{
            GameManager.gm.AddTarget(other.GetComponent<NpcManager>());
		}
    }

	void OnTriggerExit (Collider other) {
		if (other.CompareTag("npc"))
		{
            GameManager.gm.RemoveTarget(other.GetComponent<NpcManager>());
            other.GetComponent<NpcManager>().RemoveLock();
        }
    }
}
