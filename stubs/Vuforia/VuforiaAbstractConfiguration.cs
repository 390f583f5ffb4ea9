// Stand-in for Vuforia's VuforiaAbstractConfiguration: the base of the project's VuforiaConfiguration asset.
using UnityEngine;

namespace Vuforia
{
	public abstract class VuforiaAbstractConfiguration : ScriptableObject
	{
	}
}
