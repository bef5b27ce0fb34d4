/*
 * In-game score dialog: Set fills both scores, the mode's time and role-themed backgrounds, and
 * keeps only the win or loss background. Closing plays a black transition, delayed when an
 * interstitial is ready, then runs the stored action and closes; the back button asks for quit
 * confirmation and returns to the start menu.
 */
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using System;
using UnityEngine;

namespace _Scripts.UI
{
    public class DialogScoreInGame : UIDialog
    {
        private Action _action;
        public UILabel labelScore0;
        public UILabel labelScore1;
        public UILabel labelTime;
        public UISprite spriteBg0;
        public UISprite spriteBg1;


        public GameObject backObj;
        public GameObject scBg;
        public GameObject lossBg;

        public void Set(Action action, int score0, int score1)
        {
            Platform.ShowAdsBanner();
            noBack = true;
            _action = action;
            ShellManager.Instance.HideGameMenu();
            Ball.Instance.ResetResult();
            labelScore0.text = score0.ToString();
            labelScore1.text = score1.ToString();
            string playerRes = CsvUtils.GetRole(GameManager.Instance.skinIdPlayer).resource;
            string enemyRes = CsvUtils.GetRole(GameManager.Instance.skinIdEnemy).resource;
            // Sprite names are a fixed prefix plus the role resource name with "BM_" removed.
            spriteBg0.spriteName = "UI_zhanDou_deFen_di_" + playerRes.Replace("BM_", string.Empty);
            spriteBg1.spriteName = "UI_zhanDou_deFen_di_" + enemyRes.Replace("BM_", string.Empty);
            labelTime.text = GameManager.Instance.modeManager.GetTime();
            backObj.SetActive(true);
            // A player win hides lossBg; any other result hides scBg.
            if (GameManager.Instance.lastWinTeamType == E_TeamType.Player)
            {
                lossBg.SetActive(false);
            }
            else
            {
                scBg.SetActive(false);
            }
        }

        private bool isClose;

        public override void CloseAction()
        {
            // isClose ignores repeat closes.
            if (isClose)
            {
                return;
            }
            Platform.HideAdsBanner();
            isClose = true;
            bool flag = Platform.ShowInterAdsReady();
            if (flag)
            {
                ShellManager.Instance.PlayBlackDelayNew(FinalClose, 1);
            }
            else
            {
                ShellManager.Instance.PlayBlack(FinalClose, 1);
            }
        }

        void FinalClose()
        {
            // The action runs before Close.
            if (_action != null)
            {
                _action();
            }
            Close();
        }

        private bool isReturn;

        public void BackAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            // Back runs only when the quit dialog calls it.
            ShellManager.Instance.ShowDialogQuitGame(Back);
        }

        /// <summary>
        /// Stops the match scene and runs a black transition ending in FinalBack, using
        /// PlayBlackDelayNew when an interstitial is ready.
        /// </summary>
        void Back()
        {
            isReturn = true;
            GameManager.Instance.HideAllActor();
            AudioManager.Instance.StopSound(SoundIds.Bgm_game);
            Platform.HideAdsBanner();
            bool flag = Platform.ShowInterAdsReady();
            if (flag)
            {
                ShellManager.Instance.PlayBlackDelayNew(FinalBack, 0);
            }
            else
            {
                ShellManager.Instance.PlayBlack(FinalBack, 0);
            }
        }

        void FinalBack()
        {
            // Resets isFive, marks the game as ended and returns to the start menu.
            GameManager.Instance.isFive = false;
            Close();
            ShellManager.Instance.isEndGame = true;
            ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu);
        }
    }
}
