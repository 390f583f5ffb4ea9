/*
 * Spins the object about its local up axis at 50 degrees per second, independent of frame rate.
 */
using UnityEngine;

public class ModelTurn : MonoBehaviour
{
	void Start ()
	{
		
	}
	
	void Update ()
	{
		transform.Rotate (Vector3.up * 50 * Time.deltaTime);
	}
}
