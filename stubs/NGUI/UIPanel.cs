// Stand-in for NGUI's UIPanel: a group of widgets faded together by its alpha (kept, not drawn).
using UnityEngine;

public class UIPanel : UIRect
{
	float mAlpha = 1f;

	/// <summary>Clamped to 0..1, as in NGUI.</summary>
	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
