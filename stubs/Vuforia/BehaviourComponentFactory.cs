// Stand-in for Vuforia's BehaviourComponentFactory, IBehaviourComponentFactory and FactorySetter:
// the factory through which Vuforia adds its behaviours, which the project's
// ComponentFactoryStarterBehaviour installs.
using System;
using UnityEngine;

namespace Vuforia
{
	public interface IBehaviourComponentFactory
	{
		MaskOutAbstractBehaviour AddMaskOutBehaviour(GameObject gameObject);
		VirtualButtonAbstractBehaviour AddVirtualButtonBehaviour(GameObject gameObject);
		TurnOffAbstractBehaviour AddTurnOffBehaviour(GameObject gameObject);
		ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject);
		MultiTargetAbstractBehaviour AddMultiTargetBehaviour(GameObject gameObject);
		CylinderTargetAbstractBehaviour AddCylinderTargetBehaviour(GameObject gameObject);
		WordAbstractBehaviour AddWordBehaviour(GameObject gameObject);
		TextRecoAbstractBehaviour AddTextRecoBehaviour(GameObject gameObject);
		ObjectTargetAbstractBehaviour AddObjectTargetBehaviour(GameObject gameObject);
		VuMarkAbstractBehaviour AddVuMarkBehaviour(GameObject gameObject);
		VuforiaAbstractConfiguration CreateVuforiaConfiguration();
	}

	public static class BehaviourComponentFactory
	{
		/// <summary>Null until a factory is installed.</summary>
		public static IBehaviourComponentFactory Instance { get; set; }
	}

	/// <summary>Marks a method that installs a factory (see ComponentFactoryStarterBehaviour).</summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public class FactorySetter : Attribute
	{
	}
}
