/*
 * Two end-of-round dialogs. DialogScore shows both scores on role-themed backgrounds; after a loss
 * with a video ad ready it offers a retry whose fill drains over adTime seconds in Update, and
 * Continue leads to the result dialog, the time-mode dialog or, on a draw, a black transition that
 * runs the stored action. DialogScore1 shows a result background, closes itself after 2s and picks
 * the next screen: a reward offer, the card dialog, the progress screen or the easy result dialog.
 * Both keep the callback passed to Set and use it only on some exit paths.
 */
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using System;
using UnityEngine;

namespace _Scripts.UI
{
    public class DialogScore : UIDialog
    {
        private bool _isWin;
        private bool _isFianl;
        /// <summary>
        /// Caller's callback; run after the video retry or a draw, and passed on to the time-mode
        /// dialog.
        /// </summary>
        private Action _action;
        public GameObject retryObj;
        public UILabel labelScore0;
        public UILabel labelScore1;
        public UITexture spriteRematch;
        public UISprite spriteBg0;
        public UISprite spriteBg1;
        public GameObject buttonContinue;

        public GameObject bg0;
        public GameObject bg1;
        public GameObject bg2;

        public UILabel labelButton;

        public UILabel labelTime;


        /// <summary>
        /// Seconds left to accept the retry ad; starts at GameManager.adTime in Set and counts down
        /// in Update.
        /// </summary>
        private float fTime;

        /// <summary>
        /// True when the two scores are equal; only Set assigns it.
        /// </summary>
        private bool isDraw;


        private int _score0, _score1;

        public void Set(bool isWin, bool isFinal, Action action, int score0, int score1, bool isDrawMode)
        {
            Platform.ShowAdsBanner();
            if (Ball.Instance != null)
            {
                Ball.Instance.ResetResult();
            }
            noBack = true;

            if (score0 == score1)
            {
                isDraw = true;
            }

            _score0 = score0;
            _score1 = score1;




            bg0.SetActive(false);
            bg1.SetActive(false);
            bg2.SetActive(false);
            // One of three backgrounds: bg2 in draw mode with the mode's time, bg0 on equal
            // scores, bg1 otherwise.
            if (isDrawMode)
            {
                labelTime.text = GameManager.Instance.modeManager.GetTime();
                bg2.SetActive(true);
            }
            else if (isDraw)
            {
                bg0.SetActive(true);
            }
            else
            {
                bg1.SetActive(true);
            }



            _isWin = isWin;
            _isFianl = isFinal;
            _action = action;
            ShellManager.Instance.HideGameMenu();
            if (Ball.Instance != null)
            {
                Ball.Instance.ResetResult();
            }
            // A win or a draw shows Continue only; a loss offers the retry ad when one is ready,
            // relabels the button and hides it for 3s.
            if (isWin || isDraw)
            {
                retryObj.SetActive(false);
                labelButton.text = "CONTINUE";
            }
            else if (Platform.IsVideoAdsReady())
            {
                retryObj.SetActive(true);
                labelButton.text = "NO THANKS";
                HideContinue();
            }
            else
            {
                retryObj.SetActive(false);
                labelButton.text = "CONTINUE";
            }
            labelScore0.text = score0.ToString();
            labelScore1.text = score1.ToString();
            fTime = GameManager.Instance.adTime;
            string playerRes = CsvUtils.GetRole(GameManager.Instance.skinIdPlayer).resource;
            string enemyRes = CsvUtils.GetRole(GameManager.Instance.skinIdEnemy).resource;
            // Sprite names are a fixed prefix plus the role resource name with "BM_" removed.
            spriteBg0.spriteName = "UI_zhanDou_deFen_di_" + playerRes.Replace("BM_", string.Empty);
            spriteBg1.spriteName = "UI_zhanDou_deFen_di_" + enemyRes.Replace("BM_", string.Empty);
        }

        public void RetryAction()
        {

            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            if (ShellManager.Instance.ProposeClick())
            {
                // The ad runs only when ProposeClick returned true, the countdown has not run out
                // and an ad is ready; AdDone is its callback.
                if (fTime > 0 && Platform.IsVideoAdsReady())
                {
                    Platform.ShowVideoAds(AdDone);
                }
            }
        }

        void Update()
        {
            // Fill is fTime / adTime, and retry hides at zero; a fraction below 0.01 shows as
            // empty, e.g. adTime 5 with 0.04s left gives 0.008, shown as 0.
            if (fTime > 0)
            {
                fTime -= Time.deltaTime;
                if (fTime <= 0)
                {
                    retryObj.SetActive(false);
                }
                if (fTime / GameManager.Instance.adTime < 0.01f)
                {
                    spriteRematch.fillAmount = 0;
                }
                else
                {
                    spriteRematch.fillAmount = fTime / GameManager.Instance.adTime;
                }
            }
        }

        void AdDone()
        {
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds0, "success");
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
            // Marks the time mode as continued by ad and refreshes the game menu before running
            // the action and closing.
            GameManager.Instance.watchAdInTimeMode = true;
            ShellManager.Instance.UpdateGameMenu();
            if (_action != null)
            {
                _action();
            }
            Platform.HideAdsBanner();
            CloseAction();
        }

