/*
 * Shows the result screen after a timed-mode round: the score panel, the rank badge and star, an
 * experience bar, a coin reward for a rank rise, and a countdown on an optional video ad. The bar
 * animates from the rank held before the round to the rank read back from stored Exp. Set must run
 * first, because it captures the "pre" values from GameManager and LocalDataManager. UpdateInfo
 * then computes the "now" values, writes them back to GameManager and, through ShowAddExp, starts
 * addExp, which may start ShowAddMoney. After a watched ad, AdDone replays that chain from the
 * current values. On a win, closing continues to the quarter dialog; on a loss, or through
 * BackAction, it returns to the start menu behind a black transition.
 */
using System;
using System.Collections;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using UnityEngine;

namespace _Scripts.UI
{
    public class DialogTimeMode : UIDialog
    {
        //*动画
        public GameObject fxObj;
        
        //*上界面
        public GameObject buttonContinue;
        /// <summary>
        /// Hidden by HideAd, which also moves buttonContinue to x = 0.
        /// </summary>
        public GameObject buttonAd;
        public UILabel labelLevel;
        public UILabel labelInfo;
        public UITexture texExp;
        public UISprite rankLogo;

        /// <summary>
        /// Three star markers, of which exactly one is active, chosen by (rank id - 1) % 3.
        /// </summary>
        public GameObject[] levelObj;

        public GameObject upObj;
        public UILabel upLabelMoney;

        public GameObject rightMoneyObj;
        public UILabel rightLabelMoney;

        /// <summary>
        /// Coin objects whose TweenPosition targets are aimed at upObj in InitMoneyAnim.
        /// </summary>
        public GameObject[] rightMoneyAnim;

        /// <summary>
        /// Bar textures indexed by tier, (rank id - 1) / 3, so each texture covers three
        /// consecutive ranks.
        /// </summary>
        public Texture[] textureArry;
        
        
        //*下界面
        public GameObject winObj;
        public GameObject loseObj;
        public GameObject rankObj;
        public UILabel labelNum;
        public GameObject starObj;
        
        public UISprite spriteBg0;
        public UISprite spriteBg1;

        public UILabel labelScore0;
        public UILabel labelScore1;
        
        public UITexture spriteAd;

        private Action _action;

        /// <summary>
        /// Target fill of the experience bar within the new rank, from 0 to 1; it is set to 1 at
        /// the top rank.
        /// </summary>
        private float aimExp;
        /// <summary>
        /// True when stored Exp maps to a higher rank id than the one held before the round.
        /// </summary>
        private bool isLevelUp;
        private int preExp;
        private Rank preRank;
        private int preExpMax;
        private int preMoney;

        private int nowExp;
        private Rank nowRank;
        private int nowExpMax;
        /// <summary>
        /// True when no rank with the next id exists; the label then shows total Exp instead of
        /// "x/max".
        /// </summary>
        private bool isMax;

        private bool _isWin;
        /// <summary>
        /// Star points for this round: the rank's roundAdd on a win and roundLose on a loss.
        /// </summary>
        private int rewardStarNum;
        
        
        //AdsTime
        private float fTime;        
        
        /// <summary>
        /// Stops the close or back sequence from running twice.
        /// </summary>
        private bool isReturn;

