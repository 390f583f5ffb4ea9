using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the MultiTargetAbstractbehaviour,
    /// a MonoBehaviour component that represents a multi target and
    /// stores MultiTarget runtime data.
    ///
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom monobehaviour functionality with image target data, consider
    /// inheriting from this class.
    /// </summary>
    public class MultiTargetBehaviour : MultiTargetAbstractBehaviour
    {
    }
}
