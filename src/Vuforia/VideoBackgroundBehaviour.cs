using UnityEngine;
using Vuforia;

namespace Vuforia
{
    /// <summary>
    /// A custom implementation of the VideoBackgroundAbstractBehaviour, a monobehaviour component
    /// that controls the video background of the video background.
    ///
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom monobehaviour functionality with video background data, consider
    /// inheriting from this class.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class VideoBackgroundBehaviour : VideoBackgroundAbstractBehaviour
    {
    }
}
