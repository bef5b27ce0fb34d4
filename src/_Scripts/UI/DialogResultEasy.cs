/*
 * Shows the short two-score result panel. Each side's background sprite comes from the player's
 * and enemy's role resource names, and the win or lose art is toggled. On a win only Continue
 * shows. On a loss an ad button appears when a video ad is ready, or always in the Windows editor,
 * and a decline button appears after three seconds unless the ad has already finished. AdDone runs
 * the caller's action and closes. CloseAction sends a win to a reward, card or progress dialog,
 * and a loss to a card dialog or back to the start menu.
 */
using System;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using UnityEngine;
using Object = UnityEngine.Object;

namespace _Scripts.UI
{
    public class DialogResultEasy : UIDialog
    {
        public UISprite spriteBg0;
        
        public UISprite spriteBg1;
        
        public GameObject winObj;

        public GameObject loseObj;

        public UILabel labelScore0;

        public UILabel labelScore1;

        public GameObject buttonContinue;

        public GameObject buttonAd;

        public GameObject buttonNo;

        /// <summary>
        /// Callback from Set, run only after a rewarded ad completes.
        /// </summary>
        private Action _action;

        private bool _isWin;

        /// <summary>
        /// Set by AdDone so a later ShowContinue leaves buttonNo hidden.
        /// </summary>
        private bool isOpen;

        public void Set(Action action, bool isWin, int score0, int score1)
        {
            _action = action;

            _isWin = isWin;

            string name0 = CsvUtils.GetRole(GameManager.Instance.skinIdPlayer).resource;
            
            string name1 = CsvUtils.GetRole(GameManager.Instance.skinIdEnemy).resource;

            // The sprite name is the prefix plus the role resource with "BM_" removed, so a
            // resource "BM_A" selects the prefix plus "A".
            spriteBg0.spriteName = "UI_zhanDou_deFen_di_" + name0.Replace("BM_", string.Empty);

            spriteBg1.spriteName = "UI_zhanDou_deFen_di_" + name1.Replace("BM_", string.Empty);
            
            Platform.ShowAdsBanner();

            ShellManager.Instance.HideGameMenu();

            if (isWin)
            {
                winObj.SetActive(true);
                
                loseObj.SetActive(false);
            }
            else
            {
                winObj.SetActive(false);
                
                loseObj.SetActive(true);
            }

            labelScore0.text = score0.ToString();

            labelScore1.text = score1.ToString();

            if (isWin)
            {

                buttonContinue.SetActive(true);

                buttonAd.SetActive(false);

                buttonNo.SetActive(false);
            }
            else
            {
                // In the Windows editor the ad button always shows, because AdAction there calls
                // AdDone without playing an ad.
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    buttonContinue.SetActive(false);

                    buttonAd.SetActive(true);

                    buttonNo.SetActive(false);

                    // Reveals the decline button after three seconds through ShowContinue, called
                    // by name.
                    Invoke("ShowContinue", 3);
                }
                else
                {
                    if (Platform.IsVideoAdsReady())
                    {
                        buttonContinue.SetActive(false);

                        buttonAd.SetActive(true);

                        buttonNo.SetActive(false);

                        Invoke("ShowContinue", 3);
                    }
                    else
                    {
                        buttonContinue.SetActive(true);

                        buttonAd.SetActive(false);

                        buttonNo.SetActive(false);
                    }
                }
            }

            // FiveWin is incremented on every call, win or loss.
            int fiveWin = LocalDataManager.GetLocalData(LocalDataType.FiveWin, 0) + 1;

            LocalDataManager.SetLocalData(LocalDataType.FiveWin, fiveWin);
        }

        /// <summary>
        /// Outside the editor, nothing happens when no video ad is ready.
        /// </summary>
        public void AdAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);

            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                AdDone();
            }
            else
            {
                if (Platform.IsVideoAdsReady())
                {
                    Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds0, "show");
                    Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "show");
                    Platform.ShowVideoAds(AdDone);
                }
            }
        }

        public void AdDone()
        {
            isOpen = true;
            
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds0, "success");
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");

            // leagueMoney is reloaded from saved money, and the game menu is refreshed before the
            // caller's action runs.
            GameManager.Instance.leagueMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            
            ShellManager.Instance.UpdateGameMenu();

            if (_action != null)
            {
                _action.Invoke();
            }

            Platform.HideAdsBanner();

            Close();
        }

        public void ShowContinue()
        {
            if (!isOpen)
            {
                buttonNo.SetActive(true);
            }
        }

        /// <summary>
        /// The reward lookup uses TaskLevel minus one, with TaskLevel defaulting to 1. An id of 0
        /// means no reward. On a win the order is: an unowned role, then an unowned ball, then the
        /// card dialog when a key was taken and CardNum is 3, otherwise the progress view.
        /// </summary>
        public override void CloseAction()
        {
            int levelId =LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);

            int roleId = CsvUtils.GetLevelVideoRole(levelId - 1);

            int ballId = CsvUtils.GetLevelVideoBall(levelId - 1);

            if (this._isWin)
            {
                if (roleId != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Role, roleId))
                {
                    ShellManager.Instance.ShowDialogAdRewardNew(roleId, 0);
                }else if (ballId != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Ball, ballId))
                {
                    ShellManager.Instance.ShowDialogAdRewardNew(ballId, 1);
                }else if (GameManager.Instance.isGetKey&&LocalDataManager.GetLocalData(LocalDataType.CardNum, 0) == 3)
                {
                    ShellManager.Instance.ShowDialogOpenCard(true);
                }
                else
                {
                    ShellManager.Instance.ShowProgress();
                }

                Close();
            }
            else
            {
                if (GameManager.Instance.isGetKey&&LocalDataManager.GetLocalData(LocalDataType.CardNum, 0) == 3)
                {
                    ShellManager.Instance.ShowDialogOpenCard(false);
                    Close();
                }
                else
                {
                    // ReturnMenu does not close right away; FinalBack closes after the fade.
                    ReturnMenu();
                }
            }
        }

        public void ReturnMenu()
        {
            GameManager.Instance.HideAllActor();

            AudioManager.Instance.StopSound(SoundIds.Bgm_game);
            
            Platform.HideAdsBanner();
        
            // Both branches fade to black and then call FinalBack; the delayed variant is used
            // when an interstitial is ready.
            if (Platform.ShowInterAdsReady())
            {
                
                ShellManager.Instance.PlayBlackDelayNew(FinalBack,0);
            }
            else
            {
                ShellManager.Instance.PlayBlack(FinalBack,0);
            }
        }

        private void FinalBack()
        {
            // Clears isFive, closes the panel, marks the game as ended and switches to the start
            // menu.
            GameManager.Instance.isFive = false;

            Close();
            
            ShellManager.Instance.isEndGame = true;
            
            ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu);
        }
    }
}
