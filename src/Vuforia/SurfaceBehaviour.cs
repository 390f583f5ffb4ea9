using UnityEngine;
namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the SurfaceAbstractBehaviour,
    /// a MonoBehaviour component that represents a surface for smart
    /// terrain augmentation.
    ///
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom monobehaviour functionality with smart terrain data, consider
    /// inheriting from this class.
    /// </summary>
    public class SurfaceBehaviour : SurfaceAbstractBehaviour
    {
    }
}
