// Stand-in for the game's Java plugin (the Android activity): answers the methods Platform.cs calls; shows and buys nothing.
namespace UnityEngine
{
    public class PluginActivity : AndroidJavaObject
    {
        public static readonly PluginActivity current = new PluginActivity();

        private bool adsFree;
        private bool notificationOn = true;

        private PluginActivity() : base("com.unity3d.player.UnityPlayerActivity")
        {
        }

        public override void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "internalShowVideoAds":
                    Log("video ad played");
                    PluginRunner.SendNextFrame("Platform", "VideoAdsClosedCallBack", "video");
                    break;
                case "setAdsFree":
                    adsFree = (bool)args[0];
                    Log("setAdsFree " + adsFree);
                    break;
                case "setNotificationStatus":
                    notificationOn = (bool)args[0];
                    Log("setNotificationStatus " + notificationOn);
                    break;
                case "flurryLogEvent":
                    Log("flurry " + args[0]);
                    break;
                case "flurryLogEventMap":
                    Log("flurry " + args[0] + " {" + args[1] + "=" + args[2] + "}");
                    break;
                case "showToastLong":
                case "showToastShort":
                    Log("toast: " + args[0]);
                    break;
                default:
                    // Vibration, billing (nothing is bought), banner and interstitial (nothing shown), rating, alarm, share, fake loading.
                    Log(methodName + (args.Length > 0 ? " " + string.Join(", ", args) : ""));
                    break;
            }
        }

        public override ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            object result;
            switch (methodName)
            {
                case "internalIsVideoAdsReady":
                case "internalIsAdsInterstitialReady":
                case "CheckNetworkAccess":
                    result = true;
                    break;
                case "internalIsAdsFree":
                    result = adsFree;
                    break;
                case "isNotificationOn":
                    result = notificationOn;
                    break;
                case "internalGetTimeLeft":
                    result = 0L;
                    break;
                case "internalGetServerTime":
                    result = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    break;
                case "getModel":
                    result = "Android phone";
                    break;
                case "getPhoneMemory":
                    result = 3000L;
                    break;
                case "getAPILevel":
                    result = 29;
                    break;
                case "GetABtest":
                    result = 1;
                    break;
                // An unlisted method is only logged and gives the default value of ReturnType
                // here, while Unity's AndroidJavaObject throws an AndroidJavaException when the
                // Java class has no such method.
                default:
                    Log("unknown method " + methodName);
                    return default(ReturnType);
            }
            return (ReturnType)result;
        }

        private static void Log(string line)
        {
            Debug.Log("[plugin] " + line);
        }
    }
}
