/*
 * The project's cylinder target behaviour: the factory adds it to a GameObject when a cylinder
 * target is created, and everything it does comes from CylinderTargetAbstractBehaviour.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the CylinderTargetAbstractBehaviour,
    /// a MonoBehaviour component that represents a cylinder target and
    /// stores Trackable CylinderTarget runtime data.
    ///
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom monobehaviour functionality with image target data, consider
    /// inheriting from this class.
    /// </summary>
    public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
    {
    }
}
