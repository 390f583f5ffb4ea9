using UnityEngine;
namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the ReconstructionFromTargetAbstractBehaviour,
    /// a MonoBehaviour component that can reconstruct a surface by using the geometry
    /// of a Target.
    ///
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom monobehaviour functionality with smart terrain data, consider
    /// inheriting from this class.
    /// </summary>
    public class ReconstructionFromTargetBehaviour : ReconstructionFromTargetAbstractBehaviour
    {
    }
}
