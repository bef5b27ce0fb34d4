/*
 * Rewards the end of a league season. Set adds the reward to the saved money right away and pauses
 * the money display update. It also writes a message for staying in the league or for moving to a
 * new one, and shows the new league's logo. Closing the dialog opens the get-money dialog with the
 * same amount.
 */
using UnityEngine;
using _Scripts.UI._UIBase;

namespace _Scripts.UI {
	public class DialogRankReward : _Scripts.UI._UIBase.UIDialog {
		public UILabel labelInfo;
		public UISprite spriteLogo;
		public UILabel labelNum;

		private int _rewardNum;

		/// <summary>
		/// Gives "1st", "2nd" and "3rd" for 1-3, and adds "th" to every other number.
		/// </summary>
		private string GetRank (int index) {
			if (index == 1) {
				return "1st";
			} else if (index == 2) {
				return "2nd";
			} else if (index == 3) {
				return "3rd";
			} else {
				return index + "th";
			}
		}

		public void Set (int oldLevel, int newLevel, int rankNum, int rewardNum) {
			// Money is saved before the get-money dialog opens, and the display update is paused.
			ShellManager.Instance.stopUpdateMoney = true;
			int nowMoney = LocalDataManager.GetLocalData (LocalDataType.Money, 0);
			LocalDataManager.SetLocalData (LocalDataType.Money, nowMoney + rewardNum);
			this._rewardNum = rewardNum;
			string newName = CsvDataUtil.CsvUtils.GetLeagueConfig (newLevel).stepName;
			string oldName = CsvDataUtil.CsvUtils.GetLeagueConfig (oldLevel).stepName;
			string nowRank = GetRank (rankNum);
			if (oldLevel == newLevel) {
				labelInfo.text = "You've completed at " + rankNum + " place!";
			} else {
				labelInfo.text = "Advance to the [" + newName + " league] as the " + nowRank + 
				"  in the[" + oldName + " league]";
			}
			labelNum.text = "+" + rewardNum;
			HelpUtil.GetRankLogoName (spriteLogo, newLevel - 1);
			spriteLogo.MakePixelPerfect ();
			// The logo is 0.2 above its standard rank scale, after pixel-perfect sizing.
			spriteLogo.transform.localScale = (HelpUtil.GetRankLogoScale (newLevel - 1) + 0.2f) * UnityEngine.Vector3.one;
		}

		public override void CloseAction () {
			Close ();
			// Opens the get-money dialog with the reward stored by Set.
			ShellManager.Instance.ShowDialogGetMoney (_rewardNum);
		}
	}
}
