/*
 * Runs a pick-the-chest reward screen: Set fills nine reward slots, shuffles them and lays out a
 * 3x3 grid of CardItem chests, and the player may open three at a time. Each CardShow call counts
 * one opened chest, updates saved counters, and calls UpdateDown, which either prompts for the
 * remaining picks or offers a video ad and a continue button. A finished ad runs AdDone, which
 * allows three more picks, so up to nine chests can be opened. Closing goes back to the progress
 * screen after a win, or fades back to the start menu otherwise.
 */
using UnityEngine;
using _Scripts.UI._UIBase;
using System;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using DG.Tweening;

namespace _Scripts.UI
{
	public class DialogOpenCard : UIDialog {
		public UILabel labelMoney;
		public UISprite roleTex;
		public UILabel labelCardMoney;
		public UnityEngine.Transform cardRoot;
		public UnityEngine.GameObject buttonAd;
		public UnityEngine.GameObject buttonContinue;
		public UnityEngine.GameObject chooseObj;
		public UILabel labelChoose;
		public UnityEngine.GameObject[] cardArry;
		public UILabel labelContinue;
		public UILabel labelInfo;
		private UnityEngine.GameObject prefab;
		private int[] rewardType;
		private int[] rewardNum;
		/// <summary>
		/// Chests opened so far in this dialog; also the index into rewardType and rewardNum that
		/// CardShow reveals in special mode.
		/// </summary>
		[NonSerialized]
		private int showNum;
		/// <summary>
		/// Number of picks allowed so far: 3 after Set, raised by 3 for each finished ad, up to 9.
		/// </summary>
		private int showAllNum;
		/// <summary>
		/// Makes the saved CardShow counter rise only once per dialog, on the first chest opened.
		/// </summary>
		private bool isAddOpen;
		/// <summary>
		/// Special mode for the first two CardShow sessions; the clicked chest is overwritten with
		/// the reward at slot showNum.
		/// </summary>
		private bool isSp;
		private CardItem[] itemArry;
		private bool _isWin;
		private GameObject[] boxArry;
		public UISprite spriteMoney;

		private void UpdateDown () {
			// Example: Set gives showAllNum 3, so after one pick leftNum is 2 and the prompt reads
			// "CHOOSE 2 CHESTS".
			int leftNum = showAllNum - showNum;
			if (leftNum == 0) {
				chooseObj.SetActive (false);
				if (Application.platform == RuntimePlatform.WindowsEditor) {
					// Nine allowed means both ad rounds are used up, so no ad is offered and the
					// continue button goes to the higher spot at once.
					if (showAllNum == 9) {
						buttonAd.SetActive (false);
						labelContinue.text = "CONTINUE";
						SetContine (true);
					} else {
						buttonAd.SetActive (true);
						// The lower continue button shows after 3 seconds, next to the ad button,
						// unless a new round has begun by then.
						Invoke ("ShowContinue", 3);
					}
				} else {
					if (Platform.IsVideoAdsReady ()) {
						if (showAllNum == 9) {
							buttonAd.SetActive (false);
							labelContinue.text = "CONTINUE";
							SetContine (true);
						} else {
							buttonAd.SetActive (true);
							Invoke ("ShowContinue", 3);
						}
					} else {
						buttonAd.SetActive (false);
						labelContinue.text = "CONTINUE";
						SetContine (true);
					}
				}
			} else {
				labelChoose.text = "CHOOSE " + leftNum + " CHESTS";
				chooseObj.SetActive (true);
				buttonAd.SetActive (false);
				buttonContinue.SetActive (false);
				// Only the first leftNum of the three markers are shown, so cardArry must hold at
				// least three objects.
				for (int i = 0; i < 3; i++) {
					if (i < leftNum) {
						cardArry [i].SetActive (true);
					} else {
						cardArry [i].SetActive (false);
					}
				}
			}
		}

		public void ShowContinue () {
			// If an ad round reopened the chooser, the continue button stays hidden.
			if (!chooseObj.activeSelf) {
				SetContine (false);
			}
		}

