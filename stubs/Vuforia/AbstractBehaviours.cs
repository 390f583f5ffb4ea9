// Stand-in for Vuforia's *AbstractBehaviour base classes that the project's behaviours in
// src/Vuforia derive from. The trackable kinds derive from TrackableBehaviour; the rest are plain
// MonoBehaviours.
using UnityEngine;

namespace Vuforia
{
	/// <summary>
	/// These bases are empty in this stub. Vuforia's own trackable behaviours carry members for
	/// their kind, such as an image target's size, which none of these have here.
	/// </summary>
	public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour { }
	public abstract class MultiTargetAbstractBehaviour : TrackableBehaviour { }
	public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour { }
	public abstract class ObjectTargetAbstractBehaviour : TrackableBehaviour { }
	public abstract class VuMarkAbstractBehaviour : TrackableBehaviour { }
	public abstract class WordAbstractBehaviour : TrackableBehaviour { }
	public abstract class PropAbstractBehaviour : TrackableBehaviour { }
	public abstract class SurfaceAbstractBehaviour : TrackableBehaviour { }

	public abstract class MaskOutAbstractBehaviour : MonoBehaviour
	{
		public Material maskMaterial;
	}

	public abstract class VirtualButtonAbstractBehaviour : MonoBehaviour { }
	public abstract class TurnOffAbstractBehaviour : MonoBehaviour { }
	public abstract class TextRecoAbstractBehaviour : MonoBehaviour { }
	public abstract class HideExcessAreaAbstractBehaviour : MonoBehaviour { }
	public abstract class ReconstructionAbstractBehaviour : MonoBehaviour { }
	public abstract class ReconstructionFromTargetAbstractBehaviour : MonoBehaviour { }
	public abstract class UserDefinedTargetBuildingAbstractBehaviour : MonoBehaviour { }
	public abstract class VideoBackgroundAbstractBehaviour : MonoBehaviour { }
}
