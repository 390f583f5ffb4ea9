/*
 * When Vuforia is enabled, Awake destroys the MeshRenderer and MeshFilter on this GameObject, so
 * it is no longer drawn while its other components remain; with Vuforia disabled the mesh stays.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom handler that occludes objects when a surface target is being
    /// tracked. For performance reasons this script simply destroys the renderer
    /// and meshfilter present on the GameObject.
    ///
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom monobehaviour functionality with image target data, consider
    /// inheriting from this class.
    /// </summary>
    public class TurnOffBehaviour : TurnOffAbstractBehaviour
    {
        #region UNITY_MONOBEHAVIOUR_METHODS

        void Awake()
        {
            if (VuforiaRuntimeUtilities.IsVuforiaEnabled())
            {
                MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
                // Destroy takes effect at the end of the frame, not at once.
                Destroy(meshRenderer);
                MeshFilter meshFilter = GetComponent<MeshFilter>();
                Destroy(meshFilter);
            }
        }

        #endregion // UNITY_MONOBEHAVIOUR_METHODS
    }
}
