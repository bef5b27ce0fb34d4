// Stand-in for NGUI UIGrid: Reposition lays the active children out in one row or column.
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition ()
	{
		int n = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(n * cellWidth, 0f, t.localPosition.z)
				: new Vector3(0f, -n * cellHeight, t.localPosition.z);
			n++;
		}
	}
}
