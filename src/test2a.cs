using UnityEngine;

public class test2a : MonoBehaviour {

    public GameObject dis;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    print(Vector3.Distance(transform.position, dis.transform.position));
	}
}
