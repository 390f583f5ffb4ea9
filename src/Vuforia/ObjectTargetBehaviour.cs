using UnityEngine;

namespace Vuforia
{
	/// <summary>
	/// A custom implementation of the ObjectTargetAbstractBehaviour,
	/// a monobehaviour component that represents an Object target and
	/// stores Trackable ObjectTarget runtime data.
	///
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom monobehaviour functionality with image target data, consider
    /// inheriting from this class.
	/// </summary>
	public class ObjectTargetBehaviour : ObjectTargetAbstractBehaviour
    {
    }
}
