// Stand-in for NGUI UIPanel: holds alpha, depth and the clip offset; nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public int depth { get; set; }

	public Vector2 clipOffset { get; set; }

	public void SetDirty () { }
}
