/*
 * Shows one coin pack by indexing Platform's parallel coinCount and priceStr tables, and credits
 * that pack's coins to the stored Money balance in Billing.
 */
using UnityEngine;

public class PurchaseItem : MonoBehaviour {
    private int _id = 0;

    public UISprite icon;
    public UILabel labelNum;
    public UILabel labelPrice;

    public void Set(int id)
    {
        _id = id;
        // The icon sprite name is the id plus one, so pack 0 shows sprite "1".
        icon.spriteName = (id + 1).ToString();
        icon.MakePixelPerfect();
        labelNum.text = Platform.coinCount[id].ToString();
        labelPrice.text = Platform.priceStr[id];
    }

    public void Billing()
    {
        // Billing reads Money (default 0) and writes back that value plus the pack's coin count.
        int oldCount = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
        LocalDataManager.SetLocalData(LocalDataType.Money, oldCount + Platform.coinCount[_id]);
    }

    void Update()
    {

    }

    public void ShowAd()
    {
        // If no video ad is ready, nothing happens.
        if (Platform.IsVideoAdsReady())
        {
            Platform.ShowVideoAds(new System.Action(this.AdDone));
        }
    }

    public void AdDone()
    {
    }
}
