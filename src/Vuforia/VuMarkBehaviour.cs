using UnityEngine;

namespace Vuforia
{
	/// <summary>
	/// A custom implementation of the VuMarkAbstractBehaviour,
	/// a MonoBehaviour component that represents a VuMark Template
	/// stores trackable data.
	/// 
	/// Changes made to this file could be overwritten when upgrading the Vuforia version.
	/// When implementing custom monobehaviour functionality with image target data, consider
	/// inheriting from this class.
	/// </summary>
	public class VuMarkBehaviour : VuMarkAbstractBehaviour
	{
	}
}
