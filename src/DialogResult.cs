/*
 * Shows the end-of-match result screen. It spawns the selected role's model under the shop root,
 * which plays a cheer animation on a win. It then animates the experience bar from the pre-match
 * value to the saved one; when the rank id rises it also plays the rank-up panel and a coin count.
 * When the player's place improves, it slides a six-row leaderboard. Set must run first: it
 * records the pre-match exp, rank, money and place, and UpdateInfo, ShowAddExp and the coroutines
 * compare those with the values now stored in LocalDataManager. DoubleAction plays a video ad
 * whose AdDone callback takes the current values as the new start and reruns the same chain, and
 * CloseAction runs once before FinalClose returns to the start menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using DG.Tweening;
using UnityEngine;
using _Scripts.UI._UIBase;

public class DialogResult : UIDialog {

    public UILabel labelNum;

    public UILabel labelInfo;

    //　点亮的部分图片
    public UISprite spriteExp;

    public UILabel labelName;

    public GameObject winObj;

    public GameObject loseObj;

    public GameObject rankObj;

    //　当前段位
    public UILabel labelLevel;

    //　点亮的星星
    public UISprite[] star;

    //　点亮底图
    public GameObject[] levelObj;

    //　灰色按钮
    public GameObject grayObj;

    //　白色按钮
    public GameObject whiteObj;

    //　上面的选项
    public GameObject upObj;

    public UILabel upLabelMoney;

    //　右侧加号
    public GameObject rightMoneyObj;

    public UILabel rightLabelMoney;

    //　金币的动画
    public GameObject[] rightMoneyAnim;

    public GameObject fxObj;

    public GameObject fakeRankObj;

    public GameObject[] fakeRankItem;

    public UISprite rankLogo;

    public GameObject starObj;

    /// <summary>
    /// Model spawned in Set for the celebration; FinalClose destroys it.
    /// </summary>
    private GameObject roleObj;

    private CharacterShadowTest shadow;

    private Animator animator;

    //　当前显示的动画里是否胜利
    private bool _isWin;

    /// <summary>
    /// True once Set has opened the rate dialog; CloseAction then goes straight to the fade without
    /// trying an interstitial.
    /// </summary>
    private bool _isRate;

    private Vector3 defPos = new Vector3(0, 0);

    /// <summary>
    /// preFakeRank is the leaderboard place before the match and nowFakeRank the one after; a
    /// smaller number is a better place. roleNum is the selected role's inventory id.
    /// </summary>
    private int preFakeRank,roleNum;

    /// <summary>
    /// Vertical spacing between leaderboard rows. Row i sits at y = (2 - i) * h, so with 120 the
    /// six rows sit at 240, 120, 0, -120, -240 and -360.
    /// </summary>
    private int h = 120;

    /// <summary>
    /// Leaderboard entries indexed by place number, read by ShowAddFakeRank.
    /// </summary>
    private List<RankNode> nodeList;

    /// <summary>
    /// Target fill fraction of the bar within the current rank, from 0 to 1; it is 1 at the top
    /// rank.
    /// </summary>
    private float aimExp;

    private string stepName;

    /// <summary>
    /// True when the rank id read from the saved exp is higher than the pre-match rank id.
    /// </summary>
    private bool isLevelUp;

    private int preExp,nowExp;

    private Rank preRank,nowRank;

    /// <summary>
    /// preExpMax and nowExpMax are the exp span of a rank: the next rank's rankExp minus this
    /// rank's. For example, rankExp 100 with a next rank at 250 gives 150.
    /// </summary>
    private int preExpMax,nowExpMax,preMoney;

    private int nowFakeRank;

    /// <summary>
    /// True when no rank follows nowRank; the bar then shows the raw exp total instead of "x/y".
    /// </summary>
    private bool isMax;

    /// <summary>
    /// Makes DoubleAction act only once, even when no ad was ready.
    /// </summary>
    private bool isDouble;

    /// <summary>
    /// Makes CloseAction run only once.
    /// </summary>
    private bool isReturn;

    /// <summary>
    /// Picks a random cheer animation for the role. Random.Range with ints excludes the upper
    /// bound, so any cheerAct index can come up. The entry is formatted with two digits, so an
    /// entry of 3 yields MyAnimationName.Win + "03".
    /// </summary>
    private string getShowName()
    {
        int num = UnityEngine.Random.Range(0, CsvUtils.GetRole(roleNum).cheerAct.Length);
        int index = CsvUtils.GetRole(roleNum).cheerAct[num];
        return MyAnimationName.Win + index.ToString("00");
    }

    public void Set(bool isWin)
    {
        noBack = true;
        
        Platform.ShowAdsBanner();

        GameManager.Instance.statusManager.ResultGame(isWin);

        _isWin = isWin;

        // The later WaitForSeconds calls and Time.deltaTime-driven fills follow the time scale, so
        // it is set back to normal here.
        Time.timeScale = 1;

        GameCamera.Instance.CameraBehaviour.SwitchEnd();

        GameManager.Instance.HideAllActor();

        shadow = GameManager.Instance.shopRoot.GetComponent<CharacterShadowTest>();

        roleNum = LocalDataManager.GetInventoryId(E_InventoryType.Role);

        // The model comes from Resources at "Actor/" plus the role's resource name. It is parented
        // to shopRoot at defPos and scaled for its model type.
        roleObj =
            Instantiate(
                Resources.Load("Actor/" +
                               CsvUtils.GetRole(roleNum).resource)) as GameObject;
        roleObj.transform.parent = GameManager.Instance.shopRoot;
        roleObj.transform.localPosition = defPos;
        roleObj.transform.localScale = HelpUtil.GetActorScale(CsvUtils.GetRole(roleNum).modelType);

        animator = roleObj.GetComponentInChildren<Animator>();

        GameManager.Instance.SetActorSkin(roleObj, false);

        shadow.Show();

        AudioManager.Instance.StopSound(SoundIds.Bgm_game);
        
        AudioManager.Instance.PlaySound(SoundIds.Bgm_gameover);

        if (isWin)
        {
            AudioManager.Instance.PlaySound(SoundIds.Game_win);

            animator.Play(getShowName());

            labelNum.text = "+" + GameManager.Instance.rankData.rankAdd;

            loseObj.SetActive(false);

            // FiveWin counts wins shown here. The rate dialog opens only on the 2nd, 5th, 10th and
            // 20th count, and only while the Rate flag is still false.
            int fiveWin = LocalDataManager.GetLocalData(LocalDataType.FiveWin, 0) + 1;

            LocalDataManager.SetLocalData(LocalDataType.FiveWin, fiveWin);

            if (!LocalDataManager.GetLocalData(LocalDataType.Rate,false))
            {
                if (fiveWin == 2 || fiveWin == 5 || fiveWin == 10 || fiveWin == 20)
                {
                    _isRate = true;
                    ShellManager.Instance.ShowDialogRate();
                }
            }

            if (!QualityManager.isShowFx())
            {
                fxObj.SetActive(false);
            }
        }
        else
        {
            AudioManager.Instance.PlaySound(SoundIds.Game_lose);
            
            labelNum.text = "+" + GameManager.Instance.loseGameAddExp;

            winObj.SetActive(false);

            fxObj.SetActive(false);
        }

        preExp = GameManager.Instance.exp;

        preRank = GameManager.Instance.rankData;

        // Money must be read before UpdateInfo, because a rank-up there credits the award to the
        // saved total at once. The coin count-up then starts from this older value.
        preMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);

        preFakeRank = GameManager.Instance.currentRank;

        upLabelMoney.text = preMoney.ToString();

        //　上面部分的信息初始化
        UpdateInfo();

        // Normal mode logs a Win event on wins and a Finish event on every result. Time mode logs
        // EasyWin only for wins without watchAdInTimeMode, and Lose on losses.
        if (GameManager.Instance.modeManager.type == E_ModeStateType.Normal)
        {
            if (_isWin)
                Platform.FlurryLogEventMap(FlurryTitle.MatchResult, FlurryEvent.Win, GameManager.Instance.rankData.id.ToString());
            
            Platform.FlurryLogEventMap(FlurryTitle.MatchResult, FlurryEvent.Finish, GameManager.Instance.rankData.id.ToString());
        }else if (GameManager.Instance.modeManager.type == E_ModeStateType.Time)
        {
            if (!GameManager.Instance.watchAdInTimeMode)
            {
                if (_isWin)
                {
                    Platform.FlurryLogEventMap(FlurryTitle.MatchResultTL, FlurryEvent.EasyWin, GameManager.Instance.rankData.id.ToString());
                }
            }

            if (!_isWin)
            {
                Platform.FlurryLogEventMap(FlurryTitle.MatchResultTL, FlurryEvent.Lose, GameManager.Instance.rankData.id.ToString());
            }
        }

        //　排名的初始化
        for (int i = 0; i < 6; i++)
        {
            // Resets the six rows to their base layout. This loop expects fakeRankItem to hold at
            // least six entries.
            fakeRankItem[i].transform.localPosition = new Vector3(0, (2 - i) * h);
        }

        // Coin tween targets are set after a 0.1 second delay; see InitMoneyAnim.
        StartCoroutine(InitMoneyAnim());

        //　广告不能玩的时候 把按钮变灰
        if (Platform.IsVideoAdsReady())
        {
            // Without a ready video ad the double button stays grey, and Adinit's offers and
            // counter are skipped.
            Adinit();
        }
        else
        {
            HideAd();
        }
    }

    /// <summary>
    /// Swaps the double button to its grey state.
    /// </summary>
    private void HideAd()
    {
        grayObj.SetActive(true);

        whiteObj.SetActive(false);
    }

    /// <summary>
    /// Index 0 opens the role reward offer with RoleAdId, and any other index opens the ball offer
    /// with BallAdId. The matching AdFlag is then set, so Adinit never opens that offer again. The
    /// double button is also greyed.
    /// </summary>
    private void ShowDialogAd(int index)
    {
        ShellManager.Instance.ShowDialogAdReward(index == 0 ? HelpUtil.RoleAdId : HelpUtil.BallAdId, index);

        HideAd();

        if (index == 0)
        {
            LocalDataManager.SetLocalData(LocalDataType.AdFlag0,true);
        }
        else
        {
            LocalDataManager.SetLocalData(LocalDataType.AdFlag1,true);
        }
    }

    /// <summary>
    /// Increments WinNumForAd on every call, win or loss. The role offer comes first, when the
    /// RoleFlag entry for RoleAdId is 0 and AdFlag0 is false. The ball offer follows under the same
    /// test on its own flags, but needs a count of at least 2. If neither opens, the double button
    /// turns white. For example, with the role offer used up, the first call shows the white button
    /// and the second opens the ball offer.
    /// </summary>
    private void Adinit()
    {
        int num = 0;

        num = LocalDataManager.GetLocalData(LocalDataType.WinNumForAd, 0) + 1;

        LocalDataManager.SetLocalData(LocalDataType.WinNumForAd, num);

        if (LocalDataManager.GetLocalData(LocalDataType.RoleFlag + HelpUtil.RoleAdId.ToString(), 0) == 0 && !LocalDataManager.GetLocalData(LocalDataType.AdFlag0, false) && num > 0)
        {
            ShowDialogAd(0);
        }
        else if (LocalDataManager.GetLocalData(LocalDataType.BallFlag + HelpUtil.BallAdId.ToString(), 0) == 0 && !LocalDataManager.GetLocalData(LocalDataType.AdFlag1, false) && num >= 2)
        {
            ShowDialogAd(1);
        }
        else
        {
            grayObj.SetActive(false);

            whiteObj.SetActive(true);
        }
    }

    /// <summary>
    /// Points each coin's tween at the top money panel. The target is upObj's local position minus
    /// the coin's parent position, so the coins fly from their own parent's frame toward upObj.
    /// </summary>
    private IEnumerator InitMoneyAnim()
    {
        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < rightMoneyAnim.Length; i++)
        {
            rightMoneyAnim[i].GetComponent<TweenPosition>().to = upObj.transform.localPosition - rightMoneyAnim[i].transform.parent.transform.localPosition;
        }
    }

    //　初始化exp的信息
    private void UpdateInfo()
    {
        // Counts the rankRefreshTime periods between the stored RankTime and now, in DateTime
        // ticks. GetRankList uses that count to build the leaderboard.
        int min =
            ((int) ((DateTime.Now.Ticks)/(HelpUtil.rankRefreshTime)) -
             LocalDataManager.GetLocalData(LocalDataType.RankTime, 0));

        nodeList = GameManager.Instance.fakeRankManager.GetRankList(min);

        nowFakeRank = GameManager.Instance.fakeRankManager.GetPlayerRank();
        
        // Ranks come in groups of three. num0 is the place within a group and num1 is the group,
        // so rank id 5 gives num0 1 and num1 1.
        int num0 = (preRank.id - 1)%3;
        
        int num1 = (preRank.id - 1)/3;

        labelName.text = HelpUtil.GetLevel(num0,preRank.stepName);

        // At the top rank there is no span to fill. The bar is shown full with the raw exp total,
        // and the exp animation is skipped in favour of the leaderboard.
        if (CsvUtils.GetRank(preRank.id + 1) == null)
        {
            labelInfo.text = LocalDataManager.GetLocalData(LocalDataType.Exp, 0).ToString();

            spriteExp.fillAmount = 1;

            ShowAddFakeRank();
        }
        else
        {
            // For example, preRank.rankExp 100, a next rank at 250 and preExp 160 give a span of
            // 150, a fill of 0.4 and the label "60/150".
            preExpMax = CsvUtils.GetRank(preRank.id + 1).rankExp - preRank.rankExp;

            spriteExp.fillAmount = (preExp - preRank.rankExp)*1.0f/preExpMax;

            labelInfo.text = (preExp - preRank.rankExp) + "/" + preExpMax;

            ShowAddExp();
        }
    }

    private void ShowAddExp()
    {
        nowExp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);

        // nowRank is derived from the saved exp, which is compared with the pre-match rank to
        // detect a rank-up.
        nowRank = CsvUtils.GetRankByScore(nowExp);

        int num0 = (nowRank.id - 1)%3;
        
        int num1 = (nowRank.id - 1)/3;
        
        if (nowRank.id > preRank.id)
        {
            isLevelUp = true;

            // The award goes into saved money here, while the visible count-up waits until addExp
            // has filled the bar.
            AddMoneyData();

            // Stars up to num0 get the first sprite and the rest the second, and all start hidden.
            // For num0 1, stars 0 and 1 get the first sprite and star 2 gets the second.
            for (int i = 0; i < 3; i++)
            {
                if (i <= num0)
                {
                    star[i].spriteName = "xingxing";
                }
                else
                {
                    star[i].spriteName = "xingxingan";
                }

                star[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < 3; i++)
            {
                if (i == num0)
                {
                    levelObj[i].SetActive(true);
                }
                else
                {
                    levelObj[i].SetActive(false);
                }
            }

            labelLevel.text = nowRank.stepName;

            HelpUtil.GetRankLogoName(rankLogo,num1);

            rankLogo.MakePixelPerfect();

            rankLogo.transform.localPosition = new Vector3(0,HelpUtil.GetRankLogoHight(num1));
        }
        else
        {
            isLevelUp = false;
        }

        // Held until addExp swaps the rank name after the rank-up panel has shown.
        stepName = HelpUtil.GetLevel(num0, nowRank.stepName);

        if (CsvUtils.GetRank(nowRank.id + 1) == null)
        {
            aimExp = 1;

            isMax = true;
        }
        else
        {
            isMax = false;

            nowExpMax = CsvUtils.GetRank(nowRank.id + 1).rankExp - nowRank.rankExp;

            // For example, nowRank.rankExp 250, a next rank at 450 and nowExp 300 give nowExpMax
            // 200 and aimExp 0.25.
            aimExp = (nowExp - nowRank.rankExp)*1.0f/nowExpMax;
        }

        StartCoroutine(addExp());
    }

    /// <summary>
    /// The fill rises by Time.deltaTime each frame, so a whole bar takes about one second. On a
    /// rank-up the old bar is filled to 1 first and the rank panel's tweens are restarted. After a
    /// one-second pause the bar restarts at 0 in the new rank. It then fills to aimExp, credits the
    /// coins on a rank-up and moves on to the leaderboard.
    /// </summary>
    private IEnumerator addExp()
    {
        float fillAmout = spriteExp.fillAmount;
        
        if (isLevelUp){
            
            while (fillAmout < 1)
            {
                fillAmout += Time.deltaTime;
                
                spriteExp.fillAmount = fillAmout;
            
                labelInfo.text = (int)(preExpMax * fillAmout) + "/" + preExpMax;

                yield return null;
            }
            

            rankObj.SetActive(true);

            UITweener[] tweens = rankObj.GetComponentsInChildren<UITweener>();

            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].ResetToBeginning();

                tweens[i].PlayForward();
            }

            yield return new WaitForSeconds(1.0f);

            labelName.text = stepName;

            fillAmout = 0;
            spriteExp.fillAmount = fillAmout;

            labelInfo.text = "0/" + nowExpMax;
        }

        while (fillAmout < aimExp)
        {
            fillAmout += Time.deltaTime;
            
            spriteExp.fillAmount = fillAmout;
            if (isMax){
                
                labelInfo.text = ((int) (nowExp * fillAmout)).ToString();
            }else{
                
                labelInfo.text = (int) (nowExpMax * fillAmout) + "/" + nowExpMax;
            }

            yield return null;
        }

        // The loop can pass aimExp by one frame's step, so the exact label is written afterwards.
        // Outside the top rank the exact fill is also written.
        if (isMax)
        {
            labelInfo.text = nowExp.ToString();
        }
        else
        {
            labelInfo.text = (nowExp - nowRank.rankExp) + "/" + nowExpMax;

            spriteExp.fillAmount = aimExp;
        }

        if (isLevelUp)
        {
            AddMoney();
        }
        
        ShowAddFakeRank();
    }

    private void ShowAddFakeRank()
    {
        // The board animates only when the place number has dropped. An equal or worse place
        // leaves fakeRankObj hidden.
        if (nowFakeRank < preFakeRank)
        {
            // Rows 0 and 1 show the places just above the new rank, rows 2 to 4 show the players
            // who get pushed down (each labelled one place higher than its node until ChangeRank),
            // and row 5 holds the player's own entry, which slides up into place. nodeList must
            // cover indexes up to nowFakeRank + 2; row 0 or 1 stays hidden when no place is there.
            for (int i = 0; i < 6; i++)
            {
                fakeRankItem[i].transform.localPosition = new Vector3(0, (2 - i) * h);

                int num;

                if (i < 2)
                {
                    num = nowFakeRank - 3 + i;

                    fakeRankItem[i].SetActive(num >= 0);
                    if (num >= 0)
                        fakeRankItem[i].GetComponent<RankItem>().Set(num, nodeList[num], true);
                }
                else if (i < 5)
                {
                    // For example, with nowFakeRank 10, rows 0 and 1 show nodes 7 and 8. Rows 2 to
                    // 4 show nodes 10, 11 and 12, labelled 9, 10 and 11, and row 5 shows node 9.
                    num = nowFakeRank - 2 + i;

                    fakeRankItem[i].GetComponent<RankItem>().Set(num - 1, nodeList[num], true);
                }
                else
                {
                    num = nowFakeRank - 1;

                    fakeRankItem[i].GetComponent<RankItem>().Set(num, nodeList[num], true);
                }
            }

            StartCoroutine(MoveRank());
        }
    }

    /// <summary>
    /// Shows the board at full alpha, then after one second springs row 5 from -360 up to 0. At the
    /// same time rows 2 to 4 move down one row each, to -120, -240 and -360. A second later
    /// ChangeRank gets nowFakeRank + 1 to nowFakeRank + 3 (11, 12 and 13 for place 10). After two
    /// more seconds the board fades to alpha 0 over about one second.
    /// </summary>
    private IEnumerator MoveRank()
    {
        yield return new WaitForSeconds(0.1f);

        fakeRankObj.GetComponent<UIWidget>().alpha = 1;

        fakeRankObj.SetActive(true);

        yield return new WaitForSeconds(1);

        SpringPosition.Begin(fakeRankItem[5], Vector3.zero, 5);

        SpringPosition.Begin(fakeRankItem[2], new Vector3(0, -h), 5);

        SpringPosition.Begin(fakeRankItem[3], new Vector3(0, -2 * h), 5);

        SpringPosition.Begin(fakeRankItem[4], new Vector3(0, -3 * h), 5);
        
        yield return new WaitForSeconds(1);
        
        for (int i = 2; i <= 4; i++)
        {
            fakeRankItem[i].GetComponent<RankItem>().ChangeRank(nowFakeRank - 1 + i);
        }

        yield return new WaitForSeconds(2);

        float time = 1;
        
        while (time > 0)
        {
            time -= Time.deltaTime;
            
            fakeRankObj.GetComponent<UIWidget>().alpha = time;
            yield return null;
        }
    }

    /// <summary>
    /// Adds the new rank's award to the saved money at the moment the rank-up is found.
    /// </summary>
    private void AddMoneyData()
    {
        int num = nowRank.award;

        int money = LocalDataManager.GetLocalData(LocalDataType.Money, 0);

        LocalDataManager.SetLocalData(LocalDataType.Money, money + num);
    }

    private void AddMoney()
    {
        StartCoroutine(ShowAddMoney());
    }

    /// <summary>
    /// Counts the top money label up in steps of a tenth of the award: a 0.6 second wait before the
    /// first step, then 0.2 seconds between steps. An award of 250 gives ten steps of 25. An award
    /// of 105 steps by 10 up to +100, and the line after the loop writes the exact total.
    /// </summary>
    private IEnumerator ShowAddMoney()
    {
        int num = nowRank.award/10;
        
        int len = nowRank.award/num;
        
        rightLabelMoney.text = "+" + nowRank.award;
        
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

            upLabelMoney.text = (preMoney + i * num).ToString();
        }

        upLabelMoney.text = (preMoney + nowRank.award).ToString();

        for (int i = 0; i < rightMoneyAnim.Length; i++)
        {
            rightMoneyAnim[i].SetActive(false);
        }

        upObj.transform.localScale = Vector3.one;
        
        upObj.GetComponent<UITweener>().enabled = false;
    }

    /// <summary>
    /// Jumps the screen to its end state: it stops every coroutine, hides the rank and leaderboard
    /// panels, and writes the final money after a rank-up. When nowRank is null (the top-rank path
    /// never ran ShowAddExp), it returns before touching the bar.
    /// </summary>
    public void Init()
    {
        StopAllCoroutines();
        
        rankObj.SetActive(false);

        fakeRankObj.SetActive(false);

        if (nowRank != null && isLevelUp)
        {
            upLabelMoney.text = (preMoney + nowRank.award).ToString();
        }

        upObj.transform.localScale = Vector3.one;

        upObj.GetComponent<UITweener>().enabled = false;

        for (int i = 0; i < rightMoneyAnim.Length; i++)
        {
            rightMoneyAnim[i].SetActive(false);
        }

        if (nowRank == null) return;

        labelInfo.text = (nowExp - nowRank.rankExp) + "/" + nowExpMax;

        spriteExp.fillAmount = aimExp;
    }

    public void DoubleAction()
    {
        AudioManager.Instance.PlaySound(SoundIds.Ui_click);

        // Once pressed, the button stays grey even if no ad was ready. Init runs before the ad, so
        // AdDone starts from a settled screen.
        if (!isDouble)
        {
            isDouble = true;

            whiteObj.SetActive(false);

            grayObj.SetActive(true);

            if (Platform.IsVideoAdsReady())
            {
                Init();
                Platform.ShowVideoAds(AdDone);
            }
        }
    }

    /// <summary>
    /// Runs statusManager.ResultGame again with the same outcome, then reruns UpdateInfo.
    /// </summary>
    private void AdDone()
    {
        Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds1, "success");
        Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");

        GameManager.Instance.statusManager.ResultGame(_isWin);
        
        StopAllCoroutines();
        
        // The current values become the new starting point, so UpdateInfo animates from them to
        // whatever exp and money are now saved. When nowRank is null, the values from Set are
        // kept.
        if (nowRank != null)
        {
            preRank = nowRank;

            preExp = nowExp;
            
            preMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
        }
        
        preFakeRank = nowFakeRank;
        
        UpdateInfo();

        whiteObj.SetActive(false);

        grayObj.SetActive(true);

        StartCoroutine(addStar());

        if (GameManager.Instance.modeManager.type == E_ModeStateType.Normal)
        {
            Platform.FlurryLogEventMap(FlurryTitle.MatchResult, FlurryEvent.AD, GameManager.Instance.rankData.id.ToString());
        }else if (GameManager.Instance.modeManager.type == E_ModeStateType.Time)
        {
            Platform.FlurryLogEventMap(FlurryTitle.MatchResultTL, FlurryEvent.AD, GameManager.Instance.rankData.id.ToString());
        }
    }

    /// <summary>
    /// Uses the same gain that Set showed and plays the star tween. Every tween duration it
    /// rewrites labelNum with num + i, so a gain of 3 shows +4, +5 and then +6.
    /// </summary>
    private IEnumerator addStar()
    {
        int num = _isWin ? GameManager.Instance.rankData.rankAdd : GameManager.Instance.loseGameAddExp;

        starObj.GetComponent<UITweener>().enabled = true;

        starObj.GetComponent<UITweener>().ResetToBeginning();

        starObj.GetComponent<UITweener>().PlayForward();

        float dur = starObj.GetComponent<UITweener>().duration;

        for (int i = 1; i <= num; i++)
        {
            yield return new WaitForSeconds(dur);

            labelNum.text = "+" + (num + i).ToString();
        }

        starObj.transform.localScale = Vector3.one;

        starObj.GetComponent<UITweener>().enabled = false;
    }

    public override void CloseAction()
    {
        if (isReturn) return;
        
        isReturn = true;

        AudioManager.Instance.StopSound(SoundIds.Bgm_gameover);
        
        AudioManager.Instance.PlaySound(SoundIds.Ui_click);
        
        Platform.HideAdsBanner();

        // The interstitial is tried only when the rate dialog was not opened from this screen.
        // Both fade calls end in FinalClose.
        if (!_isRate)
        {
            if (Platform.ShowAdsInterstitialCustom())
            {
                ShellManager.Instance.PlayBlackDelay(FinalClose, 0);
            }
            else
            {
                ShellManager.Instance.PlayBlack(FinalClose, 0);
            }
        }
        else
        {
            ShellManager.Instance.PlayBlack(FinalClose, 0);
        }
    }

    //　最终退出这个界面
    private void FinalClose()
    {
        // roleObj is a child of shopRoot, not of this dialog, so it is destroyed explicitly.
        ShellManager.Instance.isEndGame = true;

        Destroy(roleObj);

        Close();

        ShellManager.Instance.SetActiveMenu(E_MenuType.StartMenu);
    }
}
