/*
 * Scrolls moveTarget right at 0.2 units per second. It also keeps a row of pictures parented to
 * slot transforms, and ChangeList moves a clicked picture into the front slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class testDestory : MonoBehaviour {

    public List<GameObject> pic;
    public List<Transform> pos;
    public Transform moveTarget;
    public static testDestory td;
    public bool isMove = true;
	// Use this for initialization
	void Start () {
        td = this;	
	}
	
	// Update is called once per frame
	void Update () {
        if(isMove)
        {
            moveTarget.Translate(Vector3.right * 0.2f * Time.deltaTime);
        }
	}
    public void ChangeList(GameObject obj)
    {
        isMove = false;
        int index = pic.IndexOf(obj);
        // Clicking the last picture changes nothing. With four pictures and index 1 clicked,
        // pictures 2 and 3 move into slots 1 and 2. The last slot then moves 0.2 left of slot 0
        // and becomes the new first slot, and picture 1 goes into it, giving the order 1, 0, 2, 3.
        if (index != pic.Count - 1)
        {
            int _index = pic.Count - 1 - index;
            int _index1 = 1;
            int _index2 = 0;
            for (int i = 0; i < _index; i++)
            {
                pic[index + _index1].transform.parent = pos[index + _index2].transform;
                pic[index + _index1].transform.localScale = new Vector3(1, 1, 1);
                pic[index + _index1].transform.localPosition = new Vector3(1, 1, 1);
                _index1++;
                _index2++;
            }

            pos[pos.Count - 1].position = new Vector3(pos[0].position.x - 0.2f, pos[0].position.y, pos[0].position.z);
            Transform _target = pos[pos.Count - 1];
            pos.Remove(pos[pos.Count - 1]);
            pos.Insert(0, _target);
            GameObject _gameOb = pic[index];
            pic.Remove(pic[index]);
            pic.Insert(0, _gameOb);

            pic[0].transform.parent = pos[0].transform;
            pic[0].transform.localScale = new Vector3(1, 1, 1);
            pic[0].transform.localPosition = new Vector3(1, 1, 1);
        }
        else
        {
            
        }
        isMove = true;
    }
}
