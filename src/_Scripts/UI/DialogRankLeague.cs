/*
 * Builds the league table in a UIVTable: a header with the league logo, name and time to the next
 * refresh, then one row per rank from 1 to leagueNum + 1. The player's row goes at the player's
 * rank, and AI rows fill the other ranks. After the promotion rank a "zone up" divider is added,
 * and after the promotion-plus-relegation rank a "zone down" divider. playerId counts every added
 * row, dividers included, and the scroll is set from the player row's position.
 */
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI {
	public class DialogRankLeague : _Scripts.UI._UIBase.UIDialog {
		public UISprite spriteLogo;
		public _Scripts.UI._UIBase.UIVTable table;
		public UILabel labelTime;
		public UILabel labelName;

		private UnityEngine.GameObject prefab0;
		private UnityEngine.GameObject prefab1;
		private UnityEngine.GameObject prefab2;

		private int leagueLevel;
		private int nowRank;

		private int[] flag;
		private int[] icon;
		private int[] aiName;
		/// <summary>
		/// Row position of the player in the table, counting dividers, set by AddPlayer.
		/// </summary>
		private int playerIndex;

		public void Set () {
			long refreashTime = LocalDataManager.GetLocalDataLong (LocalDataType.LeagueTime);
			// A saved refresh time in an earlier period than now shows a zero countdown.
			if (refreashTime / HelpUtil.leagueRefreshTime != System.DateTime.Now.Ticks / HelpUtil.leagueRefreshTime) {
				labelTime.text = "00h00m";
			} else {
				// Hours left until the end of the current period, and minutes left until the next
				// whole hour, both found by integer division of the remainders.
				int rHour = (int)((HelpUtil.leagueRefreshTime - System.DateTime.Now.Ticks % HelpUtil.leagueRefreshTime) / HelpUtil.hourTime);
				int rMin = (int)((HelpUtil.hourTime - System.DateTime.Now.Ticks % HelpUtil.hourTime) / HelpUtil.minTime);
				labelTime.text = rHour.ToString ("00") + "h" + rMin.ToString ("00m");
			}
			aiName = LocalDataManager.GetIntArray (LocalDataType.LeagueName);
			flag = LocalDataManager.GetIntArray (LocalDataType.LeagueFlag);
			icon = LocalDataManager.GetIntArray (LocalDataType.LeagueIcon);
			prefab0 = UnityEngine.Resources.Load ("UI/Item/RankLeague") as UnityEngine.GameObject;
			prefab1 = UnityEngine.Resources.Load ("UI/Item/RankZone") as UnityEngine.GameObject;
			prefab2 = UnityEngine.Resources.Load ("UI/Item/RankLeague1") as UnityEngine.GameObject;
			leagueLevel = LocalDataManager.GetLocalData (LocalDataType.LeagueLevel, 1);
			HelpUtil.GetRankLogoName (spriteLogo, leagueLevel - 1);
			spriteLogo.MakePixelPerfect ();
			// The logo is scaled 0.4 above its standard rank scale after pixel-perfect sizing.
			spriteLogo.transform.localScale = (HelpUtil.GetRankLogoScale (leagueLevel - 1) + 0.4f) * UnityEngine.Vector3.one;
			CsvData.LeagueConfig nowConfig = CsvDataUtil.CsvUtils.GetLeagueConfig (leagueLevel);
			labelName.text = nowConfig.stepName + " League";
			nowRank = GameManager.Instance.fakeRankManager.GetLeagueRank ();
			int playerId = 0;
			for (int i = 1; i <= HelpUtil.leagueNum + 1; i++) {
				if (nowRank == i) {
					AddPlayer (playerId);
					playerId += 1;
				} else {
					AddItem (i, playerId);
					playerId += 1;
				}
				if (i == nowConfig.promotionZone) {
					AddZone (true, playerId);
					playerId++;
				} else if (i != HelpUtil.leagueNum + 1 && i == nowConfig.promotionZone + nowConfig.relegationZone) {
					AddZone (false, playerId);
					playerId++;
				}
			}
			// With four or fewer rows after the player, the table scrolls to the bottom; otherwise
			// it scrolls so the player row is the fifth row, or stays at the top when the player
			// is in the first five.
			if (playerId - playerIndex <= 4) {
				table.ScrollToBottom ();
			} else {
				if (playerIndex <= 4) {
					table.SetScrollY (0);
				} else {
					table.SetScrollY (playerIndex - 4);
				}
			}
			// Clamping runs 0.1 seconds later through Invoke, after the rows added this frame.
			Invoke ("ClampTable", 0.1f);
		}

		private void ClampTable () {
			table.ClampTable ();
		}

		private void AddZone (bool isUp, int playerId) {
			GameObject go = GameObject.Instantiate (prefab1) as GameObject;
			if (go != null) {
				RankZone item = go.GetComponent<RankZone> ();
				item.Set (isUp);
				table.AddItem (go, playerId);
			}
		}

		private void AddPlayer (int playerId) {
			GameObject go = GameObject.Instantiate (prefab2) as GameObject;
			if (go != null) {
				playerIndex = playerId;
				// The player row sticks to the top or bottom edge when scrolled out of view.
				go.GetComponent<_Scripts.UI._UIBase.UIVTableItem> ().StickToTop = true;
				go.GetComponent<_Scripts.UI._UIBase.UIVTableItem> ().StickToBottom = true;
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
				// Maps a rank to an index in the AI arrays: ranks after the player move down one,
				// then all become 0-based. Example: player at rank 3 gives rank 2 index 1 and rank
				// 5 index 3.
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

		public override void CloseAction () {
			Close ();
		}

		public void ViewAction () {
			ShellManager.Instance.ShowDialogInfo1 ();
		}
	}
}
