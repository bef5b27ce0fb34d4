/*
 * Shows the league groups in a UIWrapContent scroll view with three recycled RankGroupItem rows
 * covering seven rows, 0 to 6. Set shows the time to the next league refresh and springs the view
 * to the player's league. OnUpdateItem gives each recycled row its row number.
 */
using UnityEngine;

namespace _Scripts.UI {
	public class DialogRankLeagueNewNew : _Scripts.UI._UIBase.UIDialog {
		public UILabel labelTime;
		public UIWrapContent wrapContent;
		private UIScrollView scroll;
		private UnityEngine.GameObject _prefab;
		private UnityEngine.GameObject[] loopItemArry;

		private int leagueLevel;
		private int nowRank;

		private RankNode outNode = new RankNode ();

		public void Set () {
			long refreashTime = LocalDataManager.GetLocalDataLong (LocalDataType.LeagueTime);
			// A saved refresh time from an earlier period shows "00h00m"; otherwise hours to the
			// period end and minutes to the next hour are shown.
			if (refreashTime / HelpUtil.leagueRefreshTime != System.DateTime.Now.Ticks / HelpUtil.leagueRefreshTime) {
				labelTime.text = "00h00m";
			} else {
				int rHour = (int)((HelpUtil.leagueRefreshTime - System.DateTime.Now.Ticks % HelpUtil.leagueRefreshTime) / HelpUtil.hourTime);
				int rMin = (int)((HelpUtil.hourTime - System.DateTime.Now.Ticks % HelpUtil.hourTime) / HelpUtil.minTime);
				labelTime.text = rHour.ToString ("00") + "h" + rMin.ToString ("00m");
			}
			leagueLevel = LocalDataManager.GetLocalData (LocalDataType.LeagueLevel, 1);
			nowRank = GameManager.Instance.fakeRankManager.GetLeagueRank ();
			scroll = wrapContent.transform.parent.GetComponent<UIScrollView> ();
			int height = 950;
			// Targets the middle of the player's group with 950-unit rows, level 7 first. Example:
			// level 5 gives 950*2 + 475 = 2375.
			SpringPanel.Begin (scroll.gameObject, new Vector3 (0, height * (7 - leagueLevel) + height / 2, 0), 5);
			SetItem ();
		}

		private void SetItem () {
			wrapContent.onInitializeItem = OnUpdateItem;
			loopItemArry = new UnityEngine.GameObject[3];
			_prefab = UnityEngine.Resources.Load ("UI/Item/RankGroupItem") as UnityEngine.GameObject;
			for (int i = 0; i < 3; i++) {
				loopItemArry [i] = UnityEngine.Object.Instantiate (_prefab) as UnityEngine.GameObject;
				loopItemArry [i].transform.parent = wrapContent.transform;
				loopItemArry [i].transform.localScale = UnityEngine.Vector3.one;
				loopItemArry [i].transform.localPosition = UnityEngine.Vector3.zero;
				loopItemArry [i].name = "Item_" + i;
			}
			// Wrap indices from -6 to 0 give seven rows, one for each league level.
			wrapContent.minIndex = -6;
			wrapContent.maxIndex = 0;
			wrapContent.SortBasedOnScrollMovement ();
		}

		public override void CloseAction () {
			AudioManager.Instance.PlaySound (SoundIds.Ui_close);
			Close ();
		}

		private void OnUpdateItem (UnityEngine.GameObject go, int index, int realIndex) {
			// Negates the wrap index so the rows count from 0 upward.
			realIndex = -realIndex;
			go.GetComponent<RankGroupItem> ().Set (realIndex);
		}
	}
}
