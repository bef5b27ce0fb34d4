/*
 * Keeps two scroll views under the first child in step. One loops through UIWrapContent and the
 * other is a plain view laid out by UIGrid, and each holds ITEMNUM copies of one prefab. Init must
 * run first: it finds both views and builds both item sets. After that, UpdateLoop or UpdateSingle
 * shows one view and hides the other. GetRealNum maps a loop index to a data index using offset.
 */
using System;
using UnityEngine;
namespace _Scripts.UI._UIBase
{
	/// <summary>
	/// 无限滚动scrollview的容器。
	/// 内部使用一个loopscrollview和一个非loopscrollview两个 scrollview来完成，提供接口保证两者内部数据同步。
	/// 
	/// </summary>
	public class UIXScrollView : MonoBehaviour {

		[NonSerialized]
		public UIScrollView LoopScroll;
		[NonSerialized]
		public UIScrollView SingleScroll;
		int offset = 0;
		Transform loopRoot;
		Transform singleRoot;
		UIWrapContent wrapContent;
		[NonSerialized]
		public GameObject[] loopItemArry;
		[NonSerialized]
		public GameObject[] singleItemArry;
		int ITEMNUM;
		bool isVertical;
		Vector3 initPos;

		GameObject _prefab;
		bool isInit;

		/// <summary>
		/// convert the number of item from loopScroll's to realIndex
		/// </summary>
		/// <returns>The real number.</returns>
		/// <param name="x">The item index in the loopScroll.</param>
		public int GetRealNum(int x)
		{
			// Vertical wrap indices run downward from offset, so they are negated. With offset 5
			// and vertical, x = -2 gives 7; with horizontal, x = 2 gives 7.
			if (isVertical)
				return -x + offset;
			else
				return x + offset;
		}

		/// <summary>
		/// UpdateLoop reads offset, so set it before calling UpdateLoop.
		/// </summary>
		public void SetOffset(int x)
		{
			offset = x;
		}

		void InitVar()
		{
			// Expects children named LoopScroll and SingleScroll under the first child, each with
			// a Container child; the loop container must carry a UIWrapContent.
			LoopScroll = transform.GetChild(0).Find("LoopScroll").GetComponent<UIScrollView>();
		SingleScroll = transform.GetChild(0).Find("SingleScroll").GetComponent<UIScrollView>();

		// The loop view's starting position, restored on each UpdateLoop.
		initPos = LoopScroll.transform.localPosition;
		loopRoot = LoopScroll.transform.Find("Container");
		singleRoot= SingleScroll.transform.Find("Container");

		wrapContent = loopRoot.gameObject.GetComponent<UIWrapContent>();
		isVertical = LoopScroll.movement == UIScrollView.Movement.Vertical;
		}

		void GenLoop()
		{
			// Items start at the container origin; the wrap content or the grid positions them
			// later.
			loopItemArry = new GameObject[ITEMNUM];

			for (int i = 0; i < ITEMNUM; i++)
			{
				loopItemArry[i] = Instantiate(_prefab) as GameObject;
				loopItemArry[i].transform.parent = loopRoot;
				loopItemArry[i].transform.localScale = Vector3.one;
				loopItemArry[i].transform.localPosition = Vector3.zero;
				loopItemArry[i].name = "Item_" + i;
			}
		}

		void GenSingle()
		{
			singleItemArry = new GameObject[ITEMNUM];

			for (int i = 0; i < ITEMNUM; i++)
			{
				singleItemArry[i] = Instantiate(_prefab) as GameObject;
				singleItemArry[i].transform.parent = singleRoot;
				singleItemArry[i].transform.localScale = Vector3.one;
				singleItemArry[i].transform.localPosition = Vector3.zero;
				singleItemArry[i].name = "Item_" + i;
			}
		}

		/// <summary>
		/// 需要在界面一开始打开的时候就调用
		/// </summary>
		public void Init(GameObject prefab, int num,UIWrapContent.OnInitializeItem OnUpdateItem)
		{
			// Scene lookups happen only on the first call; later calls destroy the old item sets
			// before building new ones.
			if (!isInit)
			{
				isInit = true;
				InitVar();
			}
			else
			{
				// Uses the previous ITEMNUM, since it is replaced below.
				for (int i = 0; i < ITEMNUM; i++)
				{
					Destroy(loopItemArry[i]);
					Destroy(singleItemArry[i]);
				}
			}
			ITEMNUM = num;
			_prefab = prefab;
			// The wrap content calls this to fill each loop item as it scrolls into place.
			wrapContent.onInitializeItem = OnUpdateItem;
			GenLoop();
			GenSingle();
		}

		/// <summary>
		/// 更新loopScroll，需要对游戏物体赋值。
		/// </summary>
		/// <param name="num">Number.</param>
		public void UpdateLoop(int num)
		{
			LoopScroll.gameObject.SetActive(true);
		SingleScroll.gameObject.SetActive(false);

		for (int i = 0; i < ITEMNUM; i++)
		{
			loopItemArry[i].SetActive(true);
		}
		MoveUIPanel(LoopScroll.gameObject, initPos);
		if (isVertical)
		{
			// Both branches make GetRealNum cover 0 to num-1. For example, num 10 with offset 2
			// gives vertical -7 to 2 and horizontal -2 to 7, and both map to 9..0 or 0..9.
			wrapContent.minIndex = -num + 1 + offset;
			wrapContent.maxIndex = 0 + offset;
		}
		else
		{
			wrapContent.minIndex = 0 - offset;
			wrapContent.maxIndex = num - 1 - offset;
		}
		wrapContent.SortBasedOnScrollMovement();
		}

		/// <summary>
		/// 更新SingleScroll，需要通过传入函数对游戏物体赋值。
		/// </summary>
		/// <param name="num">Number.</param>
		/// <param name="action">Action.</param>
		public void UpdateSingle(int num, Action<GameObject,int> action)
		{
			LoopScroll.gameObject.SetActive(false);
		SingleScroll.gameObject.SetActive(true);

		for (int i = 0; i < ITEMNUM; i++)
		{
			// Only the first num items get the action and are shown; if num is above ITEMNUM, only
			// ITEMNUM items are filled.
			if (i < num)
			{
				action(singleItemArry[i],i);
				singleItemArry[i].SetActive(true);
			}
			else
			{
				singleItemArry[i].SetActive(false);
			}

		}

		// Lays out the visible items first, then scrolls the view back to its start.
		singleRoot.GetComponent<UIGrid>().Reposition();
		SingleScroll.ResetPosition();
		}

		//缓动panel的位置。
		void MoveUIPanel(GameObject obj, Vector3 target)
		{
			// Jumps at once to target and shifts clipOffset the opposite way, so the visible area
			// stays put. Moving from y=100 to y=0 adds 100 to clipOffset.y.
			Transform t = obj.transform;
		UIPanel panel = obj.GetComponent<UIPanel>();

		Vector3 startPosition = t.localPosition;
		Vector3 endPosition = target;
		t.localPosition = endPosition;
		Vector3 dest = endPosition - startPosition;

		Vector2 clipOffset = panel.clipOffset;
		clipOffset.x -= dest.x;
		clipOffset.y -= dest.y;
		panel.clipOffset = clipOffset;
		}

	}
}
