// Stand-in for Vuforia's TrackableBehaviour and ITrackableEventHandler: a marker the camera may see.
// The host plays Vuforia's tracker by calling OnTrackerUpdate with the marker's new status; each
// registered handler then hears the change.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vuforia
{
	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public abstract class TrackableBehaviour : MonoBehaviour
	{
		public enum Status
		{
			NOT_FOUND = -1,
			UNKNOWN = 0,
			UNDEFINED = 1,
			DETECTED = 2,
			TRACKED = 3,
			EXTENDED_TRACKED = 4
		}

		protected string mTrackableName = "";
		protected Status mStatus = Status.UNKNOWN;
		readonly List<ITrackableEventHandler> mTrackableEventHandlers = new List<ITrackableEventHandler>();

		/// <summary>Set when Vuforia loads the marker (VuforiaRuntime.CreateImageTarget).</summary>
		public string TrackableName
		{
			get { return mTrackableName; }
			internal set { mTrackableName = value ?? ""; }
		}

		public Status CurrentStatus { get { return mStatus; } }

		/// <summary>
		/// Adds the handler and at once tells it the current status (from UNKNOWN), as Vuforia
		/// does, so a handler registered before the marker is seen hears it lost.
		/// </summary>
		public void RegisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler)
		{
			mTrackableEventHandlers.Add(trackableEventHandler);
			trackableEventHandler.OnTrackableStateChanged(Status.UNKNOWN, mStatus);
		}

		/// <summary>
		/// The tracker's report of this marker's status (called by the host each time the camera
		/// sees or loses it). When the status changes, every registered handler is told, in the
		/// order they registered.
		/// </summary>
		public void OnTrackerUpdate(Status newStatus)
		{
			// Vuforia follows one image target at a time (its default): another is not found while
			// one is tracked.
			if (this is ImageTargetAbstractBehaviour && newStatus >= Status.DETECTED && mStatus < Status.DETECTED
				&& FindObjectsOfType<ImageTargetAbstractBehaviour>().Any(t => t != this && t.mStatus >= Status.DETECTED))
				return;
			Status previousStatus = mStatus;
			mStatus = newStatus;
			if (previousStatus == newStatus)
				return;
			foreach (ITrackableEventHandler handler in mTrackableEventHandlers.ToArray())
				handler.OnTrackableStateChanged(previousStatus, newStatus);
		}
	}
}
