// Stand-in for NGUI's UITexture: a widget showing a texture, filled from 0 to 1 (kept, not drawn).
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;

	float mFillAmount = 1f;

	/// <summary>Clamped to 0..1, as in NGUI.</summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
