using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the PropAbstractBehaviour,
    /// a monobehaviour component that represents a prop and
    /// stores unity scene prop runtime data.
    ///
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom monobehaviour functionality with image target data, consider
    /// inheriting from this class.
    /// </summary>
    public class PropBehaviour : PropAbstractBehaviour
    {
    }
}
