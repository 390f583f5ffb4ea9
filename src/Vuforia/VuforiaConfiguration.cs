/*
 * The project's Vuforia configuration: a ScriptableObject that the factory creates with
 * ScriptableObject.CreateInstance, holding the settings defined in VuforiaAbstractConfiguration.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the VuforiaAbstractConfiguration,
    /// a ScriptableObject that holds the Vuforia configuration of the app.
    ///
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom configuration functionality, consider
    /// inheriting from this class.
    /// </summary>
    public class VuforiaConfiguration : VuforiaAbstractConfiguration
    {
    }
}
