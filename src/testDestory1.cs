using UnityEngine;

public class testDestory1 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void MouseDown()
    {
        testDestory.td.ChangeList(gameObject);
    }
}
