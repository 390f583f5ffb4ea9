using UnityEngine;
using Vuforia;
namespace Vuforia
{
	/// <summary>
	/// This class allows us to fix a cryptic issue clearly described in our documentation here:
	/// https://developer.vuforia.com/resources/dev-guide/split-type-targets
	/// A component of this type is placed in a stencil that masks out a portion of the image behind it using a Mask Shader. 
	/// The purpose of this class is to allow the mask shader to write zeros to the depth buffer outside the visible area of the image.
	/// This hides the areas of a 3D scene that are outside the boundaries of the image but inside the boundaries of the camera image.
	/// If we don't do this, 3D augmentations could appear on top of the masking Shader
	/// If the app has Thermal Guard built in and this code does not work we recommend 
	/// developers switch to placing a black cube where the missing section of mesh would be 
	/// to block camera video and using transparency for all the materials on the target. 
	/// The Team has seen some overheating issues with this code on older devices.
	/// </summary>
	public class HideExcessAreaBehaviour : HideExcessAreaAbstractBehaviour
	{
	}
}
