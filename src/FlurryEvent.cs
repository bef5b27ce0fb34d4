// 友盟flurry事件
using UnityEngine;

public class FlurryEvent
{
    /// <summary>
    /// The value, not the field name, is the string sent to analytics. Renaming a field leaves
    /// reported data unchanged, while editing a value reports under a new key. These are static
    /// readonly rather than const, so other assemblies read the value at run time instead of
    /// copying it in at compile time.
    /// </summary>
    public static readonly string Win = "winCount";
    public static readonly string Lose = "loseCount";
    public static readonly string Finish = "finishCount";
    public static readonly string Start = "startCount";
    public static readonly string WinBySelf = "winBySelfCount";
    public static readonly string AD = "adCount";
    public static readonly string EasyWin = "easyToWinCount";

    public static readonly string Count = "count";

    // Ads
    public static readonly string AdsInterstitial = "adsInterstitial";
    /// <summary>
    /// The numbered fields differ only in their values; for example, VideoAds1 sends videoAdsX5.
    /// </summary>
    public static readonly string VideoAds0 = "videoAdsAd30s";
    public static readonly string VideoAds1 = "videoAdsX5";
    public static readonly string VideoAds2 = "videoAdsVideo";
    public static readonly string VideoAds3 = "videoAdsScene";
    public static readonly string VideoAds4 = "videoAdsAddDia";
    public static readonly string VideoAds5 = "videoAdsAddKey";
    public static readonly string VideoSum = "videoAdsSum";


    /// <summary>
    /// Device, Button and League also exist in FlurryTitle with different values, so the two
    /// classes keep separate sets of strings.
    /// </summary>
    public static readonly string Device = "device";
    public static readonly string Step = "Step";
    public static readonly string Round = "Round";
    public static readonly string League = "league";

    // 关卡统计
    public static readonly string LevelStart = "LevelStart";
    public static readonly string LevelFail = "LevelFail";
    public static readonly string LevelWin = "LevelWin";

    public static readonly string Difficult = "difficult_";

    public static readonly string PlayerNum = "playerCount";
    public static readonly string LevelNum = "levelCount";
    public static readonly string Day = "day_";

    public static readonly string Button = "Button";


    /// <summary>
    /// Field Unlock sends the string Skin, so search by value when tracing a report back here.
    /// </summary>
    public static readonly string Unlock = "Skin";
    public static readonly string Use = "Use";
}
