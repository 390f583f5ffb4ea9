/*
 * When Vuforia is enabled, replaces every material slot of the renderer on this GameObject with
 * maskMaterial from the base class; otherwise it returns early and leaves the materials as they
 * are.
 */
using UnityEngine;
using Vuforia;

namespace Vuforia
{
    /// <summary>
    /// A custom handler that assigns the mask material to every material slot
    /// of the renderer when Vuforia is enabled.
    ///
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom monobehaviour functionality with image target data, consider
    /// inheriting from this class.
    /// </summary>
    public class MaskOutBehaviour : MaskOutAbstractBehaviour
    {
        void Start()
        {
            if (!VuforiaRuntimeUtilities.IsVuforiaEnabled())
                return;

            var renderer = GetComponent<Renderer>();
            int materialCount = renderer.materials.Length;
            if (materialCount == 1)
            {
                renderer.sharedMaterial = maskMaterial;
            }
            else
            {
                // Several slots get an array of the same length, each slot holding the one
                // maskMaterial, so three slots give three references to it.
                Material[] sharedMaterialArray = new Material[materialCount];
                for (int i = 0; i < materialCount; i++)
                    sharedMaterialArray[i] = maskMaterial;
                renderer.sharedMaterials = sharedMaterialArray;
            }
        }
    }
}
