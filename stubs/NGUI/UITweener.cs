// Stand-in for NGUI's UITweener: plays once from "from" to "to" over duration seconds (after delay,
// real time as NGUI's default ignoreTimeScale) while enabled, then disables itself.
// ResetToBeginning puts it back at the start.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay = 0f;
	public float duration = 1f;

	float mElapsed;

	public void ResetToBeginning()
	{
		mElapsed = 0f;
		OnUpdate(0f);
	}

	void Update()
	{
		mElapsed += Time.unscaledDeltaTime;
		if (mElapsed < delay)
			return;
		float t = duration > 0f ? Mathf.Clamp01((mElapsed - delay) / duration) : 1f;
		OnUpdate(t);
		if (t >= 1f)
		{
			mElapsed = 0f;
			enabled = false;
		}
	}

	/// <summary>Applies the tween at factor 0..1.</summary>
	protected abstract void OnUpdate(float factor);
}
