/*
 * Shows the league result after a match: a scene-progress bar or score panel, a six-row league
 * table with the player's row, and the stars and coins won, then sends the player to the start
 * menu or the shop. Set fills the labels, builds the six rows and starts AnimShow, which reveals
 * the panels in turn and ends in AdInit. Watching the video (AdDone), declining it (NoAction) or
 * the first close press each run UpdateInfo, which animates the rank change, counts the reward
 * labels down and, at rank 1 unless the stored league level is 7, grants the level reward. A later
 * close or shop press runs DelayClose and then FinalBack. isStartShow, isUpdate and isClose gate
 * these steps.
 */
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using System;
using System.Collections.Generic;
using System.Collections;
using _Scripts.UI._UIBase;
using UnityEngine;

namespace _Scripts.UI
{
    public class DialogResultProgress : UIDialog
    {
        /// <summary>
        /// Parent of the six RankLeagueResult rows created in Set.
        /// </summary>
        public GameObject root;
        /// <summary>
        /// Row prefab loaded from Resources in Set.
        /// </summary>
        private GameObject prefab;
        private int leagueLevel;
        private int oldRank;
        private int nowRank;
        /// <summary>
        /// flag, icon and aiName are read from local data in Set and indexed by AI index as
        /// computed in SetInit, not by row.
        /// </summary>
        private int[] flag;
        private int[] icon;
        private int[] aiName;
        private LeagueConfig config;
        /// <summary>
        /// Local positions of the six rows, 74 units apart; StartAnim springs rows between these
        /// slots.
        /// </summary>
        private Vector3[] pos;
        /// <summary>
        /// Strips that anim shows and scrolls during a rank change.
        /// </summary>
        public GameObject[] bg;
        public GameObject buttonAd;
        public GameObject buttonNo;
        public GameObject buttonContinue;
        public GameObject buttonShop;
        public UISprite progress;
        public UILabel labelProgress;
        public GameObject[] card;
        public GameObject[] bgTex;
        public GameObject bgLight;



        public UISprite spriteMoney;
        public UILabel labelMoney;
        public UISprite spriteStar;
        public UILabel labelStar;

        public UISprite spriteLevel;
        public UILabel labelLevelName;
        public UILabel labelLevelReward;

        public UILabel labelReward0;
        public Transform spriteMoneyReward;
        public UILabel labelReward1;

        public GameObject progressRoot;
        public GameObject midRoot;
        public GameObject downRoot;

        public UILabel labelInfo;


        /// <summary>
        /// Played forward by ShowMidAnim when the player reaches rank 1.
        /// </summary>
        public UITweener upgradeTween;



        /// <summary>
        /// When true, AnimShow shows newRoot with both match scores instead of the progress bar,
        /// and waits 0.1s instead of 0.5s before the middle panel.
        /// </summary>
        public bool isNewDialog;
        public GameObject newRoot;

        public UISprite spriteBg0;
        public UISprite spriteBg1;
        public UILabel labelScore0;
        public UILabel labelScore1;



        /// <summary>
        /// Rows in creation order; row i starts at pos[i] until StartAnim moves it.
        /// </summary>
        List<RankLeagueResult> itemList = new List<RankLeagueResult>();

        /// <summary>
        /// Level reward for the stored league level, read in Set; ShowUgrade adds it to the stored
        /// money.
        /// </summary>
        private int levelRewardNum;





        /// <summary>
        /// True while AnimShow runs; CloseAction and ShopAction ignore presses meanwhile.
        /// </summary>
        private bool isStartShow;
        /// <summary>
        /// preRatio and ratio are the start and end fill of the progress bar, both clamped to 0..1
        /// by UpdateProgress.
        /// </summary>
        private float preRatio;
        private float ratio;
        /// <summary>
        /// Set by UpdateInfo; after that LeaveGame closes the dialog instead of revealing the
        /// result.
        /// </summary>
        private bool isUpdate;
        /// <summary>
        /// Player's target row in StartAnim, nowRank - 1; FinishUp labels the player with animIndex
        /// + 1.
        /// </summary>
        private int animIndex;
        /// <summary>
        /// Row holding the player, set by SetInit when the player's rank falls inside the window.
        /// </summary>
        private int playerIndex;
        /// <summary>
        /// Scratch position reused by anim for each strip.
        /// </summary>
        private Vector3 bgPos;

