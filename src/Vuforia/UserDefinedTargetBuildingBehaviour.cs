using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the UserDefinedTargetBuildingAbstractBehaviour,
    /// a MonoBehaviour component that can create custom ImageTargets on demand.
    ///
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom monobehaviour functionality with user-defined target building data, consider
    /// inheriting from this class.
    /// </summary>
    public class UserDefinedTargetBuildingBehaviour : UserDefinedTargetBuildingAbstractBehaviour
    {
    }
}
