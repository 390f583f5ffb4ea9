/*
 * Shows or hides a marker's child content as Vuforia reports it found or lost, and drives one of
 * two modes chosen by OpenDEFTower. Start registers with the TrackableBehaviour on the same
 * GameObject, and each status change then reaches OnTrackingFound or OnTrackingLost. In "DefTower"
 * mode, found resumes time, counts the sightings of this load in the static Num and sets enemy
 * strength by id, lost sets timeScale to 0, and Update runs the cooldowns and the clock for the
 * marker found first (a card never found, or found after another, runs neither). Any other mode
 * places NPCs, opens the door once and starts the round two seconds after found.
 */
using UnityEngine;
namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ITrackableEventHandler interface.
    ///
    /// Changes made to this file could be overwritten when upgrading the Vuforia version.
    /// When implementing custom event handler behavior, consider inheriting from this class instead.
    /// </summary>
    public class DefaultTrackableEventHandler : MonoBehaviour,
	                                            ITrackableEventHandler
	{
		#region PRIVATE_MEMBER_VARIABLES
		/// <summary>
		/// Shared by every handler, set back to 0 as the handlers start with their scene and
		/// incremented on each DefTower found, so only the first found of each load sees 1.
		/// </summary>
		public static int Num = 0;
        private TrackableBehaviour mTrackableBehaviour;
		public Transform gameobj;
		public bool TrackingOn;
		public float Aggressivity;
		/// <summary>
		/// Set only by the handler that saw Num reach 1; in every other handler it stays 0, so
		/// their id is compared against 0.
		/// </summary>
		private int temp;
		public int id;
		public GameObject[] MonserAttack;
		public GameObject BulletAttack;
		#endregion
		/// <summary>
		/// Compared exactly against "DefTower"; any other value, null included, selects shooting
		/// mode.
		/// </summary>
		public string OpenDEFTower;
		public static bool isFoundTarget;
		public GameObject text;
		/// <summary>
		/// Stays false if StartDoor throws, so the door is tried again on the next found.
		/// </summary>
		private bool isStart;

        #region UNTIY_MONOBEHAVIOUR_METHODS

        void Start()
		{
			Num = 0;
			TrackingOn = true;
			mTrackableBehaviour = GetComponent<TrackableBehaviour>();
			if (mTrackableBehaviour)
			{
				mTrackableBehaviour.RegisterTrackableEventHandler(this);
			}
		}

		void Update()
		{
			if (OpenDEFTower == "DefTower" && TrackingOn && temp == id) {
				// Scaled by time: 0.018 a second empties a full fill in about 56 seconds (the
				// arrows' 0.021 in about 48), and the drain stops while timeScale is 0.
				DefensiveTowerGameManager.us.ElerictCooling.fillAmount -= 0.018f * Time.deltaTime;
				DefensiveTowerGameManager.us.FireCooling.fillAmount -= 0.018f * Time.deltaTime;
				DefensiveTowerGameManager.us.ArrowCooling.fillAmount -= 0.021f * Time.deltaTime;

				// deltaTime is scaled, so this clock stops while timeScale is 0.
				DefensiveTowerGameManager.us.GameSimTime += Time.deltaTime;
				// Rolls seconds into minutes: at 59.02 the minute count goes up and seconds
				// restart from 0; once IsOver is set, minutes stop but seconds keep climbing.
				if (DefensiveTowerGameManager.us.GameSimTime > 59 && !DefensiveTowerGameManager.us.IsOver) {
					DefensiveTowerGameManager.us.GameMinuteTime += 1;
					DefensiveTowerGameManager.us.GameSimTime = 0;
				}
			}

		}

        #endregion // UNTIY_MONOBEHAVIOUR_METHODS



        #region PUBLIC_METHODS

        /// <summary>
        ///  Implementation of the ITrackableEventHandler function called when the
        ///  tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }
        }
	
		/// <summary>
		/// Reached through Invoke by its name, so renaming it stops the delayed round start.
		/// </summary>
		void StartGame1()
		{
			ShootManager.sManager.StartGame();
		}
        #endregion // PUBLIC_METHODS



        #region PRIVATE_METHODS

        private void OnTrackingFound()
        {
			if (OpenDEFTower == "DefTower") {
				text.SetActive (false);

				Time.timeScale = 1;
				Num++;

				if (Num == 1) {
					temp = id;
					print (temp);
					// Only the very first found across all handlers reparents gameobj here, at
					// local (0, 0.1) with its current local z kept.
					gameobj.SetParent (transform);
					gameobj.localPosition = new Vector3 (0, 0.1f, gameobj.transform.localPosition.z);
				} else if (Num > 1) {
					if (id != temp) {
						// A different marker after the first shows the text and turns TrackingOn
						// off, which keeps this marker's content hidden below.
						text.SetActive (true);
						TrackingOn = false;
					} else {
						print ("sda");
						TrackingOn = true;
					}
				}

				print (Num);

				// ids 1, 2 and 3 map to strength 1, 1.2 and 1.5; any other id leaves it unchanged.
				// This runs even when TrackingOn is off.
				if (id == 1) {

					for (int i = 0; i < MonserAttack.Length; i++) {
						MonserAttack [i].GetComponent<Moveing> ().SetAggressivity (1);
					}
					BulletAttack.GetComponent<Bullet> ().SetAggressivity (1);
				} else if (id == 2) {
					for (int i = 0; i < MonserAttack.Length; i++) {
						MonserAttack [i].GetComponent<Moveing> ().SetAggressivity (1.2f);
					}
					BulletAttack.GetComponent<Bullet> ().SetAggressivity (1.2f);
				} else if (id == 3) {
					for (int i = 0; i < MonserAttack.Length; i++) {
						MonserAttack [i].GetComponent<Moveing> ().SetAggressivity (1.5f);
					}
					BulletAttack.GetComponent<Bullet> ().SetAggressivity (1.5f);
				}
			} 

			if (OpenDEFTower != "DefTower") {
				try {
					ShootManager.sManager.SetNPCSPos (true);
				} catch (System.Exception e) {

				}
			}


			// Passing true includes inactive children, so they are toggled as well.
			Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
			Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

			if(OpenDEFTower != "DefTower"){
				isFoundTarget = true;
				// Scheduled on every found, so each re-acquired marker queues another StartGame1.
				Invoke ("StartGame1", 2f);

				if(!isStart){
					try{
						ShootManager.sManager.StartDoor();
						isStart = true;
					}catch(System.Exception e){
					}
				}
			}


			if (OpenDEFTower == "DefTower") {
				if (TrackingOn) {
					// Enable rendering:
					foreach (Renderer component in rendererComponents) {
						component.enabled = true;
					}

					// Enable colliders:
					foreach (Collider component in colliderComponents) {
						component.enabled = true;
					}

					if(Camera.main.GetComponent<GameManager>()){
						Camera.main.GetComponent<GameManager>().UpLevelGun(0);
					}

					Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
				} else {
				}
			} else {
				// Enable rendering:
				foreach (Renderer component in rendererComponents) {
					component.enabled = true;
				}

				// Enable colliders:
				foreach (Collider component in colliderComponents) {
					component.enabled = true;
				}

				if(Camera.main.GetComponent<GameManager>()){
					Camera.main.GetComponent<GameManager>().UpLevelGun(0);
				}

				Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
			}

        }



        /// <summary>
        /// Hides the content in both modes regardless of TrackingOn; only the NPC or pause step
        /// differs by mode.
        /// </summary>
        private void OnTrackingLost()
        {

			if(OpenDEFTower != "DefTower"){
                try
                {
                    ShootManager.sManager.SetNPCSPos(false);
                }   
                catch (System.Exception e)
                {
			}
			}else{
				Time.timeScale = 0;
			}


            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

			isFoundTarget = false;

            // Disable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = false;
            }

            // Disable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = false;
            }

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        }
		#endregion // PRIVATE_METHODS
	}
}