        /// <summary>
        /// Set on the first DoubleAction press, so the ad reward can be requested only once per
        /// dialog.
        /// </summary>
        private bool isDouble;
        /// <summary>
        /// Call this once when the dialog opens; action is handed to the quarter dialog after a
        /// win. The pre values read here feed UpdateInfo, and the ad countdown starts from
        /// GameManager.adTime at the end.
        /// </summary>
        public void Set(Action action,bool isWin,int score0,int score1)
        {
            noBack = true;
            _isWin = isWin;
            _action = action;
            // The casts make this the Unity null check, so a destroyed Ball counts as missing.
            if ((UnityEngine.Object) Ball.Instance != (UnityEngine.Object) null)
                Ball.Instance.ResetResult();
            //播放角色获胜动画
            StartPlayerAnim();
            
            //分数
            labelScore0.text = score0.ToString();
            labelScore1.text = score1.ToString();
            string path0 = CsvUtils.GetRole(GameManager.Instance.skinIdPlayer).resource;
            string path1 = CsvUtils.GetRole(GameManager.Instance.skinIdEnemy).resource;
            // The role's resource name, with "BM_" removed, picks the score background; for
            // example, resource "BM_x" gives sprite "UI_zhanDou_deFen_di_x".
            spriteBg0.spriteName = "UI_zhanDou_deFen_di_"+path0.Replace("BM_", string.Empty);
            spriteBg1.spriteName = "UI_zhanDou_deFen_di_"+path1.Replace("BM_", string.Empty);
            //胜利UI
            if (_isWin==true)
            {
                // On a win the effect keeps its prefab state unless the quality settings turn
                // effects off.
                if (QualityManager.isShowFx()==false)
                    fxObj.SetActive(false);
                winObj.SetActive(true);
            }
            else
            {
                loseObj.SetActive(true);
                fxObj.SetActive(false);
                GameManager.Instance.actorList[0].animatorController.PlayDelayLose();
            }
            
            
            //计算排位分
            preExp =  GameManager.Instance.exp;
            // Rank and Exp are captured here, before UpdateInfo replaces GameManager's copies with
            // the stored values.
            preRank = GameManager.Instance.rankData;
            preMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            upLabelMoney.text = preMoney.ToString();
            if (_isWin==true)
            {
                rewardStarNum = preRank.roundAdd;
            }
            else
            {
                rewardStarNum = preRank.roundLose;
            }
            labelNum.text ="+"+rewardStarNum;
            
            //上面
            int logoIndex = (preRank.id-1) / 3;
            // Ranks are grouped in threes: rank id 5 gives tier (5-1)/3 = 1, which selects the
            // logo and its scale.
            HelpUtil.GetRankLogoName(rankLogo,logoIndex);
            rankLogo.MakePixelPerfect();
            float scale = GetScale(logoIndex);
            rankLogo.transform.localScale = new Vector3(scale,scale,scale);
          
            // Position within the tier: ids 1, 2 and 3 give stars 0, 1 and 2, and id 4 starts the
            // next tier at star 0.
            int starNum = (preRank.id-1) % 3;
            labelLevel.text = preRank.stepName;

            for (int index = 0; index < 3; index++)
            {
                if (index == starNum)
                {
                    levelObj[index].SetActive(true);
                }
                else
                {
                    levelObj[index].SetActive(false);
                }
            }
         
              // Must run after the pre values are set, because it reads them to draw the starting
              // bar.
              UpdateInfo();
            StartCoroutine(InitMoneyAnim());
            
            // The ad window counts down from adTime in Update; if no video ad is ready, the ad
            // button is hidden immediately.
            fTime = GameManager.Instance.adTime;
            if (Platform.IsVideoAdsReady())
            {
                Adinit();
            }
            else
            {
                HideAd();
            }
        }