        /// <summary>
        /// Fills the labels from GameManager and local data, builds the table and starts AnimShow;
        /// it is meant to run once, since each call instantiates six more rows into itemList.
        /// </summary>
        public void Set()
        {
            noBack = true;
            int num = LocalDataManager.GetLocalData(LocalDataType.CardNum, 0);
            // Card i is shown only when i < CardNum, e.g. CardNum 2 shows cards 0 and 1 and hides
            // card 2.
            for (int i = 0; i < 3; i++)
            {
                if (i < num)
                {
                    card[i].SetActive(true);
                }
                else
                {
                    card[i].SetActive(false);
                }
            }

            if (GameManager.Instance.leagueSceneNum == -1)//君王
            {
                labelInfo.text = "GET MORE DIAMONDS";
                bgTex[3].SetActive(true);
            }
            else
            {
                bgLight.SetActive(true);
                // Other scene numbers pick bgTex[leagueSceneNum - 2], so scene 2 maps to bgTex[0].
                bgTex[GameManager.Instance.leagueSceneNum - 2].SetActive(true);
            }


            labelReward0.text = GameManager.Instance.leagueStarNum.ToString();
            labelReward1.text = GameManager.Instance.leagueRewardNum.ToString();
            labelMoney.text = GameManager.Instance.leagueMoney.ToString();
            labelStar.text = GameManager.Instance.leagueExp.ToString();

            int level = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
            // The logo index is level - 1; MakePixelPerfect sets the sprite's native size before
            // it is scaled to half.
            HelpUtil.GetRankLogoName(spriteLevel, level - 1);
            spriteLevel.MakePixelPerfect();
            spriteLevel.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);


            labelLevelName.text = CsvUtils.GetLeagueConfig(level).stepName + " League";

            levelRewardNum = CsvUtils.GetLeagueReward(level, 1);
            labelLevelReward.text = CsvUtils.GetLeagueReward(level, 1).ToString();


            prefab = Resources.Load("UI/Item/RankLeagueResult") as GameObject;
            level = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
            nowRank = GameManager.Instance.fakeRankManager.GetLeagueRank();
            oldRank = GameManager.Instance.fakeRankManager.oldRank;
            aiName = LocalDataManager.GetIntArray(LocalDataType.LeagueName);
            flag = LocalDataManager.GetIntArray(LocalDataType.LeagueFlag);
            icon = LocalDataManager.GetIntArray(LocalDataType.LeagueIcon);
            // Row i sits at y = -74 * i, e.g. row 5 at -370.
            int height = 74;
            pos = new Vector3[6];
            for (int i = 0; i < 6; i++)
            {
                GameObject t = Instantiate(prefab) as GameObject;
                t.transform.parent = root.transform;
                t.transform.localScale = Vector3.one;
                t.transform.localPosition = new Vector3(0, -height * i, 0);
                itemList.Add(t.GetComponent<RankLeagueResult>());
                pos[i] = t.transform.localPosition;
            }
            // Chooses six ranks so the old rank is on screen: below 6 it is ranks 1-6; otherwise
            // the window ends at oldRank, e.g. oldRank 10 shows ranks 5-10 with the player in the
            // last row.
            if (oldRank < 6)
            {
                SetInit(0, oldRank);
            }
            else
            {
                SetInit(oldRank - 6, oldRank);
            }
            StartCoroutine(AnimShow());



            int num2 = LocalDataManager.GetLocalData(LocalDataType.FiveWin, 0);
            // The rate prompt needs no earlier rating, FiveWin of at least 3 and WinRateFlag
            // unset; the flag is stored before the dialog opens so the prompt comes only once.
            if (LocalDataManager.GetLocalData(LocalDataType.Rate, false) == false && num2 >= 3
                && LocalDataManager.GetLocalData(LocalDataType.WinRateFlag, false) == false)
            {
                LocalDataManager.SetLocalData(LocalDataType.WinRateFlag, true);
                ShellManager.Instance.ShowDialogRate();
            }
        }

