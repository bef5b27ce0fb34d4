/*
 * Shows the result dialog after a league match. Set stores the rank from before the rewards and
 * shows both scores and skin-based backgrounds. It works out the star and money reward from the
 * league config and starts the counting animations. It also starts the ad countdown in fTime, may
 * open the rating dialog, and then either opens a level reward dialog or sets up the video ad
 * offer. Update drains fTime and the ad picture's fill, and AdAction plays the video only while
 * time remains. A watched ad after a win raises the shown reward to five times; after a loss it
 * runs the continue callback and closes. CloseAction and BackAction share isReturn, so the return
 * to the start menu runs once.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogLeagueMode : UIDialog
    {
        public GameObject fxObj;
        public GameObject bg0;
        public GameObject bg1;

        public UISprite spriteBg0;
        public UISprite spriteBg1;
        public UILabel labelScore0;
        public UILabel labelScore1;

        public GameObject[] reward;
        public UILabel[] labelRewardNum;

        public UITexture spriteAd;
        public UILabel labelAd;
        public UILabel labelMoeny;
        public UILabel labelStar;
        public UILabel labelButton;
        public GameObject buttonContinue;
        public GameObject backButton;

        public GameObject[] Anim0;
        public GameObject[] Anim1;

        public GameObject AnimRoot0;
        public GameObject AnimRoot1;

        public GameObject upObj0;
        public GameObject upObj1;

        private bool isNextGame;
        /// <summary>
        /// Seconds left on the ad offer: set to adTime in Set, counted down in Update, and it must
        /// be above 0 for AdAction to play.
        /// </summary>
        private float fTime;

        /// <summary>
        /// Callback run only when an ad is watched after a loss.
        /// </summary>
        private Action _action;

        private bool _isWin;
        /// <summary>
        /// Score margin; on a win it is the star reward and also the multiplier for winreward.
        /// </summary>
        private int deltaNum;
        /// <summary>
        /// Star and money totals the labels count from; each finished count animation adds its
        /// amount, so a later animation continues from the new total.
        /// </summary>
        private int nowStar;
        private int nowMoney;

        /// <summary>
        /// winreward is paid per point of margin, losereward is a flat amount.
        /// </summary>
        private int winreward;
        private int losereward;

        private int _score0;
        private int _score1;

        /// <summary>
        /// Set by whichever of CloseAction or Back runs first; later calls return at once.
        /// </summary>
        private bool isReturn;


        public void Set(Action action, bool isWin, int score0, int score1)
        {
            ShellManager.Instance.leagueMode = this;
            // The rank is captured before any reward is applied, so AdDone can tell whether the
            // extra reward moved the player up.
            GameManager.Instance.fakeRankManager.oldRank = GameManager.Instance.fakeRankManager.GetLeagueRank();

            _score0 = score0;
            _score1 = score1;
            noBack = true;
            // For example, a 5 to 2 result gives a margin of 3.
            deltaNum = score0 - score1;
            Platform.ShowAdsBanner();

            ShellManager.Instance.HideGameMenu();

            _isWin = isWin;

            _action = action;

            if (Ball.Instance != null)
            {
                Ball.Instance.ResetResult();
            }

            if (isWin)
            {
                bg0.SetActive(true);
            }
            else
            {
                bg1.SetActive(true);
                fxObj.SetActive(false);
            }
            labelScore0.text = score0.ToString();
            labelScore1.text = score1.ToString();

            string tSkin = CsvUtils.GetRole(GameManager.Instance.skinIdPlayer).resource;
            string tSkin1 = CsvUtils.GetRole(GameManager.Instance.skinIdEnemy).resource;

            // Both score backgrounds are chosen by the role resource name with its "BM_" prefix
            // removed.
            spriteBg0.spriteName = "UI_zhanDou_deFen_di_" + tSkin.Replace("BM_", string.Empty);
            spriteBg1.spriteName = "UI_zhanDou_deFen_di_" + tSkin1.Replace("BM_", string.Empty);

            // LeagueLevel defaults to 1 when nothing is stored.
            int type = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
            LeagueConfigNew tCsv = CsvUtils.GetLeagueConfigNew(type);
            winreward = tCsv.winreward;
            losereward = tCsv.losereward;

            nowStar = GameManager.Instance.leagueExp;
            nowMoney = GameManager.Instance.leagueMoney;
            labelStar.text = nowStar.ToString();
            labelMoeny.text = nowMoney.ToString();

            if (_isWin)
            {
                // With margin 3 and winreward 10, the labels show + 3 stars and + 30 money.
                labelRewardNum[0].text = "+ " + deltaNum.ToString();
                labelRewardNum[1].text = "+ " + (winreward * deltaNum).ToString();
            }
            else
            {
                // A loss pays no stars, so the star slot is hidden and the money slot moves to x =
                // 0.
                reward[0].gameObject.SetActive(false);

                var pos = reward[1].transform.localPosition;
                pos.x = 0;
                reward[1].transform.localPosition = pos;

                labelRewardNum[1].text = "+ " + losereward.ToString();
            }

            StartCoroutine(InitMoneyAnim());

            //ad
            fTime = GameManager.Instance.adTime;
            isNextGame = true;

            // The FiveWin counter is also incremented by DialogOpenBoxNew.
            int fiveslose = LocalDataManager.GetLocalData(LocalDataType.FiveWin, 0);
            fiveslose++;
            LocalDataManager.SetLocalData(LocalDataType.FiveWin, fiveslose);
            // The rating prompt is offered only when the player has not rated yet, and only after
            // a win. It appears the first time the counter reaches 3 (WinRateFlag keeps this to
            // once); otherwise it appears whenever isShowRate is set, and that flag is then
            // cleared.
            if (!LocalDataManager.GetLocalData(LocalDataType.Rate, false))
            {
                if (fiveslose >= 3 && isWin && !LocalDataManager.GetLocalData(LocalDataType.WinRateFlag, false))
                {
                    LocalDataManager.SetLocalData(LocalDataType.WinRateFlag, true);
                    ShellManager.Instance.ShowDialogRate();

                }
                else
                {
                    if (GameManager.Instance.isShowRate && isWin)
                    {
                        GameManager.Instance.isShowRate = false;
                        ShellManager.Instance.ShowDialogRate();
                    }

                }
            }

            if (Application.platform == RuntimePlatform.Android)
            {
                Adinit();
            }
            else
            {
                Adinit();
            }
        }

        /// <summary>
        /// Opens the ad reward dialog, hides the ad countdown picture and marks AdFlag0 for index 0
        /// or AdFlag1 for any other index.
        /// </summary>
        private void ShowDialogAd(int index, int type)
        {
            ShellManager.Instance.ShowDialogAdReward(index, type);
            HideAd();
            if (index == 0)
            {
                LocalDataManager.SetLocalData(LocalDataType.AdFlag0, true);
            }
            else
            {
                LocalDataManager.SetLocalData(LocalDataType.AdFlag1, true);
            }
        }

        private void ShowDialogTaskLevelReward(int index, int type)
        {
            ShellManager.Instance.ShowDialogAdReward(index, type);
            HideAd();
        }

        private void HideAd()
        {
            spriteAd.gameObject.SetActive(false);
        }
        private void Adinit()
        {
            // Reward lookups use one less than the stored TaskLevel; the default of 1 gives level
            // 0.
            int level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1) - 1;
            int tId0 = CsvUtils.GetLevelRewardRole(level);
            int tId1 = CsvUtils.GetLevelRewardBall(level);
            // An unowned role reward (flag 0) takes priority over an unowned ball reward, and id 0
            // means none. Either dialog hides the ad picture and skips HideContinue.
            if (_isWin == true && tId0 != 0 && LocalDataManager.GetLocalData(LocalDataType.RoleFlag + tId0.ToString(), 0) == 0)
            {
                ShowDialogTaskLevelReward(tId0, 0);
            }
            else if (_isWin == true && tId1 != 0 && LocalDataManager.GetLocalData(LocalDataType.BallFlag + tId1.ToString(), 0) == 0)
            {
                ShowDialogTaskLevelReward(tId1, 1);
            }
            else
            {
                if (_isWin)
                {
                    labelAd.text = "Rewards  X5";
                    // leagueGameNum is reset to 0 once it reaches 3.
                    if (GameManager.Instance.modeManager.leagueGameNum >= 3)
                    {
                        GameManager.Instance.modeManager.leagueGameNum = 0;
                    }
                    labelButton.text = "No Thanks";

                }
                else
                {
                    labelAd.text = "+30s";

                    labelButton.text = "No Thanks";
                }

                // The continue and back buttons stay hidden for three seconds.
                HideContinue();
            }
        }
        // Update is called once per frame
        void Update()
        {
            // The countdown stops once fTime is no longer positive, and the ad picture is hidden
            // on the frame it runs out.
            if (fTime > 0)
            {
                fTime -= Time.deltaTime;
                if (fTime <= 0)
                {
                    HideAd();
                }
                // The fill is the fraction of time left: 2.5 of 5 seconds gives 0.5. Below 1% it
                // is forced to 0.
                if (fTime / GameManager.Instance.adTime < 0.01f)
                {
                    spriteAd.fillAmount = 0;
                }
                else
                {
                    spriteAd.fillAmount = fTime / GameManager.Instance.adTime;
                }
            }
        }

        public override void CloseAction()
        {
            if (isReturn)
            {
                return;
            }
            isReturn = true;

            Platform.HideAdsBanner();
            // Time mode is prepared with the current enemy skin, and the enemy skin is then
            // replaced by that mode's first role.
            GameManager.Instance.modeManager.InitTimeMode(GameManager.Instance.skinIdEnemy);
            GameManager.Instance.skinIdEnemy = GameManager.Instance.modeManager.GetTimeModeFirstRole();
            BackFuc();
        }

        private void NextGame()
        {
            // Re-enters the game menu and clears ShellManager's reference to this dialog before
            // closing.
            ShellManager.Instance.menuMap[E_MenuType.GameMenu].OnEnter();
            ShellManager.Instance.leagueMode = null;
            Close();
        }

        public void BackAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            Back();
        }

        private void BackFuc()
        {
            GameManager.Instance.HideAllActor();
            AudioManager.Instance.StopSound(SoundIds.Bgm_game);
            Platform.HideAdsBanner();
            // If the interstitial ad shows, the fade uses the delayed variant; either way
            // FinalBack runs as its callback.
            if (Platform.ShowAdsInterstitialCustom())
            {
                ShellManager.Instance.PlayBlackDelay(FinalBack, 0);
            }
            else
            {
                ShellManager.Instance.PlayBlack(FinalBack, 0);
            }
        }

        private void Back()
        {
            if (isReturn)
            {
                return;
            }
            isReturn = true;

            BackFuc();
        }

        private void FinalBack()
        {
            GameManager.Instance.isFive = false;
            Close();
            ShellManager.Instance.isEndGame = true;
            // FinalBack runs after the fade and does the actual switch to the start menu.
            ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu);
        }
        public void AdAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            // The video plays only if ProposeClick(null) returns true, the countdown is still
            // running and an ad is ready.
            if (ShellManager.Instance.ProposeClick(null) && fTime > 0 && Platform.IsVideoAdsReady())
            {
                Platform.ShowVideoAds(AdDone);
            }
        }

        public void HideContinue()
        {
            buttonContinue.SetActive(false);
            backButton.SetActive(false);
            // ShowContinue is invoked by name after three seconds to bring both buttons back.
            Invoke("ShowContinue", 3.0f);
        }

        public void ShowContinue()
        {
            buttonContinue.SetActive(true);
            backButton.SetActive(true);
        }

        private void ShowRankShow()
        {
            ShellManager.Instance.ShowDialogRankShow();
        }

        private void AdDone()
        {
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
            if (_isWin)
            {
                spriteAd.gameObject.SetActive(false);
                for (int i = 0; i < 4; i++)
                {
                    // ResultLeague is called four times with the margin, and the labels then show
                    // five times the base reward.
                    GameManager.Instance.statusManager.ResultLeague(true, deltaNum);
                }
                labelRewardNum[0].text = "+ " + (deltaNum * 5).ToString();
                labelRewardNum[1].text = "+ " + (winreward * deltaNum * 5).ToString();

                // The animations count only the extra four times, because InitMoneyAnim already
                // counted the base once. With margin 3 and winreward 10, the labels read + 15 and
                // + 150, while the totals rise by 12 stars and 120 money.
                StartCoroutine(ShowStarAnim(deltaNum * 4));
                StartCoroutine(ShowMoneyAnim(winreward * deltaNum * 4));

                int beforeRank = GameManager.Instance.fakeRankManager.GetLeagueRank();
                // A smaller rank number than the one stored in Set opens the rank dialog after 0.2
                // seconds.
                if (beforeRank < GameManager.Instance.fakeRankManager.oldRank)
                {
                    Invoke("ShowRankShow", 0.2f);
                }

                Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds1, "success");
            }
            else
            {
                // After a loss, money is reloaded from stored data rather than added here.
                GameManager.Instance.leagueMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
                ShellManager.Instance.UpdateGameMenu();
                Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds0, "success");
                if (_action != null)
                {
                    _action();
                }
                Platform.HideAdsBanner();
                Close();
            }
        }

        private IEnumerator InitMoneyAnim()
        {
            yield return new WaitForSeconds(0.1f);
            Vector3 pos = upObj0.transform.localPosition;
            // Each star token tweens from its own position to upObj0; the money tokens below tween
            // to upObj1.
            for (int i = 0; i < Anim0.Length; i++)
            {
                Anim0[i].GetComponent<TweenPosition>().from = Anim0[i].transform.localPosition;
                Anim0[i].GetComponent<TweenPosition>().to = pos;
            }

            pos = upObj1.transform.localPosition;
            Vector3 tV3 = Vector3.zero;
            if (!_isWin)
            {
                // On a loss the money tokens start 100 units further left, because the money slot
                // was moved to x = 0 in Set.
                tV3 = new Vector3(100, 0, 0);
            }
            for (int i = 0; i < Anim1.Length; i++)
            {
                Anim1[i].GetComponent<TweenPosition>().from = Anim1[i].transform.localPosition - tV3;
                Anim1[i].GetComponent<TweenPosition>().to = pos;
            }

            if (_isWin)
            {
                StartCoroutine(ShowStarAnim(deltaNum));
                StartCoroutine(ShowMoneyAnim(winreward * deltaNum));
            }
            else
            {
                StartCoroutine(ShowMoneyAnim(losereward));
            }

        }

        private int GetDis(int num)
        {
            // Caps the number of counting steps at 10.
            if (num < 10)
            {
                return num;
            }
            return 10;
        }

        private IEnumerator ShowStarAnim(int starNum)
        {
            int dis = GetDis(starNum);
            // Worked example: 25 gives dis 10, num 2 and len 12, so the label rises by 2 per step
            // up to +24, and the line after the loop sets the exact +25. A value of 7 gives seven
            // steps of 1.
            int num = starNum / dis;
            int len = starNum / num;

            upObj0.GetComponent<UITweener>().enabled = true;
            upObj0.GetComponent<UITweener>().ResetToBeginning();
            upObj0.GetComponent<UITweener>().PlayForward();


            AnimRoot0.SetActive(true);
            for (int i = 0; i < Anim0.Length; i++)
            {
                Anim0[i].SetActive(true);
                Anim0[i].GetComponent<UITweener>().ResetToBeginning();
            }
            for (int i = 1; i <= len; i++)
            {
                if (i == 1)
                {
                    // The first step waits 0.6 seconds so it lines up with the token flight; later
                    // steps wait 0.2 seconds.
                    yield return new WaitForSeconds(0.6f);
                }
                else
                {
                    yield return new WaitForSeconds(0.2f);
                }

                labelStar.text = (nowStar + (i * num)).ToString();
            }
            labelStar.text = (nowStar + starNum).ToString();

            for (int i = 0; i < Anim0.Length; i++)
            {
                Anim0[i].SetActive(false);
            }
            upObj0.transform.localScale = Vector3.one;
            upObj0.GetComponent<UITweener>().enabled = false;

            // Later calls, such as the ad bonus, count on from this new total.
            nowStar = nowStar + starNum;
        }

        private IEnumerator ShowMoneyAnim(int moneyNum)
        {
            int dis = GetDis(moneyNum);
            int num = moneyNum / dis;
            // Uses the same step arithmetic as ShowStarAnim: 150 gives ten steps of 15.
            int len = moneyNum / num;

            upObj1.GetComponent<UITweener>().enabled = true;
            upObj1.GetComponent<UITweener>().ResetToBeginning();
            upObj1.GetComponent<UITweener>().PlayForward();

            AnimRoot1.SetActive(true);

            for (int i = 0; i < Anim1.Length; i++)
            {
                Anim1[i].SetActive(true);
                Anim1[i].GetComponent<UITweener>().ResetToBeginning();
            }
            for (int i = 1; i <= len; i++)
            {
                if (i == 1)
                {
                    yield return new WaitForSeconds(0.6f);
                }
                else
                {
                    yield return new WaitForSeconds(0.2f);
                }
                labelMoeny.text = (nowMoney + (i * num)).ToString();
            }
            labelMoeny.text = (nowMoney + moneyNum).ToString();


            for (int i = 0; i < Anim1.Length; i++)
            {
                Anim1[i].SetActive(false);
            }

            upObj1.transform.localScale = Vector3.one;
            upObj1.GetComponent<UITweener>().enabled = false;

            // Updates the money base so the ad bonus animation continues from the shown total.
            nowMoney = nowMoney + moneyNum;
        }
    }
}
