using UnityEngine;

public class modelRote : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	iTween.ShakePosition(gameObject, Vector3.left, 0.1f);
	}
}
