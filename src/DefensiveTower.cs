/*
 * Prints the object's name to the console each time the mouse pointer enters its collider.
 */
using UnityEngine;

public class DefensiveTower : MonoBehaviour {
	
	void OnMouseEnter()
	{
		print (this.gameObject.name);
	}

}