		public void CardShow (int index) {
			// In special mode the rewards come out in slot order, not in the order of the chests
			// clicked, so the slot that Set fixed is shown within a known range of picks.
			if (isSp) {
				itemArry [index].ReSet (rewardType [showNum], rewardNum [showNum]);
			}
			showNum += 1;
			// Uses up one stored card if any are left; the count is never taken below zero.
			int nowCardNum = LocalDataManager.GetLocalData (LocalDataType.CardNum, 0);
			if (nowCardNum > 0) {
				LocalDataManager.SetLocalData (LocalDataType.CardNum, nowCardNum - 1);
			}
			if (!isAddOpen) {
				isAddOpen = true;
				// The counter starts at 1 when nothing is saved; Set reads it to pick the role
				// reward and the special mode.
				int cardShow = LocalDataManager.GetLocalData (LocalDataType.CardShow, 1);
				LocalDataManager.SetLocalData (LocalDataType.CardShow, cardShow + 1);
			}
			UpdateDown ();
		}

		public bool CanShow () {
			return showNum < showAllNum;
		}

		public void Set (bool isWin) {
			_isWin = isWin;
			showAllNum = 3;
			// The shown balance leaves out the pending league reward, so it starts below the saved
			// money.
			int my = LocalDataManager.GetLocalData (LocalDataType.Money, 0) - GameManager.Instance.leagueRewardNum;
			labelMoney.text = my.ToString ();
			prefab = UnityEngine.Resources.Load ("UI/Item/cardItem") as UnityEngine.GameObject;
			rewardType = new int[9];
			rewardNum = new int[9];
			itemArry = new CardItem[9];
			for (int i = 0; i < 9; i++) {
				rewardType [i] = 0;
			}
			// Slots 0-5 get diaChest[0], slots 6-7 diaChest[1], and slot 8 diaChest[2]. All are
			// type 0 until slot 8 may become a role below.
			for (int i = 0; i < 9; i++) {
				if (i < 6) {
					rewardNum [i] = GlobalCsv.Get ().diaChest [0];
				} else if (i < 8) {
					rewardNum [i] = GlobalCsv.Get ().diaChest [1];
				} else {
					rewardNum [i] = GlobalCsv.Get ().diaChest [2];
				}
			}
			int cardShow = LocalDataManager.GetLocalData (LocalDataType.CardShow, 1);
			int roleNum = CsvUtils.GetRoleByCardShow (cardShow);
			// When the role index is -1 or the role is already owned, slot 8 stays as money and
			// the big-prize label shows that amount. Otherwise slot 8 becomes type 1 holding the
			// role number, and its icon is shown instead.
			if (roleNum == -1 || LocalDataManager.IsHaveInventory (E_InventoryType.Role, roleNum)) {
				labelCardMoney.text = GlobalCsv.Get ().diaChest [2].ToString ();
				labelCardMoney.transform.parent.gameObject.SetActive (true);
				roleTex.gameObject.SetActive (false);
			} else {
				rewardType [8] = 1;
				rewardNum [8] = roleNum;
				roleTex.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon (roleNum);
				roleTex.gameObject.SetActive (true);
				labelCardMoney.transform.parent.gameObject.SetActive (false);
			}

			// Reads the counter again after the role lookup. A value of 1 puts the slot-8 prize in
			// slots 0-2, so it comes out within the first three picks. A value of 2 puts it in
			// slots 3-8, which are only reached after an ad.
			int timeNum = LocalDataManager.GetLocalData (LocalDataType.CardShow, 1);
			if (timeNum <= 2) {
				isSp = true;
				int keyNum = -1;
				if (timeNum == 1) {
					keyNum = UnityEngine.Random.Range (0, 3);
					Swap (keyNum, 8);
				} else if (timeNum == 2) {
					keyNum = UnityEngine.Random.Range (3, 9);
					Swap (keyNum, 8);
				}
				// The shuffle leaves keyNum alone, so the prize keeps the slot it was just moved
				// to.
				RandomArry (keyNum);
			} else {
				RandomArry ();
			}
			int boxWidthX = 210;
			int boxWidthY = 204;
			int startY = -40;
			boxArry = new GameObject[9];
			// Grid position: x = i % 3, y = i / 3. Example: i = 5 gives x 2, y 1, so localPosition
			// (210, -40).
			for (int i = 0; i < 9; i++) {
				GameObject go = UnityEngine.Object.Instantiate (prefab) as UnityEngine.GameObject;
				boxArry [i] = go;
				go.transform.parent = cardRoot;
				int x = i % 3;
				int y = i / 3;
				go.transform.localPosition = new Vector3 ((x - 1) * boxWidthX, (y - 1) * boxWidthY + startY, 0);
				go.transform.localScale = UnityEngine.Vector3.one;
				itemArry [i] = go.GetComponent<CardItem> ();
				itemArry [i].Set (rewardType [i], rewardNum [i], i);
			}
		}

