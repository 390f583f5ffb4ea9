using UnityEngine;

public class ShowScript : MonoBehaviour {

    public bool isRendering;
    float lastTime, curtTime;

    public bool isShow;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        isRendering = (curtTime != lastTime ? true : false);
        lastTime = curtTime;
	}

    void OnWillRenderObject()
    {
        curtTime = Time.time;
    }
}
