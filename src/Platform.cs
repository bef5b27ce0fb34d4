/*
 * Bridges the game to the Android host activity. A single persistent Platform component looks up
 * the current activity in Awake, and most static wrappers then call it by Java method name,
 * returning a fixed fallback when there is no activity, as on any non-Android run. Purchases go
 * out through Billing and come back through OnPurchaseSuccess, which notifies listeners and
 * credits Money using the parallel SKU arrays. Interstitial ads share a 45-second cooldown held in
 * adTime, and video ads pass a one-shot callback through _action. The daily bonus keeps its count
 * and last claim time in PlayerPrefs and compares them in whole days of server time.
 */
using UnityEngine;
using System.Collections;
using _Scripts.UI._UIBase;

public class Platform : MonoBehaviour {
    /// <summary>
    /// Seconds in a day, 86400. The bonus methods divide server time by this to get whole-day
    /// numbers, so that server time must be in seconds.
    /// </summary>
    private static readonly long XDAY = 24 * 60 * 60;
    /// <summary>
    /// Multicast delegate. The register methods add and remove handlers with += and -=, and it
    /// becomes null once the last handler is removed, which is why OnPurchaseSuccess checks it for
    /// null.
    /// </summary>
    private OnPurcasePackageSuccess onPurcasePackageSuccess;
	
	private static Platform _instance;

    /// <summary>
    /// Parallel with coinCount, adsFree and priceStr: index i in each describes the same product,
    /// so all four must keep the same length and order. For example, diamond_499 is index 1,
    /// credits 130 Money and shows $4.99.
    /// </summary>
    public static string[] coinSkus = { "diamond_199", "diamond_499", "diamond_999", "diamond_1999", "diamond_4999", "diamond_9999" };

    public static int[] coinCount = { 50, 130, 300, 650, 1700, 3500 };
    /// <summary>
    /// When an entry is true, buying that product also calls SetAdsFree. With these values, no
    /// purchase does.
    /// </summary>
    public static bool[] adsFree = { false, false, false, false, false, false };
    public static string[] priceStr = { "$1.99", "$4.99", "$9.99", "$19.99", "$49.99", "$99.99" };
    /// <summary>
    /// Null off Android, so every wrapper that checks currentActivity skips the call or returns its
    /// fallback.
    /// </summary>
    public static AndroidJavaClass jc;
    public static AndroidJavaObject currentActivity;

    /// <summary>
    /// Realtime after which an interstitial may show. Awake sets it adDis (45 s) ahead, so none
    /// shows in the first 45 s, and each shown interstitial pushes it 45 s further. Example: an ad
    /// shown at 100 s allows the next one only after 145 s.
    /// </summary>
    private static float adTime = 0;
    private static float adDis = 45;

    // 每日奖励，标识每日用户领取奖励的量
    private static int bonusCount = 0;
    /// <summary>
    /// Server time of the last claim, stored as text. InitDailyBonus loads it with bonusCount,
    /// where a count of -1 means no bonus was ever claimed.
    /// </summary>
    private static string bonusTime = "0";

    /**
	 * Register/Unregister purchase result listeners
	 */
	public void RegisterOnPurchaseListener(OnPurcasePackageSuccess listener)
	{
		this.onPurcasePackageSuccess += listener;
	}
	public void UnRegisterOnPurchaseListener(OnPurcasePackageSuccess listener)
	{
		this.onPurcasePackageSuccess -= listener;
	}

    /**
     * use to invoke callback to pause game after ad is closed
     */
    public void OnInterstitialAdClosed() {
    }

    /**
	 * This function will be invoke by Java plugin
	 */
	public void OnPurchaseSuccess(string skuId)
	{
        Debug.Log("on purchase success: " + skuId);
        if (skuId == null)
            return;

		// give user purchase goods 
		if(onPurcasePackageSuccess != null)
		{
			// Listeners run before coins are credited, and for any SKU, including ones not in
			// coinSkus.
			onPurcasePackageSuccess(skuId);
		}


        // Only the first matching SKU is credited, and an unknown SKU adds no Money. Example:
        // diamond_999 matches index 2 and adds 300 to the stored Money value.
        for (int i= 0;i< coinSkus.Length; i ++) {

            if (skuId.Equals(coinSkus[i])) {
                int tempValue = LocalDataManager.GetLocalData( LocalDataType.Money,0);
                LocalDataManager.SetLocalData(LocalDataType.Money,tempValue + coinCount[i]);
                if (adsFree[i])
                {
                    SetAdsFree();
                }
                break;
            }

        }
    }