		private void Swap (int a, int b) {
			int temp = rewardType [a];
			rewardType [a] = rewardType [b];
			rewardType [b] = temp;

			temp = rewardNum [a];
			rewardNum [a] = rewardNum [b];
			rewardNum [b] = temp;
		}

		/// <summary>
		/// Makes 20 random pair swaps across all nine slots, skipping any pair that touches keyNum.
		/// The default -1 protects no slot, because Range(0, 9) yields only 0-8.
		/// </summary>
		private void RandomArry (int keyNum = -1) {
			for (int i = 0; i < 20; i++) {
				int a = UnityEngine.Random.Range (0, 9);
				int b = UnityEngine.Random.Range (0, 9);
				if (a == keyNum) {
					continue;
				} else if (b == keyNum) {
					continue;
				}
				Swap (a, b);
			}
		}

		public void AdAction () {
			// The Windows editor skips the ad and grants the extra round at once.
			if (Application.platform == RuntimePlatform.WindowsEditor) {
				AdDone ();
			} else {
				if (Platform.IsVideoAdsReady ()) {
					Platform.FlurryLogEventMap (FlurryTitle.AD_NEW, FlurryEvent.VideoAds5, "show");
					Platform.FlurryLogEventMap (FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "show");
					Platform.ShowVideoAds (AdDone);
				} else {
					// With no ad ready, the ad button is replaced by the higher continue button.
					buttonAd.SetActive (false);
					labelContinue.text = "CONTINUE";
					SetContine (true);
				}
			}

		}

		/// <summary>
		/// The high spot is y -440 and the low spot is y -505, which sits under the ad button.
		/// </summary>
		public void SetContine (bool isHigh) {
			if (isHigh) {
				buttonContinue.transform.localPosition = new Vector3 (0, -440, 0);
			} else {
				buttonContinue.transform.localPosition = new Vector3 (0, -505, 0);
			}
			buttonContinue.SetActive (true);
		}

		private void AdDone () {
			buttonAd.SetActive (false);
			SetContine (true);
			Platform.FlurryLogEventMap (FlurryTitle.AD_NEW, FlurryEvent.VideoAds5, "success");
			Platform.FlurryLogEventMap (FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
			// Example: after three picks showNum is 3, and raising showAllNum to 6 makes
			// UpdateDown ask for three more chests.
			showAllNum += 3;
			UpdateDown ();
		}

		public override void CloseAction () {
			if (_isWin) {
				ShellManager.Instance.ShowProgress ();
				Close ();
			} else {
				ReturnMenu ();
			}
		}

		public void ReturnMenu () {
			// Needs boxArry from Set; it hides all nine chests before the screen fades out.
			for (int i = 0; i < 9; i++) {
				boxArry [i].SetActive (false);
			}
			GameManager.Instance.HideAllActor ();
			AudioManager.Instance.StopSound (SoundIds.Bgm_game);
			Platform.HideAdsBanner ();
			// The fade uses the delayed variant when an interstitial ad is ready; both call
			// FinalBack at the end.
			if (Platform.ShowInterAdsReady ()) {
				ShellManager.Instance.PlayBlackDelayNew (FinalBack, 0);
			} else {
				ShellManager.Instance.PlayBlack (FinalBack, 0);
			}
		}

		private void FinalBack () {
			GameManager.Instance.isFive = false;
			Close ();
			ShellManager.Instance.isEndGame = true;
			ShellManager.Instance.SetActiveMenu (E_MenuType.StartMenu);
		}

		/// <summary>
		/// Passes the coin fly-out to ShellManager with this dialog's money label and sprite as the
		/// target.
		/// </summary>
		public void ShowCoin(int moneyNum, int id, Transform ts) {
			ShellManager.Instance.ShowCoin (ts, moneyNum, id, labelMoney, spriteMoney, false);
		}
	}
}
