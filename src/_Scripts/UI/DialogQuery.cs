/*
 * Yes/no confirmation dialog. YesAction closes it, runs the stored callback if there is one, then
 * acts on the query type: Exit quits the application, GetRank saves the rated flag and opens
 * rating, QuitGame does nothing more.
 */
using UnityEngine;
using System;

namespace _Scripts.UI {
	public class DialogQuery : UI._UIBase.UIDialog {

		private Action yesAction;
		private E_QuertyType type;

		public void Set (E_QuertyType type, Action action) {
			yesAction = action;
			this.type = type;
		}

		/// <summary>
		/// Changes only the type; a callback stored by an earlier Set stays in place.
		/// </summary>
		public void Set (E_QuertyType type) {
			this.type = type;
		}

		public void Set () {
		}

		public void YesAction () {
			// The dialog is closed before the callback runs, so a callback that opens another
			// dialog is not followed by this close.
			CloseAction ();
			if (yesAction != null)
				yesAction ();
			if (type == E_QuertyType.Exit) {
				UnityEngine.Application.Quit ();
			} else if (type == E_QuertyType.GetRank) {
				LocalDataManager.SetLocalData (LocalDataType.Rate, true);
				Platform.Rating ();
			} else if (type == E_QuertyType.QuitGame) {
				
			}
		}

		public void NoAction () {
			CloseAction ();
		}

		public override void CloseAction () {
			AudioManager.Instance.PlaySound (SoundIds.Ui_close);
			base.CloseAction ();
		}
	}
}
