/*
 * Shared constants and stateless helpers: tick-based durations, field positions, layers and
 * scales, recursive hierarchy walks, rank icon lookups for levels 0 to 6, and a shot-range check.
 * IsCanShot is the only helper that writes shared state, storing the matched range in shotIndex.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System;
using _Scripts.CsvDataUtil;

public static class HelpUtil
{
    /// 测试时相机和瞄准镜
    /// 
    public static int shotIndex = 0;
    public static float sizeX = 180;
    public static float sizeY = 510;
    public static float AimX = 35;
    public static float AimY = 405;

    /// <summary>
    /// In the same 100-nanosecond ticks as secTime, at 10,000,000 per second these are 6 hours, 30
    /// minutes, 3 days, 1 minute, 1 hour and 1 day.
    /// </summary>
    public static long rankRefreshTime = 216000000000L;
    public static long videoRefreshTime = 18000000000L;
    public static long leagueRefreshTime = 2592000000000L;
    public static long minTime = 600000000L;
    public static long hourTime = 36000000000L;
    public static long dayTime = 864000000000L;
    public static int leagueNum = 19;
    public static int leagueNumNew = 9;
    public static int flagNum = 20;
    public static int iconNum = 20;

    /// <summary>
    /// Points IsCanShot measures from: the Player team at +485 z, any other team at -485 z.
    /// </summary>
    public static Vector3 defPlayerPos = new Vector3(0, 0, 485);
    public static Vector3 defEnemyPos = new Vector3(0, 0, -485);
    public static float radius = 6.0f;//球的半径
    public static int ballLayer = 10;
    public static int actorLayer = 8;
    public static int keyRecyleNum = 2;
    public static Vector3 defRolePos = new Vector3(0, 0.5f, 0);
    public static Vector3 defBallPos = new Vector3(0, 10, 5);

    public static long secTime = 10 * 1000 * 1000;//100纳秒为单位
    public static int standRdTime0 = 8;//小值
    public static int standRdTime1 = 12;//大值

    public static Vector3 shopScenePos = new Vector3(0, 104, 193);
    public static Vector3 shopSceneRot = new Vector3(40, 180, 0);
    public static int RoleAdId = 3;
    public static int BallAdId = 3;

    private static Vector3 smallScale = new Vector3(3.0f, 3.0f, 3.0f);
    private static Vector3 BigScale = new Vector3(3.2f, 3.2f, 3.2f);

    /// <summary>
    /// 设置重力
    /// </summary>
    public static void SetGravityRecursively(Transform transform, bool active)
    {
        // Walks every descendant but not transform itself. Switching on makes bodies dynamic with
        // colliders and zeroes leftover velocities so they fall from rest; switching off makes
        // them kinematic with colliders disabled.
        for (int i = 0; i < transform.childCount; ++i)
        {
            Rigidbody rigidbody = transform.GetChild(i).GetComponent<Rigidbody>();
            if (rigidbody != null)
            {
                rigidbody.useGravity = active;
                rigidbody.isKinematic = !active;
                rigidbody.GetComponent<Collider>().enabled = active;
                if (active)
                {
                    rigidbody.velocity = Vector3.zero;
                    rigidbody.angularVelocity = Vector3.zero;
                }
            }
            if (transform.GetChild(i).childCount > 0)
            {
                SetGravityRecursively(transform.GetChild(i), active);
            }
        }
    }

    //递归所有活跃游戏对象，直到找到名字符合的游戏对象
    public static Transform FindHideChildGameObject(Transform parent, string childName)
    {
        //如果这个游戏对象都是被隐藏的，直接返回空
        if (!parent.gameObject.activeSelf)
            return null;

        //如果是目标对象，直接返回自己
        if (parent.name == childName)
            return parent;

        //如果游戏对象没有子对象，则返回空，无需递归
        if (parent.childCount < 1)
            return null;

        // Children are searched depth-first in index order and the first hit wins, so a match deep
        // in an earlier child beats a direct child later on.
        Transform result = null;
        for (int i = 0, max = parent.childCount; i < max; i++)
        {
            Transform child = parent.GetChild(i);
            Transform resultChild = FindHideChildGameObject(child, childName);

            if (resultChild != null)
            {
                result = resultChild;
                break;
            }
        }

        return result;
    }

    /// 获取字符串中的数字
    public static int GetStrNum(string str)
    {
        // Joins all digits, e.g. "lv3_x12" becomes "312" and returns 312; with no digits, or more
        // than int holds, int.Parse throws.
        string newStr = Regex.Replace(str, @"[^0-9]+", String.Empty);
        return int.Parse(newStr);
    }

    /// 角色球的尺寸
    public static Vector3 GetActorScale(int type)
    {
        if (type == 1)
        {
            return BigScale;
        }
        return smallScale;
    }

    //设置段位图标名称
    static int[] rankLogoHight = new int[] { 94 , 94 , 90 , 90 , 94 , 94 , 110 }; 
    /// <summary>
    /// Like rankLogoHight, seven entries for levels 0 to 6; the getters below index them directly,
    /// so any other level throws IndexOutOfRangeException.
    /// </summary>
    static float[] rankLogoScale = new float[] { 0.35f , 0.35f , 0.35f , 0.3f , 0.3f , 0.27f , 0.25f};
    public static void GetRankLogoName(UISprite sprite,int level)
    {
        string str = "duanweilanqiu";
        switch (level)
        { 
            case 0:
                str = "qingtongduanwei";
                break;
            case 1:
                str = "baiyinduanwei";
                break;
            case 2:
                str = "huangjinduanwei";
                break;
            case 3:
                str = "baijinduanwei";
                break;
            case 4:
                str = "zuanshiduanwei";
                break;
            case 5:
                str = "dashiduanwei";
                break;
            case 6:
                str = "wangzheduanwei";
                break;
        }
		// Any level outside 0–6 keeps the default name; the atlas is set first so the name is
		// looked up in ShellManager's newAtlas.
		sprite.atlas = _Scripts.UI._UIBase.ShellManager.Instance.newAtlas;
		sprite.spriteName = str;
    }

    public static string GetRankLogoNameInDialog(int level)
    {
        string str = "duanweilanqiu";
        switch (level)
        {
            case 0:
                str = "qingtongduanwei";
                break;
            case 1:
                str = "baiyinduanwei";
                break;
            case 2:
                str = "huangjinduanwei";
                break;
            case 3:
                str = "baijinduanwei";
                break;
            case 4:
                str = "zuanshiduanwei";
                break;
            case 5:
                str = "dashiduanwei";
                break;
            case 6:
                str = "wangzheduanwei";
                break;
        }
        // Level 2 returns "UI_rank_huangjinduanwei" and level 9 "UI_rank_duanweilanqiu".
        return "UI_rank_" + str;
    }

    //获取弹窗上的段位icon高度
    public static int GetRankLogoHight(int level)
    {
        return rankLogoHight[level];
    }

    public static float GetRankLogoScale(int level)
    {
        return rankLogoScale[level];
    }

    /// <summary>
    /// 获取颜色
    /// </summary>
    public static Color GetColor(int[] arry)
    {
        // First three entries as 0–255 channels, alpha left at 1, e.g. {255, 128, 0} gives (1,
        // 0.502, 0); shorter arrays throw.
        return new Color(arry[0] / 255f, arry[1] / 255f, arry[2] / 255f);
    }

    public static string GetLevel(int level, string str)
    {
        // Every value other than 0 and 1, negatives included, gets " III"; GetLevel(1, "Rank")
        // returns "Rank II".
        if (level == 0)
        {
            str += " I";
        }
        else if (level == 1)
        {
            str += " II";
        }
        else
        {
            str += " III";
        }
        return str;
    }

    /// <summary>
    /// 投球是否合法
    /// </summary>
    public static bool IsCanShot(Actor actor)
    {
        float tempDis;
        if (actor.teamType == E_TeamType.Player)
        {
            tempDis = Vector3.Distance(actor.transform.position, defPlayerPos);
        }
        else
        {
            tempDis = Vector3.Distance(actor.transform.position, defEnemyPos);
        }
        // Thresholds are tried from index 2 down to 0 and the first one the distance is under
        // wins. With 300, 200, 100 at indices 0, 1, 2, a distance of 150 sets shotIndex 1 and 350
        // returns false.
        if (tempDis < GlobalCsv.Get().shootArea[2])
        {
            shotIndex = 2;
        }
        else if (tempDis < GlobalCsv.Get().shootArea[1])
        {
            shotIndex = 1;
        }
        else if (tempDis < GlobalCsv.Get().shootArea[0])
        {
            shotIndex = 0;
        }
        else
        {
            return false;
        }
        return true;
    }

    //dirA与dirB叉积的y分量大于0时返回true
    public static bool isRight(Vector3 dirA,Vector3 dirB)
    {
        // For flat vectors y is dirA.z·dirB.x − dirA.x·dirB.z; forward (0,0,1) against right
        // (1,0,0) gives 1, so true means dirB lies clockwise of dirA seen from above.
        if(Vector3.Cross(dirA,dirB).y>0)
        {
            return true;
        }
        return false;
    }
}
