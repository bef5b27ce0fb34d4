/*
 * Wraps Unity PlayerPrefs in typed get and set overloads keyed either by a raw string or by a
 * LocalDataType, whose enum name becomes the key. Bools are stored as 1 or 0, longs as decimal
 * strings and int arrays as "|"-joined strings. The skin region keeps, for each inventory type,
 * per-index ownership flags, the selected index and a list of items still marked new;
 * SetInventoryFlag feeds that list through AddNewInventory. Getters return the caller's default
 * when a key is missing, except where a method fixes its own default.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
static public class LocalDataManager
{
    public static void SetLocalData(string str, int num)
    {
        PlayerPrefs.SetInt(str, num);
    }
    public static int GetLocalData(string str, int num)
    {
        return PlayerPrefs.GetInt(str, num);
    }
    public static void SetLocalData(string str, float num)
    {
        PlayerPrefs.SetFloat(str, num);
    }
    public static float GetLocalData(string str, float num)
    {
        return PlayerPrefs.GetFloat(str, num);
    }
    public static void SetLocalData(string str0, string str1)
    {
        PlayerPrefs.SetString(str0, str1);
    }
    public static string GetLocalData(string str0, string str1)
    {
        return PlayerPrefs.GetString(str0, str1);
    }
    public static void SetLocalData(LocalDataType name, int num)
    {
        // Concatenating with string.Empty turns the enum into its name, so the key matches
        // name.ToString() used by the array methods.
        PlayerPrefs.SetInt(name + string.Empty, num);
    }
    public static int GetLocalData(LocalDataType name, int num)
    {
        return PlayerPrefs.GetInt(name + string.Empty, num);
    }
    public static void SetLocalData(LocalDataType name, bool ok)
    {
        PlayerPrefs.SetInt(name + string.Empty, ok ? 1 : 0);
    }
    /// <summary>
    /// With no default given, a missing key reads as true, since 1 is the fallback.
    /// </summary>
    public static bool GetLocalData(LocalDataType name)
    {
        return PlayerPrefs.GetInt(name + string.Empty, 1) == 1 ? true : false;
    }

    /// <summary>
    /// The -1 fallback tells a missing key apart from a stored 0, so the caller's default applies
    /// only when nothing was stored.
    /// </summary>
    public static bool GetLocalData(LocalDataType name, bool defaultValue)
    {
        int ok= PlayerPrefs.GetInt(name + string.Empty, -1);
        if(ok==-1)
        {
            return defaultValue;

        }
        else
        {
            return ok == 1 ? true : false;
        }

    }
    public static void SetLocalData(LocalDataType name, float num)
    {
        PlayerPrefs.SetFloat(name + string.Empty, num);
    }
    public static float GetLocalData(LocalDataType name, float num)
    {
        return PlayerPrefs.GetFloat(name + string.Empty, num);
    }
    public static void SetLocalData(LocalDataType name, string num)
    {
        PlayerPrefs.SetString(name + string.Empty, num);
    }
    public static string GetLocalData(LocalDataType name, string num)
    {
        return PlayerPrefs.GetString(name + string.Empty, num);
    }
    /// <summary>
    /// Longs are kept as strings; a missing key parses as 0, and a non-numeric stored value makes
    /// long.Parse throw.
    /// </summary>
    public static long GetLocalDataLong(LocalDataType name)
    {
        return long.Parse(PlayerPrefs.GetString(name + string.Empty, "0"));
    }
    public static void SetLocalDataLong(LocalDataType name, long num)
    {
        PlayerPrefs.SetString(name + string.Empty, num.ToString());
    }
    /// <summary>
    /// An empty array deletes the key so GetIntArray returns an empty array rather than parsing an
    /// empty string; [3, 7, 12] is stored as "3|7|12".
    /// </summary>
    public static void SetIntArray(LocalDataType name, params int[] intArray)
    {
        string temp = name.ToString();
        if (intArray.Length == 0)
        {
            PlayerPrefs.DeleteKey(temp);
            return;
        }
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < intArray.Length - 1; ++i)
        {
            sb.Append(intArray[i]).Append("|");
        }
        sb.Append(intArray[intArray.Length - 1]);
        PlayerPrefs.SetString(temp, sb.ToString());
    }

    public static int[] GetIntArray(LocalDataType name)
    {
        string temp = name.ToString();
        if (PlayerPrefs.HasKey(temp))
        {
            // "|"[0] is the char '|'; any piece that is not an integer makes Convert.ToInt32
            // throw.
            string[] strArray = PlayerPrefs.GetString(temp).Split(new[] { "|"[0] });
            int[] intArray = new int[strArray.Length];
            for (int i = 0; i < strArray.Length; ++i)
            {
                intArray[i] = Convert.ToInt32(strArray[i]);
            }
            return intArray;
        }
        return new int[0];
    }


    public static void SetRate()
    {
        SetLocalData(LocalDataType.Rate, 1);
    }
    public static bool IsHaveRate()
    {
        return GetLocalData(LocalDataType.Rate, 0) == 1;
    }

    /// <summary>
    /// Stores the current tick count shifted by HelpUtil.videoRefreshTime and divided by
    /// HelpUtil.secTime, as a string.
    /// </summary>
    public static void UpdateVideoTime()
    {
        long currentTicket = (System.DateTime.Now.Ticks + HelpUtil.videoRefreshTime) / HelpUtil.secTime;
        SetLocalData(LocalDataType.VideoTime, currentTicket.ToString());
    }

    /// <summary>
    /// 首次进入游戏
    /// </summary>
    public static bool IsFirstLogin()
    {
        return GetLocalData(LocalDataType.IsFirst, 0) == 0;
    }
    /// <summary>
    /// Marks the first login done and seeds a starting rank in 9900 to 9999 and a name index in 0
    /// to 1999, since Random.Range on ints excludes the upper bound.
    /// </summary>
    public static void SetLogin()
    {
        SetLocalData(LocalDataType.IsFirst, 1);
        SetLocalData(LocalDataType.RankFirst, UnityEngine.Random.Range(9900, 10000));
        SetLocalData(LocalDataType.RankTime, (int)(DateTime.Now.Ticks / HelpUtil.rankRefreshTime));
        SetLocalData(LocalDataType.RankNameIndex, UnityEngine.Random.Range(0, 2000));
    }


   

    /// <summary>
    /// Vibration and sound default to on until a value is stored.
    /// </summary>
    public static bool isVibrating()
    {
        return GetLocalData(LocalDataType.Vibrating, true);
    }
    public static bool isSound()
    {
        return GetLocalData(LocalDataType.Sound, true);
    }




    #region 皮肤

    /// <summary>
    /// Keys are the enum name followed by the index, e.g. BallFlag with index 3 reads "BallFlag3";
    /// any type other than Ball or Role reads the Scene flag.
    /// </summary>
    public static bool IsHaveInventory(E_InventoryType type, int index)
    {

        if (type == E_InventoryType.Ball)
        {
            return GetLocalData(LocalDataType.BallFlag + index.ToString(), 0) == 1;
        }
        else if (type == E_InventoryType.Role)
        {
            return GetLocalData(LocalDataType.RoleFlag + index.ToString(), 0) == 1;
        }
        else
        {
            return GetLocalData(LocalDataType.SceneFlag + index.ToString(), 0) == 1;
        }
    }

    /// <summary>
    /// Sets the owned flag and logs the unlock; with addNew, the index is also appended to the new
    /// list for Ball or Scene, and to NewRole for any other type.
    /// </summary>
    public static void SetInventoryFlag(E_InventoryType type, int index, bool addNew = true)
    {
        if (type == E_InventoryType.Ball)
        {
            Platform.FlurryLogEventMap(FlurryTitle.Skin, FlurryEvent.Unlock, "ball" + index);
            SetLocalData(LocalDataType.BallFlag + index.ToString(), 1);
            Platform.FlurryLogEventMap(FlurryTitle.Ball, FlurryEvent.Count, index.ToString());
        }
        else if (type == E_InventoryType.Role)
        {
            Platform.FlurryLogEventMap(FlurryTitle.Skin, FlurryEvent.Unlock, "role" + index);
            SetLocalData(LocalDataType.RoleFlag + index.ToString(), 1);
            Platform.FlurryLogEventMap(FlurryTitle.Role, FlurryEvent.Count, index.ToString());
        }
        else 
        {
            Platform.FlurryLogEventMap(FlurryTitle.Skin, FlurryEvent.Unlock, "scene" + index);
            SetLocalData(LocalDataType.SceneFlag + index.ToString(), 1);
            Platform.FlurryLogEventMap(FlurryTitle.Scene, FlurryEvent.Count, index.ToString());
        }

        if (addNew)
        {
            if (type == E_InventoryType.Ball)
            {
                AddNewInventory(LocalDataType.NewBall, index);
            }
            else if (type == E_InventoryType.Scene)
            {
                AddNewInventory(LocalDataType.NewScene, index);
            }
            else
            {
                AddNewInventory(LocalDataType.NewRole, index);
            }
        }
    }


    /// <summary>
    /// Selected index per type, 0 until one is stored.
    /// </summary>
    public static int GetInventoryId(E_InventoryType type)
    {
        if (type == E_InventoryType.Ball)
        {
            return GetLocalData(LocalDataType.BallId, 0);
        }
        else if (type == E_InventoryType.Role)
        {
            return GetLocalData(LocalDataType.RoleId, 0);
        }
        else
        {
            return GetLocalData(LocalDataType.SceneId, 0);
        }
    }

    public static void SetInventoryId(E_InventoryType type, int index)
    {
        if (type == E_InventoryType.Ball)
        {
            Platform.FlurryLogEventMap(FlurryTitle.Skin, FlurryEvent.Use, "ball" + index);
            SetLocalData(LocalDataType.BallId, index);
        }
        else if (type == E_InventoryType.Role)
        {
            Platform.FlurryLogEventMap(FlurryTitle.Skin, FlurryEvent.Use, "role" + index);
            SetLocalData(LocalDataType.RoleId, index);
        }
        else 
        {
            Platform.FlurryLogEventMap(FlurryTitle.Skin, FlurryEvent.Use, "scene" + index);
            SetLocalData(LocalDataType.SceneId, index);
        }
    }


    #region 新皮肤

    /// <summary>
    /// Appends without checking for duplicates, so adding the same skin twice stores it twice.
    /// </summary>
    public static void AddNewInventory(LocalDataType type, int skin)
    {
        List<int> list = new List<int>(GetIntArray(type));
        list.Add(skin);
        SetIntArray(type, list.ToArray());
    }

    /// <summary>
    /// List.Remove drops only the first occurrence, so a skin added twice stays marked new after
    /// one removal.
    /// </summary>
    public static void RemoveNewInventory(LocalDataType type, int skin)
    {
        List<int> list = new List<int>(GetIntArray(type));
        list.Remove(skin);
        SetIntArray(type, list.ToArray());
    }

    public static bool IsNewInventory(LocalDataType type, int skin)
    {
        List<int> list = new List<int>(GetIntArray(type));
        if (list.Contains(skin))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Any type other than Scene or Role checks the ball list.
    /// </summary>
    public static bool IsNewInventory(E_InventoryType type, int skin)
    {
        if (type == E_InventoryType.Scene)
        {
            return IsNewInventory(LocalDataType.NewScene, skin);
        }
        else if (type == E_InventoryType.Role)
        {
            return IsNewInventory(LocalDataType.NewRole, skin);
        }
        return IsNewInventory(LocalDataType.NewBall, skin);
    }

    public static void RemoveNewInventory(E_InventoryType type, int skin)
    {
        if (type == E_InventoryType.Scene)
        {
            RemoveNewInventory(LocalDataType.NewScene, skin);
        }
        else if (type == E_InventoryType.Role)
        {
            RemoveNewInventory(LocalDataType.NewRole, skin);
        }
        else
        {
            RemoveNewInventory(LocalDataType.NewBall, skin);
        }
    }

    #endregion



    #endregion



}
