/*
 * Shows a reward box once scene progress fills. Set picks which reward picture to show and starts
 * AnimShow, which fills a progress bar from 0 to 100% and then reveals the lower panel with only
 * the ad button. Watching the video ad (AdAction, then AdDone) grants either the scene _id or, for
 * id 0, diaProgress diamonds added to stored money, and then calls UpdateData to start the next
 * scene cycle. If no ad completes, CloseAction calls UpdateData instead. isStartShow blocks
 * closing during the intro animation, and isOpen stops the delayed No button once the ad has paid
 * out.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using _Scripts.UI._UIBase;
using _Scripts.CsvDataUtil;

public class DialogOpenBox : UIDialog
{
    public GameObject buttonAd;
    public GameObject buttonContinue;
    public GameObject buttonNo;

    public GameObject[] sceneTex;

    public UISprite spriteMoney;
    public UILabel labelMoney;
    public UILabel labelStar;
    public UILabel labelInfo;
    public UILabel labelDia;
    public UILabel labelButton;
    public GameObject fxObj;

    public GameObject progressRoot;
    public GameObject downRoot;
    public GameObject midRoot;
    public UILabel labelProgress;
    public UISprite progress;

    /// <summary>
    /// Reward id from Set: 0 means diamonds, any other value is a scene id.
    /// </summary>
    int _id;
    /// <summary>
    /// True while AnimShow runs; CloseAction ignores calls during that time.
    /// </summary>
    bool isStartShow;
    /// <summary>
    /// Set by AdDone so that a pending ShowNo no longer reveals the No button.
    /// </summary>
    bool isOpen;

    /// <summary>
    /// Records that AdDone already ran UpdateData, so CloseAction does not run it a second time.
    /// </summary>
    bool isAdone;

    public void Set(int id)
    {
        _id = id;
        // Only element id - 2 is shown: id 5 shows element 3, while id 0 or 1 match no element and
        // leave all of them hidden.
        for (int i = 0; i < sceneTex.Length; i++)
        {
            if (i == id - 2)
            {
                sceneTex[i].SetActive(true);
            }
            else
            {
                sceneTex[i].SetActive(false);
            }
        }
        labelStar.text = GameManager.Instance.leagueExp.ToString();
        labelMoney.text = GameManager.Instance.leagueMoney.ToString();

        if (id == 0)
        {
            labelInfo.text = "GET MORE DIAMONDS";
            labelButton.text = "GET DIAMONDS";
            labelDia.text = GlobalCsv.Get().diaProgress.ToString();
            // The diamond reward reuses element 3 as its picture, and AdDone uses it as the origin
            // of the coin flight.
            sceneTex[3].SetActive(true);
        }

        StartCoroutine(AnimShow());
    }


    IEnumerator AnimShow()
    {
        isStartShow = true;
        progressRoot.SetActive(false);
        midRoot.SetActive(false);
        downRoot.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        progressRoot.SetActive(true);
        float time = 0;
        float len = 0.5f;
        float preRatio = 0;
        float ratio = 1;

        labelProgress.text = ((int)(preRatio * 100)).ToString() + "%";
        progress.fillAmount = preRatio;
        // time can pass len on the last frame, so the shown value can overshoot slightly; the two
        // lines after the loop set the exact end value.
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
        yield return new WaitForSeconds(0.5f);
        midRoot.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        downRoot.SetActive(true);

        // The ad offer only appears after the whole intro, so isStartShow is still true while
        // AdInit runs.
        AdInit();

        isStartShow = false;
    }

    void AdInit()
    {
        buttonContinue.SetActive(false);
        buttonAd.SetActive(true);
        buttonNo.SetActive(false);

        // The No button is offered only after three seconds of showing the ad button alone.
        Invoke("ShowNo", 3.0f);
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
        // In the Windows editor no ad is played and the reward is granted at once.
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
                // Without a ready ad the dialog closes, and CloseAction then advances progress
                // because isAdone is still false.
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
            labelInfo.text = "NEW COURT COLLECTION";
            LocalDataManager.SetInventoryId(E_InventoryType.Scene, _id);
            LocalDataManager.SetInventoryFlag(E_InventoryType.Scene, _id, true);
        }
        else
        {
            int tMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            int tNow = GlobalCsv.Get().diaProgress;
            // Diamonds are added to stored money first; leagueMoney is raised only after ShowCoin,
            // so the coin animation starts from the old total and counts up by tNow.
            LocalDataManager.SetLocalData(LocalDataType.Money, tMoney + tNow);

            ShellManager.Instance.ShowCoin(sceneTex[3].transform, GameManager.Instance.leagueMoney, tNow, labelMoney, spriteMoney, false);
            GameManager.Instance.leagueMoney += tNow;
        }

        UpdateData();
    }

    void UpdateData()
    {
        int tLevel = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);

        int loopNum = LocalDataManager.GetLocalData(LocalDataType.sceneLoopNum, 0);
        int tMax = CsvUtils.GetProgressMax(loopNum);
        // Finishing a box restarts scene progress at 0 and counts one more loop.
        LocalDataManager.SetLocalData(LocalDataType.sceneProgress, 0);
        LocalDataManager.SetLocalData(LocalDataType.sceneLoopNum, loopNum + 1);
        int tNext = GameManager.Instance.GetNextScene(tLevel);
        // GetNextScene returns -1 when it has no scene for the task level, and GetInitAdScene
        // supplies the fallback.
        if (tNext == -1)
        {
            tNext = CsvUtils.GetInitAdScene();
        }
        LocalDataManager.SetLocalData(LocalDataType.sceneNum, tNext);
    }

    public override void CloseAction()
    {
        if (isStartShow)
        {
            return;
        }
        Close();
        // UpdateData runs here only if AdDone has not already run it.
        if (!isAdone)
        {
            UpdateData();
        }
        ShellManager.Instance.ShowDialogResultProgress();
    }
}
