/*
 * Each frame casts a ray along this object's forward axis and sets Line's local Y scale to the hit
 * distance, or to 800 when nothing is hit, while X and Z stay at 0.5.
 */
using UnityEngine;

public class XLine : MonoBehaviour
{
	public GameObject Line;
	public GameObject FXef;

	void Update()
    {
        RaycastHit hit;
        Vector3 newScale;
        newScale.x = 0.5f;
        newScale.z = 0.5f;
        if (Physics.Raycast(transform.position, transform.forward, out hit))
        {
            //有碰撞物
			Debug.DrawLine(transform.position, hit.point);
            newScale.y = hit.distance;
        }
        else
        {
            //无碰撞物
			newScale.y = 800;
        }
		Line.transform.localScale = newScale;
    }
}
