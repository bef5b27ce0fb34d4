/*
 * Shows a scrolling leaderboard that UIWrapContent draws with ten recycled RankItem rows. Set
 * builds the list from the time passed since the last saved refresh, gets the player's rank, and
 * springs the scroll view toward the player. OnUpdateItem turns each negative wrap index into a
 * row. When the player is in the top 125, the list is shown as it is. Otherwise rows 0-99 are the
 * top 100, row 100 is a gap marker, and rows 101-150 show the 50 entries around the player.
 */
using UnityEngine;
using System.Collections.Generic;

namespace _Scripts.UI {
	public class DialogRank : _Scripts.UI._UIBase.UIDialog {
		public UIWrapContent wrapContent;
		private UIScrollView scroll;
		private List<RankNode> nowList;
		private UnityEngine.GameObject _prefab;
		private UnityEngine.GameObject[] loopItemArry;
		private int firstRank;
		private int currentRank;
		private bool isTop100;
		/// <summary>
		/// A single RankNode reused for the gap row and for rows past the end of nowList; each use
		/// overwrites its fields.
		/// </summary>
		private RankNode outNode = new RankNode ();

		public void Set () {
			firstRank = LocalDataManager.GetLocalData (LocalDataType.RankFirst, 0);
			// Number of whole refresh periods since the saved RankTime, found by integer division
			// of the current ticks.
			int numTime = (int)(System.DateTime.Now.Ticks / HelpUtil.rankRefreshTime) - LocalDataManager.GetLocalData (LocalDataType.RankTime, 0);
			nowList = GameManager.Instance.fakeRankManager.GetRankList (numTime);
			currentRank = GameManager.Instance.fakeRankManager.GetPlayerRank ();
			scroll = wrapContent.transform.parent.GetComponent<UIScrollView> ();
			if (currentRank <= 125) {
				isTop100 = true;
				if (currentRank > 5) {
					// Centres the player's row with 110-unit rows. Example: rank 10 gives 110*9 +
					// 55 = 1045.
					SpringPanel.Begin (scroll.gameObject, new Vector3 (0, 110 * (currentRank + 1 - 2) + 55, 0), 5);
				}
			} else {
				isTop100 = false;
				// Same formula for rank 125, the first row of the 25 shown before the player in
				// the lower block.
				SpringPanel.Begin (scroll.gameObject, new Vector3 (0, 13695, 0), 5);
			}
			SetItem ();
		}

		private void SetItem () {
			wrapContent.onInitializeItem = OnUpdateItem;
			loopItemArry = new UnityEngine.GameObject[10];
			_prefab = UnityEngine.Resources.Load ("UI/Item/RankItem") as UnityEngine.GameObject;
			for (int i = 0; i < 10; i++) {
				loopItemArry [i] = UnityEngine.Object.Instantiate (_prefab) as UnityEngine.GameObject;
				loopItemArry [i].transform.parent = wrapContent.transform;
				loopItemArry [i].transform.localScale = UnityEngine.Vector3.one;
				loopItemArry [i].transform.localPosition = UnityEngine.Vector3.zero;
				loopItemArry [i].name = "Item_" + i;
			}
			if (isTop100) {
				// Rows run 0 to 149 (150 rows) in the top case, or 0 to 150 when the extra gap row
				// is needed; wrap indices count down from 0, so the bounds are negative.
				wrapContent.minIndex = -149;
			} else {
				wrapContent.minIndex = -150;
			}
			wrapContent.maxIndex = 0;
			wrapContent.SortBasedOnScrollMovement ();
		}

		public override void CloseAction () {
			AudioManager.Instance.PlaySound (SoundIds.Ui_close);
			Close ();
		}

		private void OnUpdateItem (UnityEngine.GameObject go, int index, int realIndex) {
			// Wrap indices are 0 or below, so they are negated to get a row number from 0 upward.
			realIndex = -realIndex;
			if (isTop100) {
				// No bounds check here, so nowList must hold at least 150 entries when the player
				// is in the top 125.
				go.GetComponent<RankItem> ().Set (realIndex, nowList [realIndex], true);
			} else {
				if (realIndex < 100) {
					go.GetComponent<RankItem> ().Set (realIndex, nowList [realIndex], true);
				} else {
					if (realIndex == 100) {
						// The gap row's id is the number of ranks skipped between 100 and the
						// lower block.
						outNode.id = currentRank - 100 - 25;
						go.GetComponent<RankItem> ().Set (realIndex, outNode, false);
					} else {
						// Row 101 maps to currentRank - 25. Example: rank 300 shows list indices
						// 275 to 324 in rows 101-150.
						int nowIndex = realIndex - 101 + currentRank - 25;
						if (nowIndex >= nowList.Count) {
							// Past the end of the list, a blank entry with the next rank number
							// and score 0 is shown.
							outNode.id = nowIndex + 1;
							outNode.score = 0;
							go.GetComponent<RankItem> ().Set (nowIndex, outNode, true);
						} else {
							go.GetComponent<RankItem> ().Set (nowIndex, nowList [nowIndex], true);
						}
					}
				}
			}
		}
	}
}