        public void HideContinue()
        {
            buttonContinue.SetActive(false);
            Invoke("ShowContinue", 3f);
        }

        public void ShowContinue()
        {
            buttonContinue.SetActive(true);
        }

        private bool isClose;

        /// <summary>
        /// isClose makes repeat taps do nothing. A draw goes through a black transition to
        /// DrawFinalClose, using PlayBlackDelay when the custom interstitial shows; a final win
        /// opens the result dialog; any other win or a loss opens the time-mode dialog with the
        /// stored action and scores.
        /// </summary>
        public void ContinueAction()
        {
            if (isClose)
            {
                return;
            }
            isClose = true;
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            if (isDraw)
            {
                bool flag = Platform.ShowAdsInterstitialCustom();
                if (flag)
                {
                    ShellManager.Instance.PlayBlackDelay(DrawFinalClose, 1);
                }
                else
                {
                    ShellManager.Instance.PlayBlack(DrawFinalClose, 1);
                }
            }
            else if (_isWin)
            {
                if (_isFianl)
                {
                    Close();
                    ShellManager.Instance.ShowDialogResult(_isWin);
                }
                else
                {
                    Debug.Log("win and not final");
                    ShellManager.Instance.ShowDialogTimeMode(_action, _isWin, _score0, _score1);
                    Close();
                }
            }
            else
            {
                ShellManager.Instance.ShowDialogTimeMode(_action, _isWin, _score0, _score1);
                Close();
            }
        }

        /// <summary>
        /// Closes the dialog before running the action.
        /// </summary>
        void DrawFinalClose()
        {
            Platform.HideAdsBanner();
            Close();
            if (_action != null)
            {
                _action();
            }
        }
    }
}

/// <summary>
/// Short result banner: Set shows it and it closes itself 2s later.
/// </summary>
public class DialogScore1 : UIDialog
{
    public GameObject bg0;
    public GameObject bg1;
    public GameObject bg2;
    private int _score0;
    private int _score1;
    private Action _action;
    private bool isDraw;
    private bool _isWin;
    public void Set(bool isWin, Action action, int score0, int score1, bool isDrawMode)
    {
        noBack = true;
        if (Ball.Instance != null)
        {
            Ball.Instance.ResetResult();
        }
        noBack = true;

        if (score0 == score1)
        {
            isDraw = true;
        }
        _isWin = isWin;
        _score0 = score0;
        _score1 = score1;
        _action = action;
        // Time updates stay stopped until CloseAction or DrawFinalClose clears this flag.
        GameManager.Instance.isStopUpdateTime = true;

        if (isDrawMode)
        {
            bg2.SetActive(true);
        }
        else if (isDraw)
        {
            bg0.SetActive(true);
        }
        else
        {
            bg1.SetActive(true);
        }
        Invoke("CloseAction", 2f);
    }

    /// <summary>
    /// Closes first. A draw runs the action after a black transition; otherwise GetVersion29() ==
    /// 0, or a loss, opens the easy result dialog, the only place _action is passed on.
    /// </summary>
    public override void CloseAction()
    {
        Close();
        if (isDraw)
        {
            ShellManager.Instance.PlayBlack(DrawFinalClose, 1);
        }
        else
        {
            GameManager.Instance.isStopUpdateTime = false;
            if (Platform.GetVersion29() == 0)
            {
                ShellManager.Instance.ShowDialogResultEasy(_action, _isWin, _score0, _score1);
            }
            else
            {
                if (_isWin)
                {
                    ShellManager.Instance.HideGameMenu();
                    int level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
                    // Level video rewards are read for TaskLevel - 1 and an id of 0 is skipped; an
                    // unowned role is offered first (type 0), then an unowned ball (type 1), then
                    // the card dialog when a key was won and CardNum is exactly 3, else the
                    // progress screen.
                    int role = CsvUtils.GetLevelVideoRole(level - 1);
                    int ball = CsvUtils.GetLevelVideoBall(level - 1);
                    if (role != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Role, role))
                    {
                        ShellManager.Instance.ShowDialogAdRewardNew(role, 0);
                    }
                    else if (ball != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Ball, ball))
                    {
                        ShellManager.Instance.ShowDialogAdRewardNew(ball, 1);
                    }
                    else if (GameManager.Instance.isGetKey && LocalDataManager.GetLocalData(LocalDataType.CardNum, 0) == 3)
                    {
                        ShellManager.Instance.ShowDialogOpenCard(true);
                    }
                    else
                    {
                        ShellManager.Instance.ShowProgress();
                    }
                }
                else
                {
                    ShellManager.Instance.ShowDialogResultEasy(_action, _isWin, _score0, _score1);
                }
            }
        }
    }

    void DrawFinalClose()
    {
        GameManager.Instance.isStopUpdateTime = false;
        if (_action != null)
        {
            _action();
        }
    }
}
