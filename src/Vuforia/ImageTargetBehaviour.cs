using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the ImageTargetAbstractBehaviour,
    /// a MonoBehaviour component that represents an image target and
    /// stores Trackable ImageTarget runtime data.
    ///
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom monobehaviour functionality with image target data, consider
    /// inheriting from this class.
    /// </summary>
    public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
    {
    }
}
