/*
 * When Vuforia is enabled, Awake destroys this object's MeshRenderer and its child named "Text"
 * together with that child's own children, while the other components stay.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom handler that occludes a Word when it detected in the physical world.
    /// For performance reasons this script simply destroys the Word and its children
    /// when Vuforia is activated
    ///
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom monobehaviour functionality with image target data, consider
    /// inheriting from this class.
    /// </summary>
    public class TurnOffWordBehaviour : MonoBehaviour
    {
        #region UNITY_MONOBEHAVIOUR_METHODS

        void Awake()
        {
            if (VuforiaRuntimeUtilities.IsVuforiaEnabled())
            {
                MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
                Destroy(meshRenderer);
                // FindChild looks only at direct children, and a missing child is skipped by the
                // null check.
                Transform childText = transform.FindChild("Text");
                if (childText != null)
                {
                    Destroy(childText.gameObject);
                }
            }
        }

        #endregion // UNITY_MONOBEHAVIOUR_METHODS
    }
}
