// Stand-in for NGUI UIWrapContent: lays its children out in a row or column of itemSize and recycles them
// around the panel's clip centre, calling onInitializeItem(item, wrapIndex, realIndex) for each placed item.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem (GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	public int minIndex = 0;
	public int maxIndex = 0;
	public OnInitializeItem onInitializeItem;

	List<Transform> mChildren = new List<Transform>();
	UIPanel mPanel;

	bool vertical
	{
		get
		{
			// Checks only the direct parent and counts a missing scroll view as vertical; NGUI
			// uses the enclosing panel's scroll view and lays nothing out without one.
			UIScrollView s = transform.parent != null ? transform.parent.GetComponent<UIScrollView>() : null;
			return s == null || s.movement == UIScrollView.Movement.Vertical;
		}
	}

	void Start ()
	{
		SortBasedOnScrollMovement();
		WrapContent();
	}

	// Stands in for NGUI's re-wrap on every clip move of the panel.
	void Update ()
	{
		WrapContent();
	}

	public void SortBasedOnScrollMovement ()
	{
		bool v = vertical;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++) list.Add(transform.GetChild(i));
		mChildren = v ? list.OrderByDescending(t => t.localPosition.y).ToList() : list.OrderBy(t => t.localPosition.x).ToList();
		for (int i = 0; i < mChildren.Count; i++)
		{
			Transform t = mChildren[i];
			t.localPosition = v ? new Vector3(0f, -i * itemSize, 0f) : new Vector3(i * itemSize, 0f, 0f);
			UpdateItem(t, i, v);
		}
	}

	public void WrapContent ()
	{
		if (mChildren.Count == 0 || itemSize == 0) return;
		if (mPanel == null && transform.parent != null) mPanel = transform.parent.GetComponent<UIPanel>();
		Vector2 center = (mPanel != null ? mPanel.clipOffset : Vector2.zero) - (Vector2)transform.localPosition;
		bool v = vertical;
		float ext = itemSize * mChildren.Count * 0.5f;
		bool moved = true;
		// Loops until no item moves, whereas NGUI makes one pass per clip move.
		while (moved)
		{
			moved = false;
			for (int i = 0; i < mChildren.Count; i++)
			{
				Transform t = mChildren[i];
				if (t == null) continue;
				Vector3 pos = t.localPosition;
				float d = v ? pos.y - center.y : pos.x - center.x;
				float shift = d < -ext ? ext * 2f : d > ext ? -ext * 2f : 0f;
				if (shift == 0f) continue;
				if (v) pos.y += shift; else pos.x += shift;
				int realIndex = (int)System.Math.Round((v ? pos.y : pos.x) / itemSize);
				if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
				{
					t.localPosition = pos;
					UpdateItem(t, i, v);
					moved = true;
				}
			}
		}
	}

	void UpdateItem (Transform item, int index, bool v)
	{
		if (onInitializeItem == null) return;
		int realIndex = (int)System.Math.Round((v ? item.localPosition.y : item.localPosition.x) / itemSize);
		onInitializeItem(item.gameObject, index, realIndex);
	}
}
