// Stand-in for Vuforia loading a marker from its data set: the host's entry to put an image target
// on a GameObject. Vuforia adds the behaviour through BehaviourComponentFactory.Instance, so the
// project's factory builds it.
using System;
using UnityEngine;

namespace Vuforia
{
	public static class VuforiaRuntime
	{
		/// <summary>
		/// Adds an image target named trackableName to gameObject through the installed factory
		/// (ComponentFactoryStarterBehaviour must have woken first) and returns it.
		/// </summary>
		public static ImageTargetAbstractBehaviour CreateImageTarget(GameObject gameObject, string trackableName)
		{
			if (BehaviourComponentFactory.Instance == null)
				throw new InvalidOperationException("No BehaviourComponentFactory installed: ComponentFactoryStarterBehaviour has not woken");
			ImageTargetAbstractBehaviour target = BehaviourComponentFactory.Instance.AddImageTargetBehaviour(gameObject);
			target.TrackableName = trackableName;
			return target;
		}
	}
}
