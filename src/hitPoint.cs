using UnityEngine;

public class hitPoint : MonoBehaviour {

    public int demage = 10;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("target"))
        {
            print("hit");
            ShootManager.sManager.BreakView();
            ShootManager.sManager.Hitby(demage);
        }
    }
}
