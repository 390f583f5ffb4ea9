/*
 * Sets the game manager's Shenmegui flag, which the manager's Update handles by starting the next
 * wave's spawning.
 */
using UnityEngine;

public class ListenerAnimator : MonoBehaviour {

	public void JustCreatMonster()
	{
        DefensiveTowerGameManager.us.Shenmegui = true;


    }

}