    /// <summary>
    /// Finds an existing Platform in the scene or, failing that, creates a persistent one.
    /// AddComponent runs Awake right away, which sets _instance and runs Init, so a newly created
    /// object is ready on return.
    /// </summary>
    public static Platform Instance
    {
        get {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(Platform)) as Platform;
                if (_instance == null)
                {
                    _instance = new GameObject("Platform").AddComponent<Platform>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }	
			return _instance;
		}
	}
	
	void Awake() {
		// Keeps the first instance and destroys later copies. The early return skips Init, the
		// bonus load and billing setup, so they run once per kept instance.
		if (_instance == null)
		{
			//如果_instance是空的，说明这个实例第一次被初始化
			_instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
		else if (_instance != this)
        {
			//实例已经存在，输出警告并报销新实例
			Debug.LogWarning("There is already an instance created (" + _instance.name + "). Destroying new one.");
			Destroy(gameObject);
			return;
		}
        Debug.Log("Platform Awake========");

        // Init must come before CreateBilling, because billing setup calls through
        // currentActivity, which Init fills on Android.
        Init();
        InitDailyBonus();
        CreateBilling();

        adTime = Time.realtimeSinceStartup + adDis;
    }
     
    ///-----------------------------调试函数--------------------------------
    public void Test()
    {
        Debug.Log("platform shit!");
    }
    /// <summary>
    /// 调用android 平台的一些 弹层方法 内购 ， 显示广告 ， 评价
    /// </summary>
    void Init()
    {
        Debug.Log("**************Platform Unity Init:" + Debug.isDebugBuild);
        // Off Android the activity stays null. On Android it is fetched once and kept in the
        // static field, so later calls reuse it.
        if (Application.platform != RuntimePlatform.Android)
        {
            // Unity Editor
            currentActivity = null;
            return;
        }
        else if (currentActivity == null)
        {
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        Debug.Log("**************Platform Unity InitX:" + currentActivity);
    }

    /** ************** Vibrate ************** */
    public static void VibrateSmall()
    {
        if (currentActivity != null)
            currentActivity.Call("internalVibrateSmall");
    }

    public static void VibrateBig()
    {
        if (currentActivity != null)
            currentActivity.Call("internalVibrateBig");
    }

    /** ******************** Billing ********************* */
    public void CreateBilling()
    {
        Debug.Log("Platform creteBilling");
        // The SKUs are sent as one string joined with '#', for example diamond_199#diamond_499#…
        // in coinSkus order.
        if (currentActivity != null)
            currentActivity.Call("internalCreateBilling", string.Join("#", coinSkus));
    }

    public static void Billing(string skuid)
    {
        Debug.Log("Platform Billing >_< id:[" + skuid + "]");
        if (currentActivity != null)
            currentActivity.Call("internalBilling", skuid);
    }
	
    

    /** ******************* ShowAdsBanner ******************* **/
    public static void ShowAdsBanner()
    {
        // The banner background in ShellManager is shown even off Android, where the native call
        // is skipped.
        ShellManager.Instance.ShowBannerBg();
        Debug.Log("Platform ShowFeatureView >_<");

        if (currentActivity != null)
            currentActivity.Call("internalShowAdsBanner");
    }

    public static void HideAdsBanner()
    {
        ShellManager.Instance.HideBannerBg();
        if (currentActivity != null)
            currentActivity.Call("internalHideAdsBanner");
    }

    /** **************** Ads Interstitial (插屏广告) ******************* */
    public static bool ShowAdsInterstitialCustom()
    {

        // Once the cooldown has passed, a show attempt is logged. The ad is shown, the cooldown
        // restarted and success logged only if the native side reports an ad ready. The return
        // value tells whether one was shown.
        if (adTime < Time.realtimeSinceStartup)
        {
            FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.AdsInterstitial, "show");
            if (IsAdsInterstitialReady() == true)
            {

                adTime = Time.realtimeSinceStartup + adDis;

                ShowAdsInterstitial();

                FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.AdsInterstitial, "success");

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks cooldown and readiness and logs a show attempt, but neither shows an ad nor restarts
    /// the cooldown. ShowInterAds does those after this returns true.
    /// </summary>
    public static bool ShowInterAdsReady()
    {
        if (adTime < Time.realtimeSinceStartup)
        {
            FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.AdsInterstitial, "show");
            if (IsAdsInterstitialReady() == true)
            {
                return true;
            }
        }

        return false;
    }
    public static void ShowInterAds()
    {

        // Unlike ShowAdsInterstitialCustom, this does not check the cooldown. Called without
        // ShowInterAdsReady first, it can show ads less than 45 s apart.
        if (IsAdsInterstitialReady() == true)
        {

            adTime = Time.realtimeSinceStartup + adDis;

            ShowAdsInterstitial();

            FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.AdsInterstitial, "success");
        }

    }

    public static void ShowAdsInterstitial()
    {
        Debug.Log("Platform ShowInterstitial >_<");
        if (currentActivity != null)
            currentActivity.Call("internalShowAdsInterstitial");
    }

    public static bool IsAdsInterstitialReady()
    {
        Debug.Log("Platform Is ShowInterstitial Ready?");
        if (currentActivity != null)
        {
            return currentActivity.Call<bool>("internalIsAdsInterstitialReady");
        }
        return false;
    }

    /** **************** Video Ads (视频广告) ******************* */
    public static System.Action _action;
    /// <summary>
    /// The callback is stored before the ad is requested. A second call before the ad closes
    /// replaces the first callback.
    /// </summary>
    public static void ShowVideoAds(System.Action action)
    {
        Debug.Log("Platform ShowVideoAds >_<");
        _action = action;
        if (currentActivity != null)
            currentActivity.Call("internalShowVideoAds");
    }

    public static bool IsVideoAdsReady()
    {
        Debug.Log("Platform IsVideoAdsReady >_<");
        if (currentActivity != null)
        {
            return currentActivity.Call<bool>("internalIsVideoAdsReady");
        }
        return false;
    }

    /** ** Android CallBack ** */
    public void VideoAdsReadyCallBack(string adsType)
    {
        Debug.Log("Platform VideoAdsReadyCallBack " + adsType); 
    }

    public void VideoAdsClosedCallBack(string adsType)
    {
        Debug.Log("video ads callback : " + adsType);
        // Clearing the callback after running it means each ShowVideoAds call gets at most one
        // run. A close with no pending callback does nothing, and adsType does not affect whether
        // it runs.
        if (_action != null)
        {
            _action();
            _action = null;
        }     
    } 

    /** ******************* Pay as u like (Ads Free) ******************* */
    public static bool IsAdsFree()
    {
        Debug.Log("Platform IsAdsFree >_<" + currentActivity);

        if (currentActivity != null)
            return currentActivity.Call<bool>("internalIsAdsFree");
        return false;
    }

    public static void SetAdsFree()
    {
        Debug.Log("Platform SetAdsFree >_<" + currentActivity);
        if (currentActivity != null) {
            currentActivity.Call("setAdsFree", true);
        }        
    }

    ///Time Start
    public static long GetTimeLeft()
    {
        if (currentActivity != null)
            return currentActivity.Call<long>("internalGetTimeLeft");
        else
            return -1;
    }

    public static void HideFakeLoading()
    {
        Debug.Log("Platform HideFaceLoading >_<" + currentActivity);
        if (currentActivity != null)
            currentActivity.Call("internalHideFakeLoading");
    }
    /// <summary>
    /// Returns -1 off Android. The bonus methods treat any value of 0 or less as no server time and
    /// change nothing.
    /// </summary>
    public static long GetServerTime()
    {
        Debug.Log("Platform GetServerTime >_<");
        if (currentActivity != null)
            return currentActivity.Call<long>("internalGetServerTime");
        return -1;
    }

    public static void Rating()
    {
        Debug.Log("Platform Rating >_<");
        // MakeSureInstance makes sure a Platform exists, and with it the Awake that fills
        // currentActivity, before the null check below.
        MakeSureInstance();

        if (currentActivity != null)
            currentActivity.Call("internalRating");
    }

    private static void MakeSureInstance()
    {
        if (_instance != null)
        {
            return;
        }
        Platform plat = Platform.Instance;

        plat.Test();
    }

    ///--参数和异常判断
    public static bool CheckNetworkAccess()
    {
        Debug.Log("platform CheckNetworkAccess");
        if (currentActivity != null)
            return currentActivity.Call<bool>("CheckNetworkAccess");
        // The fallback is true, so non-Android runs behave as online.
        return true;
    }

    /// <summary>
    /// 友盟事件
    /// </summary>
    public static void FlurryLogEvent(string eventName)
    {
        if (currentActivity != null)
            currentActivity.Call("flurryLogEvent", eventName);
    }
    public static void FlurryLogEventMap(string title, string name, string value)
    {
        if (currentActivity != null)
            currentActivity.Call("flurryLogEventMap", title, name, value);
    }
    /// <summary>
    /// 每日奖励--读取本地记录
    /// </summary>
    private static void InitDailyBonus()
    {
        // -1 when the key is absent marks a player who has never claimed. Both GetBonusCount and
        // SetBonusCount branch on it.
        bonusCount = PlayerPrefs.GetInt("BonusCount", -1);
        bonusTime = PlayerPrefs.GetString("BonusTime", "0");
    }
    /// <summary>
    /// 获得已领取的每日奖励量
    /// </summary>
    public static int GetBonusAlreadyGot()
    {
        return bonusCount;
    }
    /// <summary>
    /// Returns the count that the next SetBonusCount would store, without saving anything. It is -1
    /// when server time is unavailable or no new day has started, 0 for a first claim, and
    /// otherwise bonusCount + 1.
    /// </summary>
    public static int GetBonusCount()
    {
        long tempDays = GetServerTime();
        if (tempDays <= 0)
        {
            return -1;
        }

        long withDays = 0;

        // A stored time that cannot be parsed counts as now, giving 0 days, so only a first claim
        // can succeed then.
        if (!long.TryParse(Platform.bonusTime, out withDays))
        {
            withDays = tempDays;
        }

        // Both times are cut to whole-day numbers before subtracting, so a claim late one day and
        // another early the next still give 1. Example: last claim at 86399 s (day 0), now 86401 s
        // (day 1), days = 1.
        long days = tempDays / XDAY - withDays / XDAY;

        Debug.Log("days: " + withDays + "  " + tempDays + "  " + days + "   " +  bonusCount);

        //第一次领取
        if (bonusCount == -1) 
        {
            return 0;
        }

        // Example: bonusCount 2 with days 1 returns 3, while days 0 returns -1.
        return (days < 1) ? -1 : bonusCount + 1;
    }
    /// <summary>
    /// 领取更新每日奖励
    /// </summary>
    public static void SetBonusCount()
    {
        long tempDays = GetServerTime();
        if (tempDays <= 0)
        {
            return;
        }

        long withDays = 0;

        if (!long.TryParse(Platform.bonusTime, out withDays))
        {
            withDays = tempDays;
        }

        long days = tempDays / XDAY - withDays / XDAY;

        Debug.Log("days: " + withDays + "  " + tempDays + "  " + days);

        // 第一次领取
        if (bonusCount == -1)
        {
            // A first claim starts the count at 0 and records now as the claim time, whatever days
            // is.
            bonusCount = 0;

            Platform.bonusTime = tempDays.ToString();
            PlayerPrefs.SetInt("BonusCount", bonusCount);
            PlayerPrefs.SetString("BonusTime", Platform.bonusTime);
        }
        else if(days > 0)
        {
            // A later claim counts only when days is positive. On the same day, or if server time
            // went back, nothing is saved.
            bonusCount++;

            Platform.bonusTime = tempDays.ToString();
            PlayerPrefs.SetInt("BonusCount", bonusCount);
            PlayerPrefs.SetString("BonusTime", Platform.bonusTime);
        }
    }

    public static string GetPhoneModel()
    {
        if (currentActivity != null)
            return currentActivity.Call<string>("getModel");
        return string.Empty;
    }

    public static void ShareImage(string imagePath, string text, int extraData)
    {
        if (currentActivity != null)
            currentActivity.Call("shareImage", imagePath, text, extraData);
    }

    public static void ToastLong(string toastString)
    {
        if (currentActivity != null)
            currentActivity.Call("showToastLong", toastString);
    }
    public static void ToastShort(string toastString)
    {
        if (currentActivity != null)
            currentActivity.Call("showToastShort", toastString);
    }


    /// <summary>
    /// Coroutine, so it must be run with StartCoroutine. onStart runs before the wait, so anything
    /// it changes on screen is drawn in the captured frame.
    /// </summary>
    public IEnumerator TakeScreenshot(System.Action onStart, System.Action<string> onFinish)
    {
        if (onStart != null)
        {
            onStart();
        }

        // ReadPixels needs the finished frame, which is only complete after WaitForEndOfFrame.
        yield return new WaitForEndOfFrame();
        ToastLong("Wait a moment, we are taking a photo..");

        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

        byte[] screenshot = tex.EncodeToPNG();
        // The PNG bytes no longer depend on the texture, so it is destroyed before the file write.
        Destroy(tex);
        // ToFileTime gives a tick count, so each capture gets a new file name. The full path is
        // passed to onFinish.
        string imagePath = Application.persistentDataPath + "/" + System.DateTime.Now.ToFileTime() + ".png";
        System.IO.File.WriteAllBytes(imagePath, screenshot);

        if (onFinish != null)
        {
            onFinish(imagePath);
        }
    }

    /// <summary>
    /// 手机内存
    /// </summary>
    public static long GetPhoneMemory()
    {
        Debug.Log("Platform GetPhoneMemory >_<");
        if (currentActivity != null)
            return currentActivity.Call<long>("getPhoneMemory");
        // The fallback of 400 is returned when there is no activity.
        return 400;
    }

    /// <summary>
    /// 获得API level
    /// </summary>
    public static int GetAPILevel()
    {
        Debug.Log("Platform GetAPILevel >_<");
        if (currentActivity != null)
            return currentActivity.Call<int>("getAPILevel");
        return 20;
    }

    ///----------Notification-------------------

    // 设置推送通知开或关
    public static void SetNotificationStatus(bool isNotificationOn)
    {
        Debug.Log("Platform SetNotification >_<" + currentActivity);
        if (currentActivity != null)
            currentActivity.Call("setNotificationStatus", isNotificationOn);
    }

    public static bool IsNotificationOn()
    {
        Debug.Log("Platform IsNotificationOn >_<" + currentActivity);
        if (currentActivity != null)
            return currentActivity.Call<bool>("isNotificationOn");
        return true;
    }

    /// <summary>
    /// 设置推送通知
    /// </summary>
    public static void SetNotificationAlarm()
    {
        Debug.Log("Platform SetNotificationAlarm >_<" + currentActivity);

        // Before 19:00 local time false is passed; from 19:00 on, true.
        if (System.DateTime.Now.Hour < 19)
        {
            if (currentActivity != null)
                currentActivity.Call("setNotificationAlarm", false);
        }
        else
        {
            if (currentActivity != null)
                currentActivity.Call("setNotificationAlarm", true);
        }
    }

    public void OnApplicationQuit()
    {
        // 后台运行时，也提示一次

        Platform.SetNotificationAlarm();

        Destroy(gameObject);
        // Clears the static reference so Instance does not return this destroyed object.
        _instance = null;
    }

    public void OnApplicationFocus(bool focus)
    {
        // Losing focus, as when the app goes to the background, also sets the alarm.
        if (focus == false)
        {
            Platform.SetNotificationAlarm();
        }
    }

    /// <summary>
    /// Returns a constant 1 with no native call, as do the other GetVersion methods except
    /// GetVersion33.
    /// </summary>
    public static int GetOldABVersion18()
    {
        return 1;
    }

    public static int GetOldVersion19()
    {
        return 1;
    }

    public static int GetOldVersion20()
    {
        return 1;
    }

    public static int GetOldVersion21()
    {
        return 1;
    }

    public static int GetVersion24()
    {
        return 1;
    }

    public static int GetVersion25()
    {
        return 1;
    }

    public static int GetVersion26()
    {
        return 1;
    }

    public static int GetECSystemVersion()
    {
        return 1;
    }

    public static int GetVersion27()
    {
        return 1;
    }

    public static int GetVersion28()
    {
        return 1;
    }

    public static int GetVersion29()
    {
        return 1;
    }

    public static int GetVersion30()
    {
        return 1;
    }

    public static int GetVersion32()
    {
        return 1;
    }

    public static int GetVersion33()
    {
        int temp = 1;
        if (currentActivity != null)
            temp = currentActivity.Call<int>("GetABtest");

        // The native value 2 is reported as 0, and other values pass through. Without an activity
        // the result is 1.
        if (temp == 2)
        {
            temp = 0;
        }
        return temp;
    }

}
