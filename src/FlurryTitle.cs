// 友盟 Flurry 事件标题
using UnityEngine;

public class FlurryTitle
{
    // Title Start

    public static readonly string MatchResult = "MatchResult";
    /// <summary>
    /// Values, not field names, are what reach analytics. Fields with the same name in FlurryEvent
    /// hold different strings.
    /// </summary>
    public static readonly string EachMatchResult = "EachMatchResult";
    public static readonly string DifficultResult = "DifficultResult";
    public static readonly string MatchResultTL = "MatchResult_Timelimited";

    /// <summary>
    /// The values mix naming styles, such as rankNum and the FNew_ prefix. Keep each string exactly
    /// as sent, or reports split under a new key.
    /// </summary>
    public static readonly string Rank = "rankNum";
    public static readonly string Role = "RoleUnlockCount";
    public static readonly string Ball = "BallUnlockCount";
    public static readonly string Scene = "SceneUnlockCount";
    public static readonly string Match = "Match";
    public static readonly string Score = "Score";
    public static readonly string Difficult_Round = "Difficult_Round";



    // New

    public static readonly string Guide = "FNew_Guide";
    public static readonly string Device = "FNew_Device";
    /// <summary>
    /// Platform passes this as the title for interstitial events. FlurryEvent.AdsInterstitial is
    /// the name, and show or success is the value.
    /// </summary>
    public static readonly string AD_NEW = "FNew_Ads";
    public static readonly string Level = "FNew_Level";
    public static readonly string Difficulty = "FNew_Difficulty_";
    public static readonly string League = "FNew_League";

    public static readonly string Button = "FNew_Button";
    public static readonly string Skin = "FNew_Skin";
}
