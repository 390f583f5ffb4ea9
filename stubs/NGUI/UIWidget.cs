// Stand-in for NGUI's UIWidget: a widget's tint, whose alpha is the widget's alpha. Nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public Color color = Color.white;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}
