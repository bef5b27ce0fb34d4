/*
 * Checks locked inventory items against progress values and grants them, spends saved money on
 * items priced in money, and reports the current progress value for each unlock kind. Unlock walks
 * every CSV key of inventory types 0 to 2 and skips keys the saved data already holds. For each
 * remaining key it compares the row's unlock type and target with the given value, and on a match
 * it starts the shell's unlock display and sets the saved inventory flag. Other components reach
 * it through the static Instance set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;

/// <summary>
/// The integer unlock type read from the CSV is compared against these underlying values, Steal 0
/// through Money 7, so reordering or inserting members changes which rows match.
/// </summary>
public enum E_UnlockType
{
    Steal,
    Bump,
    Score,
    Win,
    Exp,
    Rank,
    RankMax,
    Money,
}

public class UnlockManager : MonoBehaviour
{
    public static UnlockManager Instance;

    void Awake()
    {
        // The most recent Awake wins, and calls made before any Awake has run see null.
        Instance = this;
    }

    public void Unlock(E_UnlockType type, int num)
    {
        // Casts 0, 1 and 2 to E_InventoryType, so only the first three inventory types are
        // scanned.
        for (int i = 0; i < 3; i++)
        {
            List<int> keyList = CsvUtils.GetInventoryKey((E_InventoryType)i);
            for (int j = 0; j < keyList.Count; j++)
            {
                if (!LocalDataManager.IsHaveInventory((E_InventoryType)i, keyList[j]))
                {
                    int aimType = CsvUtils.GetUnlockType((E_InventoryType)i, keyList[j]);
                    int aimNum = CsvUtils.GetUnlockNum((E_InventoryType)i, keyList[j]);
                    if (aimType == (int)type)
                    {
                        // Rank targets count as reached when the value is at or below the target,
                        // and every other type when it is at or above. For example, a target of 10
                        // is met by rank 7, but Steal needs at least 10.
                        if (type == E_UnlockType.Rank)
                        {
                            if (num <= aimNum)
                            {
                                // This runs for every qualifying item, so one call can start the
                                // unlock display several times.
                                ShellManager.Instance.StartUnlock((E_InventoryType)i);
                                LocalDataManager.SetInventoryFlag((E_InventoryType)i, keyList[j], true);
                            }
                        }
                        else
                        {
                            if (num >= aimNum)
                            {
                                ShellManager.Instance.StartUnlock((E_InventoryType)i);
                                LocalDataManager.SetInventoryFlag((E_InventoryType)i, keyList[j], true);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Succeeds only for items whose unlock type is Money and only when saved money covers the
    /// price. The price is then deducted (500 minus 300 leaves 200) and the item's flag is set to
    /// false. Any other unlock type returns false without touching saved data.
    /// </summary>
    public bool Buy(E_InventoryType type, int index)
    {
        int aimType = CsvUtils.GetUnlockType(type, index);
        int aimNum = CsvUtils.GetUnlockNum(type, index);
        int localMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
        if (aimType == (int)E_UnlockType.Money)
        {
            if (localMoney >= aimNum)
            {
                LocalDataManager.SetLocalData(LocalDataType.Money, localMoney - aimNum);
                LocalDataManager.SetInventoryFlag(type, index, false);
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// RankMax and Money fall through to 0. Rank comes from the rank manager rather than from saved
    /// data.
    /// </summary>
    public int GetNum(E_UnlockType type)
    {
        switch (type)
        {
            case E_UnlockType.Steal:
                {
                    return LocalDataManager.GetLocalData(LocalDataType.Steal, 0);
                }
            case E_UnlockType.Bump:
                {
                    return LocalDataManager.GetLocalData(LocalDataType.Bump, 0);
                }
            case E_UnlockType.Score:
                {
                    return LocalDataManager.GetLocalData(LocalDataType.Score, 0);
                }
            case E_UnlockType.Win:
                {
                    return LocalDataManager.GetLocalData(LocalDataType.Win, 0);
                }
            case E_UnlockType.Exp:
                {
                    return LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
                }
            case E_UnlockType.Rank:
                {
                    return GameManager.Instance.fakeRankManager.GetPlayerRank();
                }
        }
        return 0;
    }
}