        private void ShowDialogAd(int index)
        {
            ShellManager.Instance.ShowDialogAdReward(index);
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

        private void Adinit()
        {
        }

        /// <summary>
        /// Runs only while fTime is positive. The radial fill shows the remaining fraction (for
        /// example, 2.5 left of 5 gives 0.5) and is snapped to 0 once under 1 percent. The ad
        /// button is hidden when time runs out.
        /// </summary>
        void Update()
        {
            if (fTime > 0)
            {
                fTime -= Time.deltaTime;
                if (fTime <= 0)
                {
                    HideAd();
                }

                if (fTime / GameManager.Instance.adTime < 0.01f)
                {
                    spriteAd.fillAmount = 0;
                }
                else
                {
                    spriteAd.fillAmount =  fTime / GameManager.Instance.adTime;
                }
               
            }
        }

        private void HideAd()
        {
            Vector3 pos = buttonContinue.transform.localPosition;
            pos.x = 0;
            buttonContinue.transform.localPosition = pos;
            buttonAd.SetActive(false);
        }

        /// <summary>
        /// Waits 0.1 seconds before reading positions. It then places the coin group 25 units above
        /// the rank panel and aims each coin's tween at upObj, measured relative to the coin's
        /// parent because the tween works in local positions.
        /// </summary>
        private IEnumerator InitMoneyAnim()
        {
            yield return new WaitForSeconds(0.1f);
            Vector3 pos = rightMoneyObj.transform.localPosition;
            pos.y = rankObj.transform.localPosition.y+25;
            rightMoneyObj.transform.localPosition = pos;
            for (int i = 0; i < rightMoneyAnim.Length; i++)
            {
                rightMoneyAnim[i].GetComponent<TweenPosition>().to = upObj.transform.localPosition - rightMoneyAnim[i].transform.parent.transform.localPosition;
            }
            
        }
        /// <summary>
        /// Maps stored Exp to a rank. If no rank follows the previous one, the bar is drawn full
        /// with total Exp, and no animation or award runs. Otherwise the bar starts at the previous
        /// progress and ShowAddExp animates from there; for example, rank Exp 100, next rank at 200
        /// and preExp 150 give "50/100" and fill 0.5. In both cases GameManager and the menu are
        /// updated last.
        /// </summary>
        private void UpdateInfo()
        {
            //结算分数
            nowExp =  LocalDataManager.GetLocalData(LocalDataType.Exp,0);
            
            //根据排位分计算当前排位
            nowRank = CsvUtils.GetRankByScore(nowExp);
            
          

         
            if (CsvUtils.GetRank(preRank.id+1)==null)
            {
                labelInfo.text ="" + LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
                texExp.fillAmount = 1;
                texExp.mainTexture = textureArry[(preRank.id-1) / 3];
            }
            else
            {
                preExpMax = CsvUtils.GetRank(preRank.id+1).rankExp-preRank.rankExp;
                texExp.mainTexture = textureArry[(preRank.id-1) / 3];
                texExp.fillAmount =(preExp-preRank.rankExp)*1f/preExpMax;
                labelInfo.text = (preExp-preRank.rankExp)+"/"+preExpMax;
                ShowAddExp();
            }

            GameManager.Instance.exp = nowExp;
            GameManager.Instance.rankData = nowRank;
            ShellManager.Instance.RefreshGameMenu();
        }

        /// <summary>
        /// The shared rank-logo scale plus 0.2 for this dialog.
        /// </summary>
        private float GetScale(int levelNum)
        {
            return HelpUtil.GetRankLogoScale(levelNum) +0.2f;
           
        }

        /// <summary>
        /// Works out the new tier, star and target fill from nowRank. When the rank rose, the coin
        /// award is stored here at once, while the counting display waits until the bar animation
        /// ends.
        /// </summary>
        private void ShowAddExp()
        {
            int levelNum = (nowRank.id-1) / 3;
            int starNum = (nowRank.id-1) % 3;
            
            
            if (nowRank.id > preRank.id)
            {
                isLevelUp = true;
                AddMoneyData();
            }
            else
            {
                isLevelUp = false;
            }

            if (CsvUtils.GetRank(nowRank.id+1)==null)
            {
                aimExp = 1;
                isMax = true;
            }
            else
            {
                isMax = false;
                nowExpMax = CsvUtils.GetRank(nowRank.id+1).rankExp-nowRank.rankExp;
                // For example, nowRank at 200, the next rank at 350 and nowExp 260 give 60/150 =
                // 0.4.
                aimExp = (nowExp-nowRank.rankExp)*1f/nowExpMax;
            }
            StartCoroutine(addExp(levelNum,starNum));
        }

        /// <summary>
        /// The fill grows by Time.deltaTime each frame, which is about one full bar per second. On
        /// a rank rise it first fills the old bar to 1. It then switches the star, name, logo and
        /// texture to the new rank, resets the bar to 0 and plays the logo tween, and only then
        /// fills to aimExp.
        /// </summary>
        private IEnumerator addExp(int levelNum,int starNum)
        {
            float fillAmout = texExp.fillAmount;
           
            if (isLevelUp)
            {
                while (fillAmout<1)
                {
                    fillAmout += Time.deltaTime;
                    texExp.fillAmount = fillAmout;
                    // The label is scaled from the fill, so it can stop short of the exact value;
                    // the labels set after the loops write the exact numbers.
                    labelInfo.text = (int)(preExpMax*fillAmout)+"/"+preExpMax;
                    yield return null;
                }

                for (int i = 0; i < 3; i++)
                {
                    if (i==starNum)
                    {
                        levelObj[i].SetActive(true);
                    }
                    else
                    {
                        levelObj[i].SetActive(false);
                    }
                }

                labelLevel.text = nowRank.stepName;
                
                HelpUtil.GetRankLogoName(rankLogo,levelNum); 
                rankLogo.MakePixelPerfect();
                float scale = GetScale(levelNum);
                rankLogo.transform.localScale = new Vector3(scale,scale,scale);
                texExp.mainTexture = textureArry[(nowRank.id-1) / 3];
                
                fillAmout = 0;
                texExp.fillAmount = fillAmout;
                labelInfo.text = "0"+"/"+nowExpMax;
                    
                rankLogo.GetComponent<TweenScale>().to = new Vector3(scale,scale,scale);
                //升级动画播放
                rankLogo.GetComponent<UITweener>().PlayForward();
            }
            
            
            while (fillAmout<aimExp)
            {
                fillAmout += Time.deltaTime;
                texExp.fillAmount = fillAmout;
                if (isMax)
                {
                    labelInfo.text = (int)(nowExp * fillAmout)+"";
                }
                else
                {
                    labelInfo.text = (int)(nowExpMax*fillAmout)+"/"+nowExpMax;
                }
                yield return null;
            }
            
            // Exact values overwrite the scaled ones the loop left behind.
            if (isMax)
            {
                labelInfo.text =""+nowExp;
            }
            else
            {
                labelInfo.text =(nowExp-nowRank.rankExp)+"/"+nowExpMax;
                texExp.fillAmount = aimExp;
            }
            
            if (isLevelUp)
            {
                AddMoney();
            }
        }


        /// <summary>
        /// Adds the new rank's award to stored Money; preMoney still holds the old total for the
        /// counting display.
        /// </summary>
        private void AddMoneyData()
        {
            int num = nowRank.award;
            int preCoin = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            LocalDataManager.SetLocalData(LocalDataType.Money,preCoin+num);
        }
        
        private void AddMoney()
        {
            StartCoroutine(ShowAddMoney());
        }
        
        /// <summary>
        /// Counts the top coin label up in steps of a tenth of the award: award 100 gives num 10
        /// and len 10, so the label goes from preMoney+10 to preMoney+100, first after 0.6 seconds
        /// and then every 0.2 seconds. The final assignment sets the exact total, so award 105
        /// stops the loop at +100 and then shows +105.
        /// </summary>
        private IEnumerator ShowAddMoney()
        {
            
            int num = nowRank.award/10;
            int len = nowRank.award/num;
            
            rightLabelMoney.text ="+"+nowRank.award;
            upObj.GetComponent<UITweener>().enabled = true;
            upObj.GetComponent<UITweener>().ResetToBeginning();
            upObj.GetComponent<UITweener>().PlayForward();
            rightMoneyObj.SetActive(true);
            
            for (int i = 0; i < rightMoneyAnim.Length; i++)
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
                upLabelMoney.text =(preMoney+i*num)+"";    
            }
            
            
            upLabelMoney.text =(preMoney+nowRank.award)+"";
            for (int i = 0; i < rightMoneyAnim.Length; i++)
            {
                rightMoneyAnim[i].SetActive(false);
            }
            upObj.transform.localScale = Vector3.one;
            upObj.GetComponent<UITweener>().enabled = false;
        }