        /// <summary>
        /// The parameter flag hides the field of the same name. When true, Continue is shown and
        /// the shop button joins it only if the stored money reaches CsvUtils.GetRandomNum() and
        /// isSp is false; Continue then moves to y -56, otherwise it is centred.
        /// </summary>
        void SetContinue(bool flag, bool isSp = false)
        {
            if (flag == false)
            {
                buttonContinue.SetActive(false);
                buttonShop.SetActive(false);
            }
            else
            {
                buttonContinue.SetActive(true);
                int money = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
                int num = CsvUtils.GetRandomNum();
                if (money >= num && isSp == false)
                {
                    buttonShop.SetActive(true);
                    buttonContinue.transform.localPosition = new Vector3(0, -56, 0);
                }
                else
                {
                    buttonShop.SetActive(false);
                    buttonContinue.transform.localPosition = Vector3.zero;
                }
            }
        }

        //广告业务初始化
        void AdInit()
        {
            // In the Windows editor the ad is treated as ready without asking Platform.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                SetContinue(false);
                buttonAd.SetActive(true);
                buttonNo.SetActive(false);
                Invoke("ShowContinue", 3f);
                return;
            }
            //广告已准备好时 显示广告按钮 3秒后显示跳过按钮
            bool flag1 = Platform.IsVideoAdsReady();
            if (flag1)
            {
                SetContinue(false);
                buttonAd.SetActive(true);
                buttonNo.SetActive(false);
                Invoke("ShowContinue", 3f);
            }
            //没有已预加载广告 则直接显示继续按钮
            else
            {
                // isSp true keeps the shop button hidden here.
                SetContinue(true, true);
                buttonAd.SetActive(false);
                buttonNo.SetActive(false);
            }
        }

        //更新进度条
        private void UpdateProgress()
        {
            //更新进度条
            int progress = LocalDataManager.GetLocalData(LocalDataType.sceneProgress, 0);
            // ratio is the stored scene progress over the maximum for the current loop and
            // preRatio is one step less, e.g. progress 3 of max 5 animates from 0.4 to 0.6.
            int loopNum = LocalDataManager.GetLocalData(LocalDataType.sceneLoopNum, 0);
            int max = CsvUtils.GetProgressMax(loopNum);
            ratio = progress * 1f / max;

            // Progress 0 is shown as a bar filling from empty to full.
            if (progress == 0)
            {
                preRatio = 0;
                ratio = 1f;
            }
            else
            {
                preRatio = (progress - 1) * 1f / max;
            }
            // Clamping keeps both values in 0..1 when progress exceeds max.
            preRatio = Mathf.Clamp01(preRatio);
            ratio = Mathf.Clamp01(ratio);
        }

        /// <summary>
        /// Reveals the panels with fixed delays: 0.3s, the score panel or progress bar, a 0.5s
        /// fill, a 0.1s or 0.5s pause, midRoot, 0.8s, downRoot, then AdInit; isStartShow stays true
        /// until the end.
        /// </summary>
        IEnumerator AnimShow()
        {
            isStartShow = true;
            if (isNewDialog)
            {
                newRoot.SetActive(false);
            }
            progressRoot.SetActive(false);
            midRoot.SetActive(false);
            downRoot.SetActive(false);
            yield return new WaitForSeconds(0.3f);
            if (isNewDialog)
            {
                newRoot.SetActive(true);
                string playerRes = CsvUtils.GetRole(GameManager.Instance.skinIdPlayer).resource;
                string enemyRes = CsvUtils.GetRole(GameManager.Instance.skinIdEnemy).resource;
                // Each background sprite name is a fixed prefix plus that side's role resource
                // name with "BM_" removed.
                spriteBg0.spriteName = "UI_zhanDou_deFen_di_" + playerRes.Replace("BM_", string.Empty);
                spriteBg1.spriteName = "UI_zhanDou_deFen_di_" + enemyRes.Replace("BM_", string.Empty);
                labelScore0.text = GameManager.Instance.leagueScore0.ToString();
                labelScore1.text = GameManager.Instance.leagueScore1.ToString();
            }
            else
            {
                progressRoot.SetActive(true);
            }

            float time = 0;
            float len = 0.5f;

            UpdateProgress();

            // When ShellManager.isShowBox is true the fill animation is skipped and the bar jumps
            // straight to ratio.
            if (ShellManager.Instance.isShowBox == false)
            {
                labelProgress.text = ((int)(preRatio * 100)).ToString() + "%";
                progress.fillAmount = preRatio;
                while (time < len)
                {
                    time += Time.deltaTime;
                    // Linear over 0.5s; from 0.4 to 0.6, at 0.25s the bar holds 0.5 and the label
                    // reads 50%.
                    float nowRatio = preRatio + (ratio - preRatio) * time / len;
                    labelProgress.text = ((int)(nowRatio * 100)).ToString() + "%";
                    progress.fillAmount = nowRatio;
                    yield return null;
                }
            }

            // Sets the exact end value, since the last frame's time can pass len.
            labelProgress.text = Mathf.FloorToInt(ratio * 100).ToString() + "%";
            progress.fillAmount = ratio;
            if (isNewDialog)
            {
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
            }
            midRoot.SetActive(true);
            yield return new WaitForSeconds(0.8f);
            downRoot.SetActive(true);

            AdInit();
            isStartShow = false;
        }

        //3秒后显示跳过按钮
        void ShowContinue()
        {
            // Once the video reward is granted the skip button stays hidden.
            if (isOpenAd)
            {
                return;
            }
            buttonNo.SetActive(true);
        }

        //更新数据
        void UpdateInfo()
        {
            isUpdate = true;
            // On a rank change the rows are rebuilt around oldRank before StartAnim moves the
            // player to nowRank; with no change only the player's stars are refreshed.
            if (nowRank != oldRank)
            {
                if (oldRank < 6)
                {
                    SetInit(0, oldRank);
                }
                else
                {
                    SetInit(oldRank - 6, oldRank);
                }
                StartAnim();
            }
            else
            {
                UpdatePlayerStartNum();
            }

            if (nowRank == 1 && LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 0) != 7)//上升  且 不是王者
            {
                //上升
                ShellManager.Instance.ShowCoin(spriteMoneyReward,
                        GameManager.Instance.leagueMoney, GameManager.Instance.leagueRewardNum, labelMoney, spriteMoney, true);
                // The upgrade tween plays 1s later and the level reward is granted at 2s.
                Invoke("ShowMidAnim", 1f);
                Invoke("ShowUgrade", 2f);
            }
            else
            {
                ShellManager.Instance.ShowCoin(spriteMoneyReward,
                        GameManager.Instance.leagueMoney, GameManager.Instance.leagueRewardNum, labelMoney, spriteMoney, false);
            }
            StartCoroutine(ReduceMoneyAndExp());
        }

        /// <summary>
        /// After 0.5s, counts both reward labels down to zero over 0.5s, e.g. 100 coins read 50 at
        /// 0.25s; the final lines set "0" exactly.
        /// </summary>
        IEnumerator ReduceMoneyAndExp()
        {
            yield return new WaitForSeconds(0.5f);
            float time = 0;
            float len = 0.5f;
            while (time < len)
            {
                time += Time.deltaTime;
                labelReward0.text = (int)((len - time) * 1f / len * GameManager.Instance.leagueStarNum) + string.Empty;
                labelReward1.text = (int)((len - time) * 1f / len * GameManager.Instance.leagueRewardNum) + string.Empty;
                yield return null;
            }

            labelReward0.text = "0";
            labelReward1.text = "0";
        }

        //播放提升动画
        public void ShowMidAnim()
        {
            upgradeTween.PlayForward();
        }

        //更新奖励显示
        public void ShowUgrade()
        {
            // The coin fly starts at leagueMoney + leagueRewardNum, the total after the match
            // reward, and adds levelRewardNum.
            ShellManager.Instance.ShowCoin(labelLevelReward.transform,
                    GameManager.Instance.leagueMoney + GameManager.Instance.leagueRewardNum, levelRewardNum, labelMoney, spriteMoney, false);
            GameManager.Instance.fakeRankManager.InitNewLeague();
            int money = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            // The level reward is written to stored money here, apart from the coin display.
            LocalDataManager.SetLocalData(LocalDataType.Money, money + levelRewardNum);
            // Re-checks the shop button against the new money.
            SetContinue(true);
        }

        //更新玩家星数
        void UpdatePlayerStartNum()
        {
            // Refreshes the player's row at playerIndex, from the last SetInit, using the stored
            // LeagueExp as the star count.
            int roleId = LocalDataManager.GetInventoryId(E_InventoryType.Role);
            int leagueStarNum = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0);
            itemList[playerIndex].Set(nowRank, "Player", 0, roleId + 6, leagueStarNum);
        }

        //初始化view列表
        void SetInit(int delta, int nowRank, int len = 6)
        {
            // Fills rows 0..len-1 with ranks delta+1..delta+len. The nowRank parameter hides the
            // field; callers pass the rank to treat as the player's.
            for (int i = 0; i < len; i++)
            {
                int rank = i + 1 + delta;
                if (rank == nowRank)
                {
                    playerIndex = i;
                    itemList[i].AddDepth();
                    int roleId = LocalDataManager.GetInventoryId(E_InventoryType.Role);
                    itemList[i].Set(rank, "Player", 0, roleId + 6, GameManager.Instance.leagueExp);
                }
                else
                {
                    // AI arrays skip the player's place: ranks above it use index rank - 1, ranks
                    // below it rank - 2, e.g. with the player at rank 3, rank 2 uses index 1 and
                    // rank 4 index 2.
                    int index = rank;
                    if (rank > nowRank)
                    {
                        index--;
                    }
                    index--;
                    string name = GameManager.Instance.fakeRankManager.GetNameById(aiName[index]);
                    int icon1 = GameManager.Instance.fakeRankManager.GetCurrentLeagueScore(index + 1);
                    itemList[i].Set(rank, name, flag[index], icon[index], icon1);
                }
            }
        }

        /// <summary>
        /// Moving inside the top six: rows between the new rank and the old one shift one slot
        /// toward the old rank and the player springs into the new slot. Otherwise the list is
        /// rebuilt after 1s.
        /// </summary>
        void StartAnim()
        {
            StartCoroutine(anim());
            // Rank 6 takes the else branch, since the test is nowRank < 6.
            if (nowRank < 6)
            {
                // E.g. the player in row 4 (rank 5) rising to rank 2 gives animIndex 1; rows 1-3
                // spring to slots 2-4 and row 4 to slot 1.
                animIndex = nowRank - 1;
                for (int i = 0; i < 6; i++)
                {
                    if (i >= animIndex && i < playerIndex)
                    {
                        SpringPosition.Begin(itemList[i].gameObject, pos[i + 1], 5);
                    }
                    else if (i > playerIndex && i <= animIndex)
                    {
                        SpringPosition.Begin(itemList[i].gameObject, pos[i - 1], 5);
                    }
                    else if (i == playerIndex)
                    {
                        SpringPosition.Begin(itemList[i].gameObject, pos[animIndex], 5);
                    }
                }
                Invoke("FinishUp", 1f);
            }
            else
            {
                Invoke("FinishDown", 1f);
            }
        }

        /// <summary>
        /// Shows the strips, scrolls each down 3000 units per second for 1s, moving any strip below
        /// -500 up by 1000 so they loop, then plays each strip's UITweener in reverse.
        /// </summary>
        IEnumerator anim()
        {
            for (int i = 0; i < bg.Length; i++)
            {
                bg[i].SetActive(true);
            }
            float time = 0;
            float len = 1;
            while (time < len)
            {
                time += Time.deltaTime;
                for (int i = 0; i < bg.Length; i++)
                {
                    bgPos = bg[i].transform.localPosition;
                    bgPos.y -= Time.deltaTime * 3000;
                    if (bgPos.y < -500)
                    {
                        bgPos.y += 1000;
                    }
                    bg[i].transform.localPosition = bgPos;
                }
                yield return null;
            }
            for (int i = 0; i < bg.Length; i++)
            {
                bg[i].GetComponent<UITweener>().PlayReverse();
            }
        }

        /// <summary>
        /// Rebuilds rows 0-4 with the five ranks just above nowRank, e.g. nowRank 9 gives ranks 4-8
        /// with AI indices 3-7, then relabels row 5 with nowRank.
        /// </summary>
        void FinishDown()
        {
            SetInit(nowRank - 6, nowRank, 5);
            itemList[5].UpdateRank(nowRank);
        }

        void FinishUp()
        {
            // After the slide, rebuilds the AI rows for ranks 1-6. Ranks from nowRank to oldRank
            // are relabelled one lower, because the player moved above them, and after a fall the
            // ranks past oldRank up to nowRank one higher; ranks below oldRank keep the AI index
            // SetInit gave them.
            for (int i = 0; i < 6; i++)
            {
                int rank = i + 1;
                if (i == playerIndex)
                {
                    // animIndex + 1 equals nowRank.
                    itemList[playerIndex].UpdateRank(animIndex + 1);
                }
                else
                {
                    int index = rank;
                    if (rank > oldRank)
                    {
                        index--;
                    }
                    index--;
                    string name = GameManager.Instance.fakeRankManager.GetNameById(aiName[index]);
                    int icon1 = GameManager.Instance.fakeRankManager.GetCurrentLeagueScore(index + 1);
                    itemList[i].Set(rank, name, flag[index], icon[index], icon1);
                    if (rank >= nowRank && rank <= oldRank)
                    {
                        itemList[i].UpdateRank(rank + 1);
                    }
                    else if (rank > oldRank && rank <= nowRank)
                    {
                        itemList[i].UpdateRank(rank - 1);
                    }
                }
            }
        }

        private bool isClose;
        private bool isStart;

        /// <summary>
        /// Ignored during the intro animation and once closing has begun; marks the exit as going
        /// to the start menu.
        /// </summary>
        public override void CloseAction()
        {
            if (isStartShow)
            {
                return;
            }
            if (isClose)
            {
                return;
            }
            isStart = true;
            LeaveGame();
        }

        /// <summary>
        /// The first call before any result update shows Continue and runs UpdateInfo; the next
        /// call hides the buttons, sets isClose and starts DelayClose.
        /// </summary>
        void LeaveGame()
        {
            if (isUpdate) //判断是否已经更新数据 否则调用UpdateInfo
            {
                SetContinue(false);
                isClose = true;
                DelayClose();
            }
            else
            {
                SetContinue(true);
                UpdateInfo();
            }
        }

        /// <summary>
        /// Stops the match scene and runs a black transition ending in FinalBack, using
        /// PlayBlackDelayNew when an interstitial is ready.
        /// </summary>
        void DelayClose()
        {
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

        /// <summary>
        /// Opens the start menu when leaving through Continue (isStart) or the shop menu through
        /// the shop button.
        /// </summary>
        void FinalBack()
        {
            GameManager.Instance.isFive = false;
            Close();
            ShellManager.Instance.isEndGame = true;
            if (isStart)
            {
                ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu);
            }
            else
            {
                ShellManager.Instance.SetActiveMenu(E_MenuType.ShopBallMenu);
            }
        }

        /// <summary>
        /// Set once the video reward is granted; ShowContinue then leaves the skip button hidden.
        /// </summary>
        private bool isOpenAd;

        /// <summary>
        /// The editor grants the reward directly; elsewhere the video plays only when ready, with
        /// AdDone as its callback, and nothing happens if none is loaded.
        /// </summary>
        public void AdAction()
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                AdDone();
                return;
            }
            //广告播放
            if (Platform.IsVideoAdsReady())
            {
                Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds1, "show");
                Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "show");
                Platform.ShowVideoAds(AdDone);
            }
        }

        public void AdDone()
        {
            isOpenAd = true;
            SetContinue(true);
            buttonAd.SetActive(false);
            buttonNo.SetActive(false);
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds1, "success");
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
            // Four more ResultLeague calls with the same star count, then both rewards are shown
            // five times larger, e.g. 3 stars become 15.
            for (int i = 0; i < 4; i++)
            {
                GameManager.Instance.statusManager.ResultLeague(true, GameManager.Instance.leagueStarNum);
            }
            GameManager.Instance.leagueStarNum *= 5;
            GameManager.Instance.leagueRewardNum *= 5;
            labelReward0.text = GameManager.Instance.leagueStarNum.ToString();
            labelReward1.text = GameManager.Instance.leagueRewardNum.ToString();
            // Rank is read again after the extra results so UpdateInfo compares oldRank with the
            // latest rank.
            nowRank = GameManager.Instance.fakeRankManager.GetLeagueRank();
            UpdateInfo();
        }

        /// <summary>
        /// Declines the video: shows Continue, with the shop allowed, and runs UpdateInfo with the
        /// unmultiplied reward.
        /// </summary>
        public void NoAction()
        {
            SetContinue(true);
            buttonAd.SetActive(false);
            buttonNo.SetActive(false);
            UpdateInfo();
        }

        /// <summary>
        /// Same guards as CloseAction, but the exit leads to the shop menu.
        /// </summary>
        public void ShopAction()
        {
            if (isStartShow)
            {
                return;
            }
            if (isClose)
            {
                return;
            }
            isStart = false;
            LeaveGame();
        }
    }
}
