/*
 * The project's word behaviour: the factory adds it to a GameObject when a word is recognised,
 * and everything it does comes from WordAbstractBehaviour.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the WordAbstractBehaviour,
    /// a MonoBehaviour component that represents a Word in
    /// the world.
    ///
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom monobehaviour functionality with image target data, consider
    /// inheriting from this class.
    /// </summary>
    public class WordBehaviour : WordAbstractBehaviour
    {
    }
}
