using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the VirtualButtonAbstractBehaviour,
    /// a MonoBehaviour component allowing the execution code on button press/
    ///  release.
    ///
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom monobehaviour functionality with image target data, consider
    /// inheriting from this class.
    /// </summary>
    public class VirtualButtonBehaviour : VirtualButtonAbstractBehaviour
    {
    }
}