        /// <summary>
        /// Only the first call acts. A win opens the quarter dialog with the stored action. A loss
        /// hides the banner, shows an interstitial if one is available, and returns to the start
        /// menu after the black transition.
        /// </summary>
        public override void CloseAction()
        {
            if (isReturn) return;
            isReturn = true;
            
            if (_isWin==true)
            {
                ShellManager.Instance.ShowDialogTimeWay(_action);
                Close();
            }
            else
            {
                Platform.HideAdsBanner();
                if (Platform.ShowAdsInterstitialCustom())
                {
                    ShellManager.Instance.PlayBlackDelay(LoseGameClose);
                }
                else
                {
                    ShellManager.Instance.PlayBlack(LoseGameClose);
                }
            }
        }

        /// <summary>
        /// Runs after the black transition: it hides the actors, marks the game as ended and
        /// switches to the start menu before closing.
        /// </summary>
        private void LoseGameClose()
        {
            GameManager.Instance.HideAllActor();
            ShellManager.Instance.isEndGame = true;
            ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu);
            Close();
        }

        /// <summary>
        /// Asks for confirmation first; Back runs only when the quit dialog calls it.
        /// </summary>
        public void BackAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            ShellManager.Instance.ShowDialogQuitGame(Back);
        }
        /// <summary>
        /// Setting isReturn here stops a later CloseAction from starting a second exit.
        /// </summary>
        private void Back()
        {
            isReturn = true;
            GameManager.Instance.HideAllActor();
            AudioManager.Instance.StopSound(SoundIds.Bgm_game);
            Platform.HideAdsBanner();
            
            if (Platform.ShowAdsInterstitialCustom())
            {
                ShellManager.Instance.PlayBlackDelay(FinalBack);
            }
            else
            {
                ShellManager.Instance.PlayBlack(FinalBack);
            }
        }
        
        /// <summary>
        /// Also clears GameManager.isFive before returning to the start menu.
        /// </summary>
        private void FinalBack()
        {
            GameManager.Instance.isFive = false;
            Close();
            ShellManager.Instance.isEndGame = true;
            ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu);
        }

        /// <summary>
        /// Switches the camera to its time behaviour, resets positions, and puts the player at the
        /// origin with no rotation. Actors 1 to 9 have their rotation reset: actors 2 and 4 go to x
        /// -30 and 30 at z -50, and the rest to z 50, so actorList needs at least ten entries.
        /// </summary>
        private void StartPlayerAnim()
        {
            //相机跟随对象
            GameCamera.Instance.CameraBehaviour.SwitchTime();
            GameManager.Instance.RessetPos();
            var player = GameManager.Instance.actorList[0];
            player.transform.position = new Vector3(0,0f,0);
            player.transform.rotation = Quaternion.identity;

            for (int i = 1; i < 10; i++)
            {
                GameManager.Instance.actorList[i].transform.rotation = Quaternion.identity;
                if (i>=2 && i<5 && i!= 3)
                {
                    GameManager.Instance.actorList[i].transform.position= new Vector3((i-3)*30f,0f,-50);
                }
                else
                {
                    GameManager.Instance.actorList[i].transform.position= new Vector3(0,0f,50);
                }    
            }
        }
        
        /// <summary>
        /// The click plays on every press, but the flag lets only the first press count, even if no
        /// ad is ready at that moment.
        /// </summary>
        public void DoubleAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            if (isDouble) return;
            isDouble = true;
            if (Platform.IsVideoAdsReady())
            {
                Platform.ShowVideoAds(AdDone);
            }
        }

        /// <summary>
        /// Called when the video ad finishes. It stops the running animations, moves the pre values
        /// up to the ones just shown, and reruns UpdateInfo, so any Exp change stored by
        /// ResultRound animates from the current rank. It then counts the star points up and hides
        /// the ad button. Analytics record the rank id under a key that depends on the mode.
        /// </summary>
        private void AdDone()
        {
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds1, "success");
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
            //统计业绩
            GameManager.Instance.statusManager.ResultRound(_isWin);
            
            StopAllCoroutines();
            //变更本地数据
            if (nowRank!=null)
            {
                preRank = nowRank;
                preExp = nowExp;
                preMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            }
            UpdateInfo();

            StartCoroutine(addStar());
            HideAd();
            if (GameManager.Instance.modeManager.type == E_ModeStateType.Normal)
            {
                Platform.FlurryLogEventMap(FlurryTitle.MatchResult,FlurryEvent.AD,GameManager.Instance.rankData.id.ToString());
            }
            else if (GameManager.Instance.modeManager.type == E_ModeStateType.Time)
            {
                Platform.FlurryLogEventMap(FlurryTitle.MatchResultTL,FlurryEvent.AD,GameManager.Instance.rankData.id.ToString());
            }
        }

        /// <summary>
        /// Replays the star tween and steps the label once per tween duration; with rewardStarNum 3
        /// the label shows +4, +5 and then +6.
        /// </summary>
        private IEnumerator addStar()
        {
            int num = rewardStarNum;


            starObj.GetComponent<UITweener>().enabled = true;
            starObj.GetComponent<UITweener>().ResetToBeginning();
            starObj.GetComponent<UITweener>().PlayForward();
            float dur = starObj.GetComponent<UITweener>().duration;

            for (int i = 1; i <= num; i++)
            {
                yield return new WaitForSeconds(dur);
                labelNum.text ="+"+(num+i);    
            }

            starObj.transform.localScale = Vector3.one;
            starObj.GetComponent<UITweener>().enabled = false;
        }
    }
}
