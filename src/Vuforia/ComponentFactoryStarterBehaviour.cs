/*
 * Installs the project's behaviour factory when the component wakes. Awake reflects over the
 * instance methods declared on the runtime type, public and non-public, and calls each one marked
 * FactorySetter as a parameterless Action. SetBehaviourComponentFactory uses this to assign
 * VuforiaBehaviourComponentFactory to BehaviourComponentFactory.Instance. That factory adds the
 * concrete behaviour classes declared in this project to a given GameObject and returns each as
 * its abstract base type, so code holding the factory gets these subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// This Starter class is in charge to initialize the BehaviourComponent factory proper of the platform (Unity).
    ///
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom monobehaviour functionality with image target data, consider
    /// inheriting from this class.
    /// </summary>
    public class ComponentFactoryStarterBehaviour : MonoBehaviour
    {
        void Awake()
        {
            // DeclaredOnly means a subclass scans only its own methods, not the ones inherited
            // from this class.
            var methods = GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).ToList();
            methods.AddRange(GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly));

            // CreateDelegate throws when a marked method does not take no arguments and return
            // void, so every FactorySetter method must match Action; a method carrying the
            // attribute twice runs twice.
            foreach (var method in methods)
                foreach (var a in method.GetCustomAttributes(true))
                    if (a is FactorySetter && (Delegate.CreateDelegate(typeof(Action), this, method) as Action) != null)
                        (Delegate.CreateDelegate(typeof(Action), this, method) as Action)();
        }

        /// <summary>
        /// Assigns a new factory on each Awake, replacing whatever Instance held before.
        /// </summary>
        [FactorySetter]
        void SetBehaviourComponentFactory()
        {
            Debug.Log("Setting BehaviourComponentFactory");
            BehaviourComponentFactory.Instance = new VuforiaBehaviourComponentFactory();
        }
    }

	/// <summary>
	/// This concrete factory implementation is in charge of instantiating all Vuforia MonoBehaviours in a 
	/// Unity App when they can't be bound via the ComponentBinding implementations (MonoBindingBehaviours)
	/// Since there is no need to have Bind/Unbind for Vuforia Behaviours, there is no need for IBindingBehavioursComponentFactory yet
	/// 
	/// Changes made to this file could be overwritten when upgrading the Vuforia version.
	/// When implementing custom monobehaviour functionality with image target data, consider
	/// inheriting from this class.
	/// </summary>
	public class VuforiaBehaviourComponentFactory : IBehaviourComponentFactory
	{
        /// <summary>
        /// Each Add method attaches a new component of the concrete type and returns it, so
        /// repeated calls add further components to the same GameObject.
        /// </summary>
        public MaskOutAbstractBehaviour AddMaskOutBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<MaskOutBehaviour>();
        }

        public VirtualButtonAbstractBehaviour AddVirtualButtonBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<VirtualButtonBehaviour>();
        }

        public TurnOffAbstractBehaviour AddTurnOffBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<TurnOffBehaviour>();
        }

        public ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<ImageTargetBehaviour>();
        }

        public MultiTargetAbstractBehaviour AddMultiTargetBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<MultiTargetBehaviour>();
        }

        public CylinderTargetAbstractBehaviour AddCylinderTargetBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<CylinderTargetBehaviour>();
        }

        public WordAbstractBehaviour AddWordBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<WordBehaviour>();
        }

        public TextRecoAbstractBehaviour AddTextRecoBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<TextRecoBehaviour>();
        }

		public ObjectTargetAbstractBehaviour AddObjectTargetBehaviour(GameObject gameObject)
		{
			return gameObject.AddComponent<ObjectTargetBehaviour> ();
		}

		public VuMarkAbstractBehaviour AddVuMarkBehaviour(GameObject gameObject)
		{
			return gameObject.AddComponent<VuMarkBehaviour> ();
		}

		/// <summary>
		/// Creates a ScriptableObject instance instead of a component, with no GameObject involved.
		/// </summary>
		public VuforiaAbstractConfiguration CreateVuforiaConfiguration()
		{
			return ScriptableObject.CreateInstance<VuforiaConfiguration>();
		}
	}
}
