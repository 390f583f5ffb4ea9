using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the TextRecoAbstractBehaviour,
    /// a MonoBehaviour component that represents a Word in
    /// the world.
    /// 
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom monobehaviour functionality with image target data, consider
    /// inheriting from this class.
    /// </summary>
    public class TextRecoBehaviour : TextRecoAbstractBehaviour
    {
    }
}
