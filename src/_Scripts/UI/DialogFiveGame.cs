/*
 * Shows the result of one round in a five-round series: a five-point progress track, the
 * experience bar with any rank change, and the money award on a rank-up. Set stages the actors,
 * picks win or loss visuals and snapshots experience, rank and money. It then starts the track
 * animation, the experience update and the fly-in effects as parallel coroutines. Anim sets
 * overFlag0 and the experience or money animation sets overFlag1, and after the fifth win Update
 * waits for both before opening the result dialog. Otherwise the player continues through
 * CloseAction or quits through BackAction, each passing an interstitial ad and a fade.
 */
using UnityEngine;
using System.Collections;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using System;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogFiveGame : UIDialog
    {
        public GameObject fxObj;
        public UISprite[] point;
        public GameObject thumb;

        public UISprite spriteProgress;
        public UISprite spriteProgressRed;

        public GameObject buttonContinue;

        public UILabel labelLevel;
        public UILabel labelInfo;
        public UITexture texExp;
        public UISprite rankLogo;
        public GameObject[] levelObj;

        /// <summary>
        /// h is the horizontal spacing in pixels between track points. ratio is the fill added per
        /// point, so four steps of 0.25 span the bar from the first point to the fifth.
        /// </summary>
        private int h = 130;
        private float ratio = 0.25f;
        private Action _action;
        private Action _retry;

        bool _isWin;

        /// <summary>
        /// Set only by a fifth-round win. It hides the continue button, makes CloseAction do
        /// nothing and lets Update close into the result dialog.
        /// </summary>
        bool isFianl;

        public GameObject upObj;
        public UILabel upLabelMoney;

        float aimExp;

        string stepName;

        bool isLevelUp;

        public GameObject rightMoneyObj;
        public UILabel rightLabelMoney;
        public GameObject[] rightMoneyAnim;
        public GameObject[] starAnim;

        public GameObject startObj;
        public UILabel labelStar;
        public UnityEngine.Texture[] textureArry;

        public GameObject winObj;
        public GameObject loseObj;
        public GameObject rankObj;

        public Transform progressTs;

        /// <summary>
        /// These hold experience, rank and money captured before this result is applied, and the
        /// bar animations run from them toward the values in the now fields.
        /// </summary>
        int preExp;
        Rank preRank;

        int preExpMax;

        int preMoney;

        int nowExp;
        Rank nowRank;

        int nowExpMax;

        bool isMax;

        int _num;

        /// <summary>
        /// overFlag0 marks the track animation as done and overFlag1 the experience and money
        /// animation. isOver keeps Update from handing over more than once.
        /// </summary>
        bool overFlag0;
        bool overFlag1;
        bool isOver;

        /// <summary>
        /// Keeps the continue or quit sequence from starting twice.
        /// </summary>
        bool isReturn;

        /// <summary>
        /// num is the 1-based round count, with 5 meaning the last round, and Anim receives num - 1
        /// as a point index. maxWinNum drives the red bar behind the track.
        /// </summary>
        public void Set(int num, Action retryAction, Action resetAction, int maxWinNum)
        {
            _num = num;
            noBack = true;

            _action = resetAction;
            _retry = retryAction;

            Platform.ShowAdsBanner();
            if (Ball.Instance != null)
            {
                Ball.Instance.ResetResult();
            }
            GameCamera.Instance.CameraBehaviour.SwitchResult();
            GameManager.Instance.RessetPos();

            // actorList needs at least ten entries. Actor 0 goes to the origin, actors 2 and 4
            // stand at x = -30 and 30 with z = -50, and actors 1, 3 and 5 to 9 move to z = 50.
            GameManager.Instance.actorList[0].transform.position = Vector3.zero;
            GameManager.Instance.actorList[0].transform.rotation = Quaternion.identity;

            GameManager.Instance.isFive = true;

            for (int i = 1; i < 10; i++)
            {
                GameManager.Instance.actorList[i].transform.rotation = Quaternion.identity;
                if (i >= 2 && i < 5 && i != 3)
                {
                    GameManager.Instance.actorList[i].transform.position = new Vector3((i - 3) * 30, 0, -50);
                }
                else
                {
                    GameManager.Instance.actorList[i].transform.position = new Vector3(0, 0, 50);
                }

            }

            if (GameManager.Instance.lastWinTeamType == E_TeamType.Player)
            {
                _isWin = true;

                // The red fill, (maxWinNum - 1) * 0.25, would not pass the main track's final (num
                // - 1) * 0.25, so the red bar is hidden.
                if (maxWinNum <= num)
                {
                    spriteProgressRed.gameObject.SetActive(false);
                }

                if (!QualityManager.isShowFx())
                {
                    fxObj.SetActive(false);
                }

                if (num == 5)
                {
                    isFianl = true;
                    buttonContinue.SetActive(false);
                }

                winObj.SetActive(true);
            }
            else
            {
                loseObj.SetActive(true);
                fxObj.SetActive(false);
                _isWin = false;

                GameManager.Instance.actorList[0].animatorController.PlayDelayLose();
            }

            // Anim reads only _isWin and isFianl, and both are already set at this point.
            StartCoroutine(Anim(num - 1));

            if (maxWinNum >= 1)
            {
                // For example, maxWinNum 3 gives 0.5, reaching the third point. A value of 0 or
                // less hides the bar.
                spriteProgressRed.fillAmount = (maxWinNum - 1) * ratio;
            }
            else
            {
                spriteProgressRed.gameObject.SetActive(false);
            }

            // These must be read before UpdateInfo, which overwrites GameManager.exp and rankData
            // with the saved values.
            preExp = GameManager.Instance.exp;
            preRank = GameManager.Instance.rankData;
            preMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            upLabelMoney.text = preMoney.ToString();

            if (_isWin)
            {
                labelStar.text = "+" + preRank.roundWin;
            }
            else
            {
                labelStar.text = "+" + preRank.roundLose;
            }

            // Rank ids come in groups of three. Id 5 gives logo group 1 and star slot 1, so
            // levelObj[1] is the only slot shown.
            int levelNum = (preRank.id - 1) / 3;

            HelpUtil.GetRankLogoName(rankLogo, levelNum);
            rankLogo.MakePixelPerfect();
            rankLogo.transform.localPosition = new Vector3(0, HelpUtil.GetRankLogoHight(levelNum), 0);

            int starNum = (preRank.id - 1) % 3;
            labelLevel.text = preRank.stepName;

            for (int i = 0; i < 3; i++)
            {
                if (i == starNum)
                {
                    levelObj[i].SetActive(true);
                }
                else
                {
                    levelObj[i].SetActive(false);
                }
            }

            UpdateInfo();

            // These run alongside Anim and the experience coroutine that UpdateInfo starts.
            StartCoroutine(InitMoneyAnim());
            StartCoroutine(ShowAddStar());
        }

        /// <summary>
        /// After 0.1 seconds, places the star marker above the current track point. It then aims
        /// each money and star fly-in tween at the money counter or the rank logo, subtracting the
        /// element's parent position to get a destination in the parent's space.
        /// </summary>
        IEnumerator InitMoneyAnim()
        {
            yield return new WaitForSeconds(0.1f);
            Vector3 pos = startObj.transform.localPosition;

            int tNum = _num - 1;

            // With h at 130, both -1 and 0 map to x = -260, while _num 3 gives tNum 2 and x = 0.
            if (tNum < 0)
            {
                pos.x = (tNum - 1) * h;
            }
            else
            {
                pos.x = (tNum - 2) * h;
            }


            pos.y = progressTs.localPosition.y + 220;
            startObj.transform.localPosition = pos;

            pos = rightMoneyObj.transform.localPosition;

            pos.y = rankObj.transform.localPosition.y;
            rightMoneyObj.transform.localPosition = pos;
            for (int i = 0; i < rightMoneyAnim.Length; i++)
            {
                rightMoneyAnim[i].GetComponent<TweenPosition>().to = upObj.transform.localPosition - rightMoneyAnim[i].transform.parent.transform.localPosition;
            }

            for (int i = 0; i < starAnim.Length; i++)
            {
                starAnim[i].GetComponent<TweenPosition>().to = rankObj.transform.localPosition - starAnim[i].transform.parent.transform.localPosition;
            }
        }

        /// <summary>
        /// Shows the bar as it stood before this result, then starts the fill toward the new value.
        /// Finally it writes the new experience and rank into GameManager and refreshes the game
        /// menu.
        /// </summary>
        void UpdateInfo()
        {
            nowExp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
            nowRank = CsvUtils.GetRankByScore(nowExp);

            // When no rank follows the previous one, the bar shows full with the raw total, no
            // fill animation runs and overFlag1 is set at once.
            if (CsvUtils.GetRank(preRank.id + 1) == null)
            {
                labelInfo.text = LocalDataManager.GetLocalData(LocalDataType.Exp, 0).ToString();
                texExp.fillAmount = 1;
                // textureArry needs one texture for every group of three rank ids.
                texExp.mainTexture = textureArry[(preRank.id - 1) / 3];

                overFlag1 = true;
            }
            else
            {
                // Example: the previous rank starts at 100, the next at 300, and old experience is
                // 150. That gives a span of 200, a fill of 0.25 and the label 50/200.
                preExpMax = CsvUtils.GetRank(preRank.id + 1).rankExp - preRank.rankExp;
                texExp.mainTexture = textureArry[(preRank.id - 1) / 3];

                texExp.fillAmount = (preExp - preRank.rankExp) * 1.0f / preExpMax;
                labelInfo.text = (preExp - (preRank.rankExp)) + "/" + preExpMax;

                ShowAddExp();
            }

            GameManager.Instance.exp = nowExp;
            GameManager.Instance.rankData = nowRank;
            ShellManager.Instance.RefreshGameMenu();
        }

        /// <summary>
        /// On a rank-up, the new rank's award is added to saved money right away, and ShowAddMoney
        /// only displays it later.
        /// </summary>
        void ShowAddExp()
        {
            int starNum = (nowRank.id - 1) % 3;
            int levelNum = (nowRank.id - 1) / 3;

            if (nowRank.id > preRank.id)
            {
                isLevelUp = true;

                AddMoneyData();
            }
            else
            {
                isLevelUp = false;
            }

            // At the top rank the bar targets full. Otherwise the target is the fraction of the
            // new rank's span: a rank starting at 300, the next at 600 and experience 360 give a
            // span of 300 and a target of 0.2.
            if (CsvUtils.GetRank(nowRank.id + 1) == null)
            {
                aimExp = 1;
                isMax = true;
            }
            else
            {
                isMax = false;

                nowExpMax = CsvUtils.GetRank(nowRank.id + 1).rankExp - nowRank.rankExp;

                aimExp = (nowExp - (nowRank.rankExp)) * 1.0f / nowExpMax;
            }

            StartCoroutine(addExp(levelNum, starNum));
        }

        /// <summary>
        /// Advances the fill by Time.deltaTime each frame, about one full bar per second at normal
        /// time scale. On a rank-up it first fills to the end with the old span, then switches
        /// logo, stars, label and texture to the new rank and restarts from empty before filling to
        /// the target.
        /// </summary>
        IEnumerator addExp(int levelNum, int starNum)
        {
            float fillAmout = texExp.fillAmount;

            if (isLevelUp)
            {
                while (fillAmout < 1)
                {
                    fillAmout += Time.deltaTime;
                    texExp.fillAmount = fillAmout;
                    // While filling, the label values are scaled from the fill and truncated;
                    // exact values are written after the loops.
                    labelInfo.text = ((int)(preExpMax * fillAmout)).ToString() + "/" + preExpMax;

                    yield return 0;
                }

                for (int i = 0; i < 3; i++)
                {
                    if (i == starNum)
                    {
                        levelObj[i].SetActive(true);
                    }
                    else
                    {
                        levelObj[i].SetActive(false);
                    }
                }
                labelLevel.text = nowRank.stepName;
                HelpUtil.GetRankLogoName(rankLogo, levelNum);
                rankLogo.MakePixelPerfect();
                rankLogo.transform.localPosition = new Vector3(0, HelpUtil.GetRankLogoHight(levelNum), 0);
                texExp.mainTexture = textureArry[(nowRank.id - 1) / 3];

                fillAmout = 0;
                texExp.fillAmount = fillAmout;
                labelInfo.text = "0/" + nowExpMax;

                rankLogo.GetComponent<UITweener>().PlayForward();
            }

            while (fillAmout < aimExp)
            {
                fillAmout += Time.deltaTime;
                texExp.fillAmount = fillAmout;
                if (isMax)
                {
                    labelInfo.text = ((int)(nowExp * fillAmout)).ToString();
                }
                else
                {
                    labelInfo.text = ((int)(nowExpMax * fillAmout)).ToString() + "/" + nowExpMax;
                }

                yield return 0;
            }

            // The last frame can overshoot the target, so the label and fill are snapped to exact
            // values here.
            if (isMax)
            {
                labelInfo.text = nowExp.ToString();
            }
            else
            {
                labelInfo.text = (nowExp - nowRank.rankExp) + "/" + nowExpMax;
                texExp.fillAmount = aimExp;
            }


            // Without a rank-up there is no award to count, so the experience animation alone sets
            // overFlag1.
            if (isLevelUp)
            {
                AddMoney();
            }
            else
            {
                overFlag1 = true;
            }
        }

        void AddMoneyData()
        {
            int award = nowRank.award;

            // This local shadows the preMoney field. The field keeps the pre-result amount that
            // the counter animation starts from.
            int preMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);

            LocalDataManager.SetLocalData(LocalDataType.Money, preMoney + award);
        }

        void AddMoney()
        {
            StartCoroutine(ShowAddMoney());
        }

        /// <summary>
        /// Counts the top money label up from the pre-result amount in equal steps. An award of 255
        /// gives steps of 25, ten of them, with 0.6 seconds before the first step and 0.2 before
        /// each later one. The label reaches 250, and the line after the loop sets the exact 255.
        /// </summary>
        IEnumerator ShowAddMoney()
        {
            int num = nowRank.award / 10;
            int len = nowRank.award / num;

            rightLabelMoney.text = "+" + nowRank.award;

            upObj.GetComponent<UITweener>().enabled = true;
            upObj.GetComponent<UITweener>().ResetToBeginning();
            upObj.GetComponent<UITweener>().PlayForward();

            rightMoneyObj.SetActive(true);

            for(int i = 0 ; i < rightMoneyAnim.Length ; i++)
            {
                rightMoneyAnim[i].SetActive(true);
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
                upLabelMoney.text = (preMoney + i * num).ToString();
            }

            upLabelMoney.text = (preMoney + nowRank.award).ToString();

            for (int i = 0; i < rightMoneyAnim.Length; i++)
            {
                rightMoneyAnim[i].SetActive(false);
            }

            // Resets the scale and disables the tween so the counter is left at rest, after which
            // the money part signals completion.
            upObj.transform.localScale = Vector3.one;
            upObj.GetComponent<UITweener>().enabled = false;

            overFlag1 = true;
        }

        /// <summary>
        /// Shows the star fly-in effects for 1.2 seconds, then hides them.
        /// </summary>
        IEnumerator ShowAddStar()
        {
            for (int i = 0; i < starAnim.Length; i++)
            {
                starAnim[i].SetActive(true);
            }

            yield return new WaitForSeconds(1.2f);
            for (int i = 0; i < starAnim.Length; i++)
            {
                starAnim[i].SetActive(false);
            }

        }

        /// <summary>
        /// num is the zero-based point for this round. On a win, earlier points are lit, the bar
        /// grows one step from (num - 1) * 0.25 over one second, and point num lights and scales up
        /// over 0.2 seconds. On a loss, points up to num are lit, the bar starts at (num + 1) *
        /// 0.25, point num + 1 scales up and the bar shrinks one step. Example win with num 2:
        /// points 0 and 1 lit, bar from 0.25 to 0.5, then point 2 appears.
        /// </summary>
        IEnumerator Anim(int num)
        {
            Vector3 pos = thumb.transform.localPosition;

            float fillAmount = 0f;
            float fTime = 0f;
            Vector3 scale = Vector3.one;

            thumb.SetActive(false);

            if (_isWin)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (i < num)
                    {
                        point[i].spriteName = GetSpriteName(i, true);
                    }
                    else
                    {
                        point[i].spriteName = GetSpriteName(i, false);
                    }
                }

                if (num > 0)
                {
                    fillAmount = (num - 1) * ratio;
                    spriteProgress.fillAmount = fillAmount;

                    fTime = 0;
                    while (fTime < 1)
                    {
                        fTime += Time.deltaTime;
                        pos.x = pos.x + Time.deltaTime * h;
                        fillAmount = fillAmount + Time.deltaTime * ratio;
                        spriteProgress.fillAmount = fillAmount;

                        yield return 0;
                    }
                }
                else
                {
                    spriteProgress.fillAmount = 0;
                }

                point[num].spriteName = GetSpriteName(num, true);
                fTime = 0;

                float sc = 0.2f;

                while (fTime < sc)
                {
                    fTime += Time.deltaTime;
                    scale.x = fTime * 1.0f / sc;
                    scale.y = fTime * 1.0f / sc;
                    point[num].transform.localScale = scale;
                    yield return 0;
                }
            }
            else
            {
                for (int i = 0; i < 5; i++)
                {
                    if (i <= num)
                    {
                        point[i].spriteName = GetSpriteName(i, true);
                    }
                    else
                    {
                        point[i].spriteName = GetSpriteName(i, false);
                    }
                }

                if (num >= 0)
                {
                    fillAmount = (num + 1) * ratio;
                    spriteProgress.fillAmount = fillAmount;


                }
                else
                {
                    spriteProgress.fillAmount = 0;
                }

                fTime = 0;

                float sc = 0.2f;

                while (fTime < sc)
                {
                    fTime += Time.deltaTime;
                    scale.x = fTime * 1.0f / sc;
                    scale.y = fTime * 1.0f / sc;
                    // point has five entries, so a loss expects num to be at most 3.
                    point[num + 1].transform.localScale = scale;
                    yield return 0;
                }

                if (num >= 0)
                {
                    fTime = 0;
                    while (fTime < 1f)
                    {
                        fTime += Time.deltaTime;
                        pos.x = pos.x - Time.deltaTime * h;
                        fillAmount = fillAmount - Time.deltaTime * ratio;
                        spriteProgress.fillAmount = fillAmount;

                        yield return 0;
                    }
                }
            }

            thumb.SetActive(true);

            // Places the thumb with the same mapping the star marker uses in InitMoneyAnim.
            pos = thumb.transform.localPosition;
            if (num < 0)
            {
                pos.x = (num - 1) * h;
            }
            else
            {
                pos.x = (num - 2) * h;
            }

            thumb.transform.localPosition = pos;

            if (!isFianl)
            {
                buttonContinue.SetActive(true);
            }

            // Signals the track half of what Update waits for.
            overFlag0 = true;
        }

        /// <summary>
        /// Acts only after a fifth-round win. Once both animations report done, it opens the result
        /// dialog, clears isFive and closes, and isOver prevents a repeat.
        /// </summary>
        void Update()
        {
            if (!isOver)
            {
                if (_isWin && isFianl)
                {
                    if (overFlag0 && overFlag1)
                    {
                        isOver = true;
                        ShellManager.Instance.ShowDialogResult(true);
                        GameManager.Instance.isFive = false;
                        Close();
                    }
                }
            }
        }

        /// <summary>
        /// Index 4, the last point, uses the star sprites and the other indices use the dot
        /// sprites. isGet picks the lit or the dim version.
        /// </summary>
        string GetSpriteName(int num, bool isGet)
        {
            if (num == 4)
            {
                if (isGet)
                {
                    return "xingxing";
                }
                else
                {
                    return "xingxingan";
                }
            }
            else
            {
                if (isGet)
                {
                    return "liangdian";
                }
                else
                {
                    return "liangdian2";
                }
            }
        }

        /// <summary>
        /// Ignored after the fifth win, where Update closes instead, and after the first call. If
        /// the interstitial reports it was shown, the delayed fade is used before FinalClose.
        /// </summary>
        public override void CloseAction()
        {
            if (isFianl)
            {
                return;
            }
            else
            {
                if (isReturn)
                {
                    return;
                }

                isReturn = true;

                Platform.HideAdsBanner();
                if (Platform.ShowAdsInterstitialCustom())
                {
                    ShellManager.Instance.PlayBlackDelay(FinalClose, 1);
                }
                else
                {
                    ShellManager.Instance.PlayBlack(FinalClose, 1);
                }
            }
        }

        void FinalClose()
        {
            // The time scale drops to almost zero before the reset action runs, so anything driven
            // by scaled time nearly stops from here on.
            Time.timeScale = 0.0001f;
            if (_action != null)
            {
                _action();
            }
            GameManager.Instance.isFive = false;
            Close();
        }

        /// <summary>
        /// Back runs only when the quit confirmation dialog calls it.
        /// </summary>
        public void BackAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);

            ShellManager.Instance.ShowDialogQuitGame(Back);
        }

        void Back()
        {
            // Setting isReturn stops a later CloseAction from also starting the continue sequence.
            isReturn = true;
            GameManager.Instance.HideAllActor();
            AudioManager.Instance.StopSound(SoundIds.Bgm_game);

            Platform.HideAdsBanner();
            if (Platform.ShowAdsInterstitialCustom())
            {
                ShellManager.Instance.PlayBlackDelay(FinalBack, 0);
            }
            else
            {
                ShellManager.Instance.PlayBlack(FinalBack, 0);
            }
        }

        void FinalBack()
        {
            // Returns to the start menu instead of running the reset action, and marks the game as
            // ended on the shell.
            GameManager.Instance.isFive = false;
            Close();
            ShellManager.Instance.isEndGame = true;
            ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu);
        }
    }
}
