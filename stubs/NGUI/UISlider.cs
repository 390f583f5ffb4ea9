// Stand-in for NGUI's UISlider: a progress bar's value (kept, not drawn).
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	/// <summary>Clamped to 0..1, as in NGUI.</summary>
	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
