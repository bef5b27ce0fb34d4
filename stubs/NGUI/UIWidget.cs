// Stand-in for NGUI UIWidget: holds colour, depth, size, texture and material; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	Color mColor = Color.white;
	int mWidth = 100;
	int mHeight = 100;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public int depth { get; set; }

	/// <summary>
	/// Stored as given, while NGUI raises widths below the minimum to it.
	/// </summary>
	public int width { get { return mWidth; } set { mWidth = value; } }

	public int height { get { return mHeight; } set { mHeight = value; } }

	public virtual Texture mainTexture { get; set; }

	public virtual Material material { get; set; }

	public UIDrawCall.OnRenderCallback onRender { get; set; }

	public void SetDimensions (int w, int h)
	{
		mWidth = w;
		mHeight = h;
	}

	public virtual void MakePixelPerfect () { }

	public void SetDirty () { }
}
