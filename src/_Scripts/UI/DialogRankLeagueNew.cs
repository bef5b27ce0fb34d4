/*
 * Builds a multi-league table in a UIVTable. It adds one row per league level from 7 down to 1,
 * with a long row for the player's level and short rows for the others. The ranks 1 to
 * leagueNumNew + 1 of the current league go right after the long row. The player's entry uses the
 * same prefab as the AI rows, placed at the player's rank. The header shows the time to the next
 * league refresh, and the scroll is set from the player row's position in the whole table.
 */
using UnityEngine;

namespace _Scripts.UI {
	public class DialogRankLeagueNew : _Scripts.UI._UIBase.UIDialog {
		public _Scripts.UI._UIBase.UIVTable table;
		public UILabel labelTime;

		private UnityEngine.GameObject prefab0;
		private UnityEngine.GameObject prefabLong;
		private UnityEngine.GameObject prefabShort;

		private int leagueLevel;
		private int nowRank;

		private int[] flag;
		private int[] icon;
		private int[] aiName;
		/// <summary>
		/// Row position of the player among all table rows, level rows included.
		/// </summary>
		private int playerIndex;

		public void Set () {
			long refreashTime = LocalDataManager.GetLocalDataLong (LocalDataType.LeagueTime);
			// A saved time in a past refresh period gives "00h00m"; otherwise hours to the period
			// end and minutes to the next hour are shown.
			if (refreashTime / HelpUtil.leagueRefreshTime != System.DateTime.Now.Ticks / HelpUtil.leagueRefreshTime) {
				labelTime.text = "00h00m";
			} else {
				int rHour = (int)((HelpUtil.leagueRefreshTime - System.DateTime.Now.Ticks % HelpUtil.leagueRefreshTime) / HelpUtil.hourTime);
				int rMin = (int)((HelpUtil.hourTime - System.DateTime.Now.Ticks % HelpUtil.hourTime) / HelpUtil.minTime);
				labelTime.text = rHour.ToString ("00") + "h" + rMin.ToString ("00m");
			}
			aiName = LocalDataManager.GetIntArray (LocalDataType.LeagueName);
			flag = LocalDataManager.GetIntArray (LocalDataType.LeagueFlag);
			icon = LocalDataManager.GetIntArray (LocalDataType.LeagueIcon);
			prefab0 = UnityEngine.Resources.Load ("UI/Item/RankLeagueNew") as UnityEngine.GameObject;
			prefabLong = UnityEngine.Resources.Load ("UI/Item/RankLeagueLevelLong") as UnityEngine.GameObject;
			prefabShort = UnityEngine.Resources.Load ("UI/Item/RankLeagueLevelShort") as UnityEngine.GameObject;
			leagueLevel = LocalDataManager.GetLocalData (LocalDataType.LeagueLevel, 1);
			nowRank = GameManager.Instance.fakeRankManager.GetLeagueRank ();
			int playerId = 0;

			// Levels above the player's own come first, top level 7 down. Example: level 5 adds
			// short 7, short 6 and long 5, so the ranks start at row 3.
			for (int i = 7; i >= leagueLevel; i--) {
				if (i == leagueLevel) {
					AddLong (i, playerId);
				} else {
					AddShort (i, playerId);
				}
				playerId += 1;
			}

			for (int i = 1; i <= HelpUtil.leagueNumNew + 1; i++) {
				if (nowRank == i) {
					AddPlayer (playerId);
					playerId += 1;
				} else {
					AddItem (i, playerId);
					playerId += 1;
				}
			}

			// Lower leagues follow the rank list as short rows, down to level 1.
			for (int i = leagueLevel - 1; i >= 1; i--) {
				AddShort (i, playerId);
				playerId += 1;
			}

			// Four or fewer rows after the player means scroll to the bottom; otherwise the player
			// row becomes the fifth row shown, or the table stays at the top.
			if (playerId - playerIndex <= 4) {
				table.ScrollToBottom ();
			} else {
				if (playerIndex <= 4) {
					table.SetScrollY (0);
				} else {
					table.SetScrollY (playerIndex - 4);
				}
			}
			// The clamp is deferred 0.1 seconds through Invoke.
			Invoke ("ClampTable", 0.1f);
		}

		private void ClampTable () {
			table.ClampTable ();
		}

		private void AddPlayer (int playerId) {
			GameObject go = GameObject.Instantiate (prefab0) as GameObject;
			if (go != null) {
				playerIndex = playerId;
				RankLeague item = go.GetComponent<RankLeague> ();
				int roleId = LocalDataManager.GetInventoryId (E_InventoryType.Role);
				int exp = LocalDataManager.GetLocalData (LocalDataType.LeagueExp, 0);
				item.Set (nowRank, "Player", 0, roleId + 6, exp, CsvDataUtil.CsvUtils.GetLeagueReward (leagueLevel, nowRank), false);
				table.AddItem (go, playerId);
			}
		}

		private void AddItem (int rank, int playerId) {
			GameObject go = GameObject.Instantiate (prefab0) as GameObject;
			if (go != null) {
				RankLeague item = go.GetComponent<RankLeague> ();
				// Ranks after the player move down one before the 0-based index is taken, because
				// the player fills one rank that has no AI entry.
				int nowRank = rank;
				if (rank > this.nowRank) {
					nowRank--;
				}
				nowRank--;

				string nameS = GameManager.Instance.fakeRankManager.GetNameById (aiName [nowRank]);
				int exp = GameManager.Instance.fakeRankManager.GetCurrentLeagueScore (nowRank + 1);
				item.Set (rank, nameS, flag [nowRank], icon [nowRank], exp, CsvDataUtil.CsvUtils.GetLeagueReward (leagueLevel, rank), false);
				table.AddItem (go, playerId);
			}
		}

		private void AddLong (int index, int playerId) {
			GameObject go = GameObject.Instantiate (prefabLong) as GameObject;
			if (go != null) {
				RankLeagueLevel item = go.GetComponent<RankLeagueLevel> ();
				// Level rows are given a 0-based level, so level 1 becomes 0.
				item.Set (index - 1);
				table.AddItem (go, playerId);
			}
		}

		private void AddShort (int index, int playerId) {
			GameObject go = GameObject.Instantiate (prefabShort) as GameObject;
			if (go != null) {
				RankLeagueLevel item = go.GetComponent<RankLeagueLevel> ();
				item.Set (index - 1);
				table.AddItem (go, playerId);
			}
		}

		public override void CloseAction () {
			Close ();
		}
	}
}
