/*
 * Drives a shop carousel for one inventory type, chosen in Init from the enclosing menu: balls,
 * roles or scenes. Init stores the item ids and their display objects as parallel lists; onEnter
 * builds a second order with owned ids first, then shows the equipped item. current0 is the
 * position in that owned-first order and current1 the matching position in the original list, so
 * navigation steps current0 and maps back through GetInitIndex while HideNow and ShowNow slide
 * objects out and in. UpdateInfo rebuilds buttons, lock, hint text and red points after each
 * change, and a coroutine spins the carousel for random ball purchases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using _Scripts.CsvDataUtil;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    /// <summary>
    /// Set in Init; almost every other method branches on it.
    /// </summary>
    [NonSerialized] private E_InventoryType type;
    public GameObject left;
    public GameObject right;
    public UILabel labelInfo;
    public UILabel labelNum;
    public UILabel labelPrice;
    public UILabel labelPrice1;
    public UISprite progress;
    public GameObject selectObj;
    public GameObject selectedObj;
    public GameObject buyObj;
    public GameObject unBuyObj;
    public GameObject infoObj;
    public GameObject newObj;
    public GameObject redPointL;
    public GameObject redPointR;
    public GameObject lockObj;

    public UITexture sceneTex;
    public UISprite sceneSpriteProgress;
    public UILabel sceneLabelProgress;

    /// <summary>
    /// Item ids in display order; entry k belongs to objList[k].
    /// </summary>
    private List<int> indexList;
    private List<GameObject> objList;
    /// <summary>
    /// The same ids reordered: owned first, then unowned, each group kept in indexList order.
    /// </summary>
    private List<int> currentIndex;

    /// <summary>
    /// current0 indexes currentIndex; current1 indexes indexList and objList for the same id.
    /// </summary>
    private int current0;
    private int current1;

    private CharacterShadowTest shadow;

    public GameObject newSelect;
    public GameObject newSleccted;
    public GameObject newSelectGray;
    public GameObject addMoneyWhite;
    public GameObject addMoneyGray;
    public GameObject buttonRandom;
    public GameObject buttonRandomGray;

    public UILabel newLabelInfo;

    public GameObject root0;

    public GameObject root1;

    public UILabel[] labelUnlockPriceArry;
    public GameObject boxInBall;

    /// <summary>
    /// Horizontal offset from the rest position where items slide in or out.
    /// </summary>
    private int moveDis = 60;


    public GameObject GetCurrentObj()
    {
        return objList[current1];
    }

    public int GetCurrentIndex()
    {
        return currentIndex[current0];
    }

    /// <summary>
    /// Must run before onEnter, which reads both lists and the type.
    /// </summary>
    public void Init(List<int> _indexList, List<GameObject> _objList)
    {
        indexList = _indexList;
        objList = _objList;

        shadow = GameManager.Instance.shopRoot.GetComponent<CharacterShadowTest>();

        // Any menu that is neither the ball nor the role shop is treated as the scene shop.
        ShellMenu tempMenu = gameObject.GetComponentInParent<ShellMenu>();
        if (tempMenu is ShopBallMenu)
            type = E_InventoryType.Ball;
        else if(tempMenu is ShopRoleMenu)
            type = E_InventoryType.Role;
        else
        {
            type = E_InventoryType.Scene;
        }
    }

    public void onEnter()
    {
        // Resets the random-spin state so UpdateInfo below is not skipped.
        isRandom = false;
        boxInBall.SetActive(false);
        currentIndex = new List<int>();
        // Two passes give the owned-first order: ids 1 to 4 with 2 and 4 owned become 2, 4, 1, 3.
        for (int i = 0; i < indexList.Count; i++)
        {
            if (LocalDataManager.IsHaveInventory(type, indexList[i]))
            {
                
                currentIndex.Add(indexList[i]);
                               
            }
            
        }
        for (int i = 0; i < indexList.Count; i++)
        {
            if (!LocalDataManager.IsHaveInventory(type,indexList[i]))
            {
                currentIndex.Add(indexList[i]);

            }

        }

        // An equipped id not found in the lists falls back to position 0 in both lookups.
        current0 = GetCurrentIndex(LocalDataManager.GetInventoryId(type));

        current1 = GetInitIndex(LocalDataManager.GetInventoryId(type));

        objList[current1].transform.localRotation = Quaternion.identity;

        // A locked scene shows its placeholder object; an owned one hides the rendered scene
        // texture when Platform.GetVersion29() returns 1.
        if (type == E_InventoryType.Scene)
        {
            if (!LocalDataManager.IsHaveInventory(E_InventoryType.Scene, currentIndex[current0]))
            {
                objList[current1].SetActive(true);
            }
            else
            {
                if (Platform.GetVersion29() == 1)
                {
                    sceneTex.gameObject.SetActive(false);
                    GameCamera.Instance.CameraBehaviour.isShowModel = false;
                }
            }
        }
        else if (type == E_InventoryType.Role)
        {
            objList[current1].SetActive(true);
            // Roles and balls jump straight to their rest position, and any leftover spring is
            // disabled so it cannot pull them away.
            objList[current1].transform.localPosition = HelpUtil.defRolePos;
            if (objList[current1].GetComponent<SpringPosition>() != null)
            {
                objList[current1].GetComponent<SpringPosition>().enabled = false;
            }
            InitAnimator();
        }
        else if (type == E_InventoryType.Ball)
        {
            objList[current1].SetActive(true);
            objList[current1].transform.localPosition = HelpUtil.defBallPos;
            if (objList[current1].GetComponent<SpringPosition>() != null)
            {
                objList[current1].GetComponent<SpringPosition>().enabled = false;
            }
        }

        UpdateInfo();

        if (type == E_InventoryType.Role)
        {
            shadow.Show();
        }
    }

    public float standTime;
    public float standTimeDis;
    public int standNum;
    private void InitAnimator()
    {
        // standTime starts at 100 so Update plays an idle clip on the next frame whenever
        // standTimeDis is below 100; standNum comes from the role's CSV row.
        standTime = 100;
        standTimeDis = UnityEngine.Random.Range(HelpUtil.standRdTime0, HelpUtil.standRdTime1);
        standNum = CsvUtils.GetRole(GetCurrentIndex()).standAct;
        animator = objList[current1].GetComponentInChildren<Animator>();
    }

    /// <summary>
    /// Brings the item at current1 on screen: roles and balls start moveDis to one side (+60 on a
    /// left step, -60 on a right step) and spring to rest, while locked scenes show their unlock
    /// progress.
    /// </summary>
    private void ShowNow(bool isleft)
    {
        if (type == E_InventoryType.Scene)
        {
            if (!LocalDataManager.IsHaveInventory(E_InventoryType.Scene, currentIndex[current0]))
            {
                int nowUnlockNum = LocalDataManager.GetLocalData(LocalDataType.sceneNum, 0);
                int nowProgressNum = LocalDataManager.GetLocalData(LocalDataType.sceneProgress, 0);
                int nowLoopNum = LocalDataManager.GetLocalData(LocalDataType.sceneLoopNum, 0);
                int maxProgressNum = CsvUtils.GetProgressMax(nowLoopNum);

                // Progress applies only to the scene currently being unlocked; others read 0%.
                // Example: 30 of 120 gives 0.25, the label 25% and a gray fill of 0.75.
                float percent = nowProgressNum * 1f / maxProgressNum;
                percent = Mathf.Clamp01(percent);


                if (currentIndex[current0] != nowUnlockNum)
                {

                    percent = 0f;
                }

                int think = Mathf.FloorToInt(percent * 100);

                // One path renders the scene through a shared model texture with a fill bar; the
                // other writes into the object's Label and gray children.
                if (Platform.GetVersion29() == 1)
                {
                    objList[current1].SetActive(false);
                    FakeManager.Instance.ShowScene(currentIndex[current0]);

                    sceneTex.mainTexture = FakeManager.Instance.ModelTex;
                    sceneTex.gameObject.SetActive(true);
                    sceneSpriteProgress.fillAmount = percent;
                    sceneLabelProgress.text = think + "%";
                    GameCamera.Instance.CameraBehaviour.isShowModel = true;
                }
                else
                {
                    objList[current1].SetActive(true);
                    objList[current1].transform.Find("Label").GetComponent<UILabel>().text = think + "%";
                    objList[current1].transform.Find("gray").GetComponent<UITexture>().fillAmount = 1 - percent;
                }
            }
            else
            {
                if (Platform.GetVersion29() == 1)
                {
                    sceneTex.gameObject.SetActive(false);
                    GameCamera.Instance.CameraBehaviour.isShowModel = false;
                }
            }
        }
        else if (type == E_InventoryType.Role)
        {
            objList[current1].SetActive(true);
            objList[current1].transform.localRotation = Quaternion.identity;
            movePos = HelpUtil.defRolePos;
            if(isleft)
            {
                movePos.x = moveDis;
            }
            else
            {
                movePos.x = -moveDis;
            }
            objList[current1].transform.localPosition = movePos;
            SpringPosition.Begin(objList[current1], HelpUtil.defRolePos, 10f);
            InitAnimator();
        }
        else if (type == E_InventoryType.Ball)
        {
            objList[current1].SetActive(true);
            objList[current1].transform.localRotation = Quaternion.identity;
            movePos = HelpUtil.defBallPos;
            if (isleft)
            {
                movePos.x = moveDis;
            }
            else
            {
                movePos.x = -moveDis;
            }
            objList[current1].transform.localPosition = movePos;
            SpringPosition.Begin(objList[current1], HelpUtil.defBallPos, 10f);
        }
        UpdateInfo();
    }

    /// <summary>
    /// Recomputes current1 from current0 before the step, so the item hidden is the one leaving; it
    /// springs moveDis the opposite way from where the next one enters. Scenes are just
    /// deactivated.
    /// </summary>
    private void HideNow(bool isleft)
    {
        current1 = GetInitIndex(currentIndex[current0]);

        if (type == E_InventoryType.Role)
        {
            movePos = HelpUtil.defRolePos;
            if (isleft)
            {
                movePos.x = -moveDis;
            }
            else
            {
                movePos.x = moveDis;
            }
            SpringPosition.Begin(objList[current1], movePos, 10f);
        }
        else if (type == E_InventoryType.Ball)
        {
            movePos = HelpUtil.defBallPos;
            if (isleft)
            {
                movePos.x = -moveDis;
            }
            else
            {
                movePos.x = moveDis;
            }
            SpringPosition.Begin(objList[current1], movePos, 1f);
        }
        else if (type == E_InventoryType.Scene)
        {
            objList[current1].SetActive(false);
        }
    }

    public void LeftAction()
    {
        AudioManager.Instance.PlaySound(SoundIds.Ui_click);
        HideNow(true);
        current0 -= 1;
        if (current0 < 0)
        {
            // Stepping left from the first position wraps to the last.
            current0 = objList.Count - 1;
        }
        // Maps the new id back to its object before showing it.
        current1 = GetInitIndex(currentIndex[current0]);

        ShowNow(true);
    }
    public void RightAction()
    {
        AudioManager.Instance.PlaySound(SoundIds.Ui_click);
        HideNow(false);
        current0 += 1;
        if (current0 == objList.Count)
        {
            current0 = 0;
        }
        current1 = GetInitIndex(currentIndex[current0]);
        ShowNow(false);

    }

    public void SelectAction()
    {
        AudioManager.Instance.PlaySound(SoundIds.Ui_click);

        // Only owned items can be equipped; tapping select on a locked item does nothing.
        if (LocalDataManager.IsHaveInventory(type, currentIndex[current0]))
        {
            LocalDataManager.SetInventoryId(type, currentIndex[current0]);
            
            UpdateInfo();
        }
    }

    public void BuyAction()
    {
        AudioManager.Instance.PlaySound(SoundIds.Ui_click);

        // UpdateInfo runs whatever Buy returns, so the buttons reflect the new state either way.
        bool isBuy = UnlockManager.Instance.Buy(type, currentIndex[current0]);
        UpdateInfo();


        if (isBuy)
        {
            // A bought scene hides its progress placeholder.
            if (type == E_InventoryType.Scene && LocalDataManager.IsHaveInventory(E_InventoryType.Scene, currentIndex[current0]))
            {
                objList[current1].SetActive(false);
            }
            newObj.SetActive(true);

        }
    }

    public void NoBuyAction()
    {
        Platform.ToastShort("Not Enough Diamonds!");
    }

    private void UpdateInfo()
    {
        // Skipped while the random spin runs; RandomGet calls it once when the spin ends.
        if (isRandom)
        {
            return;
        }
        if (type == E_InventoryType.Role)
        {
            shadow.Show();
        }

        // Every button and hint below starts hidden so each branch turns on only its own set.
        root1.SetActive(true);


        newSelect.SetActive(false);
        newSleccted.SetActive(false);

        buttonRandom.SetActive(false);
        buttonRandomGray.SetActive(false);

        lockObj.SetActive(false);
        newLabelInfo.gameObject.SetActive(false);

        newSelectGray.SetActive(false);
        addMoneyWhite.SetActive(false);
        addMoneyGray.SetActive(false);

        if (type == E_InventoryType.Ball)
        {
            // Owned balls show selected or select; locked ones show the lock and a gray select
            // button.
            if (LocalDataManager.IsHaveInventory(type, currentIndex[current0]))
            {
                if (LocalDataManager.GetInventoryId(type) == currentIndex[current0])
                {
                    newSleccted.SetActive(true);
                }
                else
                {
                    newSelect.SetActive(true);
                }


            }
            else
            {
                lockObj.SetActive(true);
                newSelectGray.SetActive(true);
            }

            // The random-buy button grays out once every ball is owned.
            if (IsAllHaveBall())
            {
                buttonRandomGray.SetActive(true);
            }
            else
            {
                buttonRandom.SetActive(true);
            }
            UpdateADAction();


            for (int i = 0; i < 2; i++)
            {
                labelUnlockPriceArry[i].text =CsvUtils.GetRandomNum().ToString();
            }
        }
        else
        {
            if (LocalDataManager.IsHaveInventory(type, currentIndex[current0]))
            {

                if (LocalDataManager.GetInventoryId(type) == currentIndex[current0])
                {
                    newSleccted.SetActive(true);
                }
                else
                {
                    newSelect.SetActive(true);
                }

            }
            else
            {
                lockObj.SetActive(true);
                if (type == E_InventoryType.Scene)
                {
                    newLabelInfo.gameObject.SetActive(true);
                    newLabelInfo.text = "UNLOCK AS YOU PLAY";

                }
                else if (type == E_InventoryType.Role)
                {
                    newLabelInfo.gameObject.SetActive(true);
                    // Roles with videoUnlock 0 point to chests; others unlock through play.
                    if (CsvUtils.GetRole(currentIndex[current0]).videoUnlock == 0)
                    {
                        newLabelInfo.text = "OPEN CHESTS TO UNLOCK";
                    }
                    else
                    {
                        newLabelInfo.text = "UNLOCK AS YOU PLAY";
                    }
                }
            }
        }

        if (type == E_InventoryType.Scene)
        {
            // Browsing scenes also switches the live background to the scene on show.
            BgManager.Instance.Show(currentIndex[current0]);
        }


        UpdateRedPoint();

    }

    public void AddMoneyAction()
    {
        // In the Windows editor the reward is granted at once; elsewhere only when a video ad is
        // ready, with AdDone as its completion callback.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            AdDone();
        }
        else
        {
            if (Platform.IsVideoAdsReady())
            {
                Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds4, "show");
                Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "show");
                Platform.ShowVideoAds(AdDone);
            }
        }

    }

    private void AdDone()
    {
        Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds4, "success");
        Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");

        // Adds diaCountAD diamonds to the saved money, after telling the shell to stop updating
        // its money display and opening the reward dialog.
        int nowNum = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
        int aimNum = GlobalCsv.Get().diaCountAD;

        ShellManager.Instance.stopUpdateMoney = true;
        ShellManager.Instance.ShowDialogGetMoney(aimNum);

        LocalDataManager.SetLocalData(LocalDataType.Money, nowNum + aimNum);
    }

    private void UpdateRedPoint()
    {
        // The new badge shows once: its flag is cleared as soon as the item is viewed.
        if (LocalDataManager.IsNewInventory(type, currentIndex[current0]))
        {
            newObj.SetActive(true);
            LocalDataManager.RemoveNewInventory(type, currentIndex[current0]);
        }
        else
        {
            newObj.SetActive(false);
        }

        bool redL = false;
        bool redR = false;
        // Any new item after the current position lights the right point; any before it lights the
        // left one.
        for (int i = current0 + 1; i < currentIndex.Count; i++)
        {
            if (LocalDataManager.IsNewInventory(type, currentIndex[i]))
            {
                redL = true;
            }
        }
        for (int i = current0 - 1; i >= 0; i--)
        {
            if (LocalDataManager.IsNewInventory(type, currentIndex[i]))
            {
                redR = true;
            }
        }

        redPointL.SetActive(redR);
        redPointR.SetActive(redL);

        ShellManager.Instance.UpdateRedPoint();


    }

    /// <summary>
    /// Returns the position of an id in the owned-first order, or 0 if absent.
    /// </summary>
    private int GetCurrentIndex(int num)
    {
        for (int i = 0; i < currentIndex.Count; i++)
        {
            if (num == currentIndex[i])
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the position of an id in indexList, which is also its objList position, or 0 if
    /// absent.
    /// </summary>
    private int GetInitIndex(int num)
    {
        for (int i = 0; i < indexList.Count; i++)
        {
            if (num == indexList[i])
            {
                return i;
            }
        }
        return 0;
    }

    Animator animator;
    Vector3 movePos;

    float checkTime;

   

    void Update()
    {
        if (type == E_InventoryType.Role)
        {
            // After the first clip, idle clips repeat every 5 to 8 seconds; standNum 3 plays
            // MyAnimationName.Free followed by 03.
            standTime += Time.deltaTime;
            if (standTime > standTimeDis)
            {
                standTime = 0;
                standTimeDis = UnityEngine.Random.Range(5f, 8f);
                animator.Play(MyAnimationName.Free + standNum.ToString("00"));
            }
        }
        UpdateAD();
        
    }

    private void UpdateADAction()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            addMoneyWhite.SetActive(true);
            addMoneyGray.SetActive(false);
        }
        else
        {
            if (Platform.IsVideoAdsReady())
            {
                addMoneyWhite.SetActive(true);
                addMoneyGray.SetActive(false);
            }
            else
            {
                addMoneyWhite.SetActive(false);
                addMoneyGray.SetActive(true);
            }
        }
    }

    private float adTime;
    private void UpdateAD()
    {
        // Only the ball shop has the ad button; its state is checked about once a second rather
        // than every frame.
        if (type != E_InventoryType.Ball)
        {
            return;
        }

        adTime += Time.deltaTime;
        if (adTime > 1f)
        {
            adTime = 0;
            UpdateADAction();
        }
    }

    public void onExit()
    {
        shadow.enabled = false;
    }

    /// <summary>
    /// Builds the hint text for an unlock condition; unknown types give an empty string.
    /// </summary>
    public string GetInfo(E_UnlockType unlockType, int num)
    {
        if (unlockType == E_UnlockType.Steal)
        {
            return "steal " + num + " times";
        }
        if (unlockType == E_UnlockType.Bump)
        {
            return "bump " + num + " times";
        }
        if (unlockType == E_UnlockType.Score)
        {
            return "slam dunk " + num + " times";
        }
        if (unlockType == E_UnlockType.Win)
        {
            return "win the match " + num + " times";
        }
        if (unlockType == E_UnlockType.Exp)
        {
            return "earn " + num + " stars";
        }
        if (unlockType == E_UnlockType.Rank)
        {
            return "rank " + num;
        }

        return string.Empty;
    }

    #region buy balls randomly

    private List<int> resetIndexList = new List<int>();

    public void UnlockAction()
    {
        // A tap while the reel still spins is ignored; the buttons are refreshed only when it ends.
        if (isRandom)
        {
            return;
        }
        Platform.FlurryLogEventMap(FlurryTitle.Button, FlurryEvent.Button, "unlockRandom");


        int nowNum = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
        // Collects the unowned balls; the price depends on how many are already owned, so 10 balls
        // with 3 unowned read unlockBall[7].
        resetIndexList.Clear();
        for (int i = 0; i < indexList.Count; i++)
        {
            if (!LocalDataManager.IsHaveInventory(E_InventoryType.Ball, indexList[i]))
            {
                resetIndexList.Add(indexList[i]);
            }
        }

        int price = GlobalCsv.Get().unlockBall[indexList.Count - resetIndexList.Count];
        if (nowNum >= price)
        {
            // Money is taken before the spin starts, and the prize is drawn uniformly from the
            // unowned balls.
            LocalDataManager.SetLocalData(LocalDataType.Money, nowNum - price);

            int rd = UnityEngine.Random.Range(0, resetIndexList.Count);
            StartCoroutine(RandomGet(rd));
        }
        else
        {
            Platform.ToastShort("Not Enough Money!");
        }
    }

    [NonSerialized]
    public bool isRandom;

    /// <summary>
    /// Grants and equips the drawn ball at once, then steps right every 0.3 seconds; isSec lets the
    /// carousel pass the prize once and stop on its second arrival. StartUnlock follows, then the
    /// flag clears and UpdateInfo refreshes the buttons.
    /// </summary>
    private IEnumerator RandomGet(int rd)
    {
        isRandom = true;
        boxInBall.SetActive(true);
        LocalDataManager.SetInventoryId(E_InventoryType.Ball,resetIndexList[rd]);
        LocalDataManager.SetInventoryFlag(E_InventoryType.Ball, resetIndexList[rd], true);


        int aimNum = GetInitIndex(resetIndexList[rd]);
        bool isSec = false;
        while (true)
        {
            RightAction();
            if (current1 == aimNum)
            {
                if (!isSec)
                {
                    isSec = true;
                }
                else
                {
                    break;
                }
            }
            yield return new WaitForSeconds(0.3f);

        }

        ShellManager.Instance.StartUnlock(E_InventoryType.Ball);

        isRandom = false;
        boxInBall.SetActive(false);

        UpdateInfo();
    }

    /// <summary>
    /// Returns true also when indexList is empty.
    /// </summary>
    private bool IsAllHaveBall()
    {
        for (int i = 0; i < indexList.Count; i++)
        {
            if (!LocalDataManager.IsHaveInventory(E_InventoryType.Ball, indexList[i]))
            {
                return false;
            }
        }
        return true;

    }

    #endregion
}
