/*
 * On Awake, sets the loop flag of every particle system under each direct child, including
 * inactive ones, to the LoopControler value chosen in the inspector.
 */
using UnityEngine;

public class Switch_ParticleLoop_OnOff : MonoBehaviour {

	public bool LoopControler=true;

	void Awake () {

		loopEffectControl (LoopControler);

	}

	void loopEffectControl(bool setLoop)
	{
		foreach (Transform child in transform) {

			ParticleSystem[] allParticle = child.GetComponentsInChildren<ParticleSystem> (true);

			foreach (ParticleSystem thisParticle in allParticle) {
				
				thisParticle.loop = setLoop;
			}
		}
	}
}
