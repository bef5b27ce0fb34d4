/*
 * Shows a newer reward box that advances a progress bar by one step. Set stores the reward id and
 * the progress counts, and shows either diamond visuals (id 0) or a rendered model of the scene.
 * It then starts AnimShow and calls UpdateData at once. AnimShow fills the bar from
 * (progress-1)/max to progress/max. If the box is not full, AnimShow only shows the progress
 * button; if it is full, it plays three tweens on the reward and offers the video ad. AdDone
 * grants the scene or adds diaProgress diamonds to stored money. Progress bookkeeping happens in
 * Set, and only when the box is full, so neither AdDone nor CloseAction touches it.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using _Scripts.UI._UIBase;
using _Scripts.CsvDataUtil;

public class DialogOpenBoxNew : UIDialog
{
    public GameObject buttonAd;
    public GameObject buttonContinue;
    public GameObject buttonNo;
    public GameObject buttonProgress;

    public UISprite spriteMoney;
    public UILabel labelMoney;
    public UILabel labelDia;
    public UILabel labelButton;
    public GameObject fxObj;

    public GameObject downRoot;
    public GameObject midRoot;
    public UILabel labelProgress;
    public UISprite progress;

    public UITexture rewardTex;

    public GameObject diamondTex;

    public GameObject sceneTex;

    public GameObject sceneMid;
    public GameObject diamondMid;

    public TweenScale tween0;
    public TweenPosition tween1;
    public TweenRotation tween2;

    public Transform coinRoot;

    public UILabel labelButtonNext;
    int _id;
    /// <summary>
    /// Current step count passed to Set; reaching _maxNum means the box is full.
    /// </summary>
    int _progress;
    int _maxNum;
    bool isStartShow;
    bool isOpen;

    bool isAdone;

    /// <summary>
    /// progress and maxNum come from the caller; AnimShow uses them for the bar and for deciding
    /// between the progress button and the reward.
    /// </summary>
    public void Set(int id, int progress, int maxNum)
    {
        _id = id;
        _progress = progress;
        _maxNum = maxNum;
        labelMoney.text = GameManager.Instance.leagueMoney.ToString();

        if (id == 0)
        {
            labelButton.text = "GET DIAMONDS";
            labelButtonNext.text = "CONTINUE";
            labelDia.text = GlobalCsv.Get().diaProgress.ToString();
            diamondTex.SetActive(true);
            diamondMid.SetActive(true);
            spriteMoney.gameObject.SetActive(true);
        }
        else
        {
            // For a scene reward, FakeManager renders that scene's model and its texture is
            // displayed; CloseAction calls HideScene to undo this.
            FakeManager.Instance.ShowScene(id);
            rewardTex.mainTexture = FakeManager.Instance.ModelTex;
            rewardTex.gameObject.SetActive(true);

            sceneTex.SetActive(true);
            sceneMid.SetActive(true);
        }

        StartCoroutine(AnimShow());

        // Runs right away, before the animation ends; UpdateData does nothing unless progress has
        // reached maxNum.
        UpdateData();

        // The FiveWin counter is shared with DialogLeagueMode, which reads it for its rating
        // prompt.
        int fiveslose = LocalDataManager.GetLocalData(LocalDataType.FiveWin, 0);
        fiveslose++;
        LocalDataManager.SetLocalData(LocalDataType.FiveWin, fiveslose);
    }


    IEnumerator AnimShow()
    {
        isStartShow = true;
        float preRatio;
        float ratio;
        // A full box always animates its last step to 100%: with maxNum 4 the bar goes from 75% to
        // 100%. Otherwise, progress 2 of 5 goes from 20% to 40%.
        if (_progress >= _maxNum)
        {
            preRatio = (_maxNum - 1f) / _maxNum;
            ratio = 1;
        }
        else
        {
            preRatio = (_progress - 1f) / _maxNum;
            ratio = (_progress) / (float)_maxNum;
        }

        // The int cast truncates, so a ratio of 0.666 shows as 66%.
        labelProgress.text = ((int)(preRatio * 100)).ToString() + "%";
        progress.fillAmount = preRatio;

        midRoot.SetActive(false);
        downRoot.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        midRoot.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        float time = 0;
        float len = 0.5f;
        while (time < len)
        {
            time += Time.deltaTime;
            float nowRatio = preRatio + (ratio - preRatio) * time / len;
            labelProgress.text = ((int)(nowRatio * 100)).ToString() + "%";
            progress.fillAmount = nowRatio;
            yield return null;
        }

        labelProgress.text = Mathf.FloorToInt((ratio * 100)) + "%";
        progress.fillAmount = ratio;
        yield return new WaitForSeconds(0.8f);
        downRoot.SetActive(true);

        // A box that is not full shows only the progress button: no tweens and no ad, and isOpen
        // stays false.
        if (_progress < _maxNum)
        {
            buttonProgress.SetActive(true);
        }
        else
        {
            // Hides the small reward pictures before the three tweens play.
            sceneTex.SetActive(false);
            diamondTex.SetActive(false);
            yield return new WaitForSeconds(0.2f);
            if (_id == 0)
            {
                // The diamond reward scales up to 1.3 and a scene reward to 1.4.
                tween0.to = new Vector3(1.3f, 1.3f, 1.3f);
            }
            else
            {
                tween0.to = new Vector3(1.4f, 1.4f, 1.4f);
                    
            }

            tween0.PlayForward();
            tween1.PlayForward();
            tween2.PlayForward();
            // Only tween0's delay and duration are waited for before the buttons appear.
            yield return new WaitForSeconds(tween0.delay + tween0.duration);

            buttonContinue.SetActive(false);
            buttonAd.SetActive(true);
            buttonNo.SetActive(false);
            // As in the older box, the No button appears three seconds after the ad button.
            Invoke("ShowNo", 3.0f);
        }

        isStartShow = false;
    }

    public void ShowNo()
    {
        if (!isOpen)
        {
            buttonNo.SetActive(true);
        }
    }

    public void AdAction()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            AdDone();
        }
        else
        {
            if (Platform.IsVideoAdsReady())
            {
                Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds3, "show");
                Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "show");

                Platform.ShowVideoAds(AdDone);
            }
            else
            {
                Platform.ToastLong("NO INTERNET CONNECTION");
                // Closing here does not change progress, because UpdateData already ran in Set.
                CloseAction();
            }
        }
    }

    public void AdDone()
    {
        isOpen = true;

        buttonAd.SetActive(false);
        buttonNo.SetActive(false);
        buttonContinue.SetActive(true);
        fxObj.SetActive(true);

        Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds3, "success");
        Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");

        isAdone = true;

        if (_id != 0)
        {
            LocalDataManager.SetInventoryId(E_InventoryType.Scene, _id);
            LocalDataManager.SetInventoryFlag(E_InventoryType.Scene, _id, true);

        }
        else
        {
            int tMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            int tNow = GlobalCsv.Get().diaProgress;
            LocalDataManager.SetLocalData(LocalDataType.Money, tMoney + tNow);

            // Coins fly from coinRoot; leagueMoney is raised afterwards so the animation counts up
            // from the old total.
            ShellManager.Instance.ShowCoin(coinRoot.transform, GameManager.Instance.leagueMoney, tNow, labelMoney, spriteMoney, false);
            GameManager.Instance.leagueMoney += tNow;
        }
    }

    void UpdateData()
    {
        // Progress bookkeeping applies only to a full box; partial steps leave stored data
        // unchanged.
        if (_progress < _maxNum)
        {
            return;
        }
        int tLevel = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);

        int loopNum = LocalDataManager.GetLocalData(LocalDataType.sceneLoopNum, 0);
        int tMax = CsvUtils.GetProgressMax(loopNum);
        // Resets scene progress and moves to the next loop; GetInitAdScene is used when
        // GetNextScene returns -1.
        LocalDataManager.SetLocalData(LocalDataType.sceneProgress, 0);
        LocalDataManager.SetLocalData(LocalDataType.sceneLoopNum, loopNum + 1);
        int tNext = GameManager.Instance.GetNextScene(tLevel);
        if (tNext == -1)
        {
            tNext = CsvUtils.GetInitAdScene();
        }
        LocalDataManager.SetLocalData(LocalDataType.sceneNum, tNext);
    }

    public override void CloseAction()
    {
        // Closing is ignored while AnimShow runs, including the tween wait.
        if (isStartShow)
        {
            return;
        }
        Close();
        // Removes the model that Set displayed for a scene reward.
        FakeManager.Instance.HideScene();
        ShellManager.Instance.ShowDialogResultProgress();
    }
}
