/*
 * Updates the player's saved statistics after game events. Each method reads a value from
 * LocalDataManager, changes it and writes it back; the class holds no state of its own. Round and
 * game results change experience and then ask UnlockManager to check unlocks against the new
 * total. League results pay money and league experience only on a win. The methods also keep
 * counters for points scored, wins, streaks, games played, scene progress and task levels.
 * FlurryRank logs an analytics event the first time each rank is reached.
 */
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using UnityEngine;
using System;

public class StatusManager : MonoBehaviour
{
    /// <summary>
    /// 联赛结果
    /// </summary>
    public void ResultLeague(bool isWin , int score = 0)
    {
        int win = 0;
        int lose = 0;
        // The league level defaults to 1, and its config row gives the reward paid per point.
        int level = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
        LeagueConfigNew model = CsvUtils.GetLeagueConfigNew(level);
        win = model.winreward;
        lose = model.losereward;
        int exp = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0);
        int money = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
        // A loss changes nothing here. Example of a win: with winreward 10 and score 3, league
        // experience rises by 3, and leagueRewardNum and the money gain are both 30.
        if (isWin)
        {
            LocalDataManager.SetLocalData(LocalDataType.LeagueExp, exp+ score);
        }
        if (isWin)
        {
            GameManager.Instance.leagueRewardNum = win* score;
            LocalDataManager.SetLocalData(LocalDataType.Money, money +win * score);
        }
    }
    public void ResultRound(bool isWin)
    {
        // A win adds roundAdd and a loss adds roundLose. The new total is saved before FlurryRank
        // reads it back and before the unlock check runs.
        int exp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
        if (isWin)
        {
            exp += GameManager.Instance.rankData.roundAdd;
        }
        else
        {
            exp += GameManager.Instance.rankData.roundLose;
        }
        LocalDataManager.SetLocalData(LocalDataType.Exp, exp);
        FlurryRank();
        UnlockManager.Instance.Unlock(E_UnlockType.Exp, exp);
    }
    public void ResultGame(bool isWin)
    {
        int exp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
        if (isWin)
        {
            exp += GameManager.Instance.rankData.rankAdd;
        }
        else
        {
            exp += GameManager.Instance.loseGameAddExp;
        }
        LocalDataManager.SetLocalData(LocalDataType.Exp, exp);
        FlurryRank();
        UnlockManager.Instance.Unlock(E_UnlockType.Exp, exp);
        // time is the number of rank-refresh periods counted from the current ticks, minus the
        // stored RankTime. The fake rank list is rebuilt with it before the player's rank is read
        // for the rank unlock.
        int time = (int)(DateTime.Now.Ticks / HelpUtil.rankRefreshTime) - LocalDataManager.GetLocalData(LocalDataType.RankTime, 0);
        GameManager.Instance.fakeRankManager.GetRankList(time);
        int rank = GameManager.Instance.fakeRankManager.GetPlayerRank();
        UnlockManager.Instance.Unlock(E_UnlockType.Rank, rank);
    }
    public void StatusScore()
    {
        int score = LocalDataManager.GetLocalData(LocalDataType.Score, 0);
        score++;
        LocalDataManager.SetLocalData(LocalDataType.Score, score);
        UnlockManager.Instance.Unlock(E_UnlockType.Score, score);
    }
    public void StatusScorePlayer()
    {
        int score = LocalDataManager.GetLocalData(LocalDataType.ScoreByPlayer, 0);
        score++;
        LocalDataManager.SetLocalData(LocalDataType.ScoreByPlayer, score);
    }
    public void StatusWin(bool isWin)
    {
        // A win adds to the total and the streak and raises MaxStreak when the streak passes it.
        // Example: streak 4 and max 4 become 5 and 5. A loss only zeroes the streak and leaves
        // MaxStreak as it is.
        if (isWin)
        {
            int win = LocalDataManager.GetLocalData(LocalDataType.Win, 0);
            win++;
            LocalDataManager.SetLocalData(LocalDataType.Win, win);
            UnlockManager.Instance.Unlock(E_UnlockType.Win, win);
            int winStreak = LocalDataManager.GetLocalData(LocalDataType.WinStreak, 0);
            winStreak++;
            LocalDataManager.SetLocalData(LocalDataType.WinStreak, winStreak);
            int maxStreak = LocalDataManager.GetLocalData(LocalDataType.MaxStreak, 0);
            if (winStreak > maxStreak)
            {
                LocalDataManager.SetLocalData(LocalDataType.MaxStreak, winStreak);
            }
        }
        else
        {
            LocalDataManager.SetLocalData(LocalDataType.WinStreak, 0);
        }
    }
    public void StatusGame()
    {
        int game = LocalDataManager.GetLocalData(LocalDataType.Game, 0);
        LocalDataManager.SetLocalData(LocalDataType.Game, game + 1);
    }
    public void FlurryRank()
    {
        int exp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
        Rank rank = CsvUtils.GetRankByScore(exp);
        // Each rank has its own flag key, RankFlag plus the rank id. Setting the flag to 1 makes
        // the event fire once per rank.
        if (LocalDataManager.GetLocalData(LocalDataType.RankFlag + rank.id.ToString(), 0) == 0)
        {
            LocalDataManager.SetLocalData(LocalDataType.RankFlag + rank.id.ToString(), 1);
            Platform.FlurryLogEventMap(FlurryTitle.Rank, FlurryEvent.Count, rank.id.ToString());
        }
    }
    public void StatusTaskScore(int score0, int score1)
    {
        GameManager.Instance.isShowTaskLevel = true;
        // TaskLevel defaults to 1 and is saved as the next level right away, but the logic below
        // still uses the value read before the increment.
        int taskLevel = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
        LocalDataManager.SetLocalData(LocalDataType.TaskLevel, taskLevel + 1);
        if (taskLevel <= 10000)
        {
            // The two scores are appended as one pair in argument order, and only while the old
            // level is at most 10000.
            var list = new System.Collections.Generic.List<int>(LocalDataManager.GetIntArray(LocalDataType.TaskScore));
            list.Add(score0);
            list.Add(score1);
            LocalDataManager.SetIntArray(LocalDataType.TaskScore, list.ToArray());
        }
        int sure = CsvUtils.GetLevelVideoRole(taskLevel);
        int currentNum = LocalDataManager.GetLocalData(LocalDataType.KeyNum, HelpUtil.keyRecyleNum);
        // KeyNum starts at keyRecyleNum. When sure is 0 the count wraps to 1 once it reaches
        // keyRecyleNum and otherwise rises by one. Otherwise it rises only while below
        // keyRecyleNum, so it stops there. Example with a cap of 3: a count of 3 becomes 1 in the
        // first case and stays 3 in the second.
        if (sure == 0)
        {
            if (currentNum >= HelpUtil.keyRecyleNum)
            {
                LocalDataManager.SetLocalData(LocalDataType.KeyNum, 1);
            }
            else
            {
                LocalDataManager.SetLocalData(LocalDataType.KeyNum, currentNum + 1);
            }
        }
        else
        {
            if (currentNum < HelpUtil.keyRecyleNum)
            {
                LocalDataManager.SetLocalData(LocalDataType.KeyNum, currentNum + 1);
            }
        }
        // A pending GetKey flag is cleared after every task result.
        if (LocalDataManager.GetLocalData(LocalDataType.GetKey, false))
        {
            LocalDataManager.SetLocalData(LocalDataType.GetKey, false);
        }
    }
    public void StatusScene()
    {
        int scene = LocalDataManager.GetLocalData(LocalDataType.sceneProgress, 0);
        LocalDataManager.SetLocalData(LocalDataType.sceneProgress, scene + 1);
    }
}
