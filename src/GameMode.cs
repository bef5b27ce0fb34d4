/*
 * Runs a round-by-round series in which the player's net win count rises by one on each player
 * dunk and falls by one, floored at zero, on each other dunk. Init must run first to zero the
 * counters and seed the difficulty from GameManager. Each EndDunk then snapshots the previous
 * count and level, logs analytics, moves the difficulty within 1 to 5 through ChangeCurrentLevel,
 * and opens a result dialog whose retry callback, RetryGame, rolls the count back to that
 * snapshot. IsOver always returns false, so the series ends through EndDunk, once the count
 * reaches gameTypeNum, rather than through the manager's polling.
 */
using System;
using _Scripts.CsvDataUtil;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
public class GameMode : ModeState
{
    /// <summary>
    /// Net win count: +1 per player dunk, -1 per other dunk, never below 0.
    /// </summary>
    int winNumInGame;
    /// <summary>
    /// Copy of winNumInGame taken at the start of each EndDunk, so RetryGame and GetPreGameNum
    /// refer to the round just played.
    /// </summary>
    private int preWin;
    private int preCurrentLevel;
    /// <summary>
    /// Highest winNumInGame reached since Init; passed to the five-game dialog.
    /// </summary>
    private int maxWinNum;
    private int newCurrentLevel;
    public GameMode()
    {
    }
    private int tempNum;
    /// <summary>
    /// Losses since Init; from the third loss on, ChangeCurrentLevel stops raising the level.
    /// </summary>
    private int loseNum; 
    private bool isWin;

    #region implemented abstract members of ModeState

    /// <summary>
    /// Called once per finished dunk; the analytics below use winNumInGame + 1 before it is
    /// updated, which is the number of the round being finished.
    /// </summary>
    public override void EndDunk(Actor actor)
    {
        preWin = winNumInGame;
        preCurrentLevel = newCurrentLevel;
        GameManager.Instance.State = GameManager.E_State.Half;
        Platform.FlurryLogEventMap(FlurryTitle.DifficultResult, FlurryEvent.Finish, GetGameNum() + "-" + GetLevel());
        Platform.FlurryLogEventMap(FlurryTitle.EachMatchResult, FlurryEvent.Finish, GameManager.Instance.rankData.id + "-" + (winNumInGame + 1));

        if (actor.teamType == E_TeamType.Player)
        {
            isWin = true;
            // Only a score by actor id 0 adds the extra WinBySelf events.
            if (actor.actorId == 0)
            {
                Platform.FlurryLogEventMap(FlurryTitle.DifficultResult, FlurryEvent.WinBySelf, GetGameNum() + "-" + GetLevel());
                Platform.FlurryLogEventMap(FlurryTitle.EachMatchResult, FlurryEvent.WinBySelf, GameManager.Instance.rankData.id + "-" + (winNumInGame + 1));

            }
            Platform.FlurryLogEventMap(FlurryTitle.DifficultResult, FlurryEvent.Win, GetGameNum() + "-" + GetLevel());
            Platform.FlurryLogEventMap(FlurryTitle.EachMatchResult, FlurryEvent.Win, GameManager.Instance.rankData.id + "-" + (winNumInGame + 1));

            winNumInGame++;
        }
        else
        {
            isWin = false;

            Platform.FlurryLogEventMap(FlurryTitle.DifficultResult, FlurryEvent.Lose, GetGameNum() + "-" + GetLevel());
            Platform.FlurryLogEventMap(FlurryTitle.EachMatchResult, FlurryEvent.Lose, GameManager.Instance.rankData.id + "-" + (winNumInGame + 1));

            winNumInGame--;
            loseNum++;
            if (winNumInGame < 0)
            {
                winNumInGame = 0;
            }
        }
        // Must run after isWin, winNumInGame and loseNum are updated, because it reads all three.
        ChangeCurrentLevel();

        if (maxWinNum < winNumInGame)
        {
            maxWinNum = winNumInGame;
        }

        // Exp of 0 marks a player who has not gained experience yet; their result is logged as a
        // guide step and the Tutor flag is set.
        if (LocalDataManager.GetLocalData(LocalDataType.Exp, 0) == 0)
        {
            if (isWin)
            {
                Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step3_Win");
            }
            else
            {
                Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step3_Lose");

            }

            if (!LocalDataManager.GetLocalData(LocalDataType.Tutor, false))
            {

                LocalDataManager.SetLocalData(LocalDataType.Tutor, true);
            }
        }



        if (!LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch, false))
        {
            if (isWin)
            {

                Platform.FlurryLogEventMap(FlurryTitle.Match, FlurryEvent.Round, "Round" + GetPreGameNum() + "_Win");
            }
            else
            {
                Platform.FlurryLogEventMap(FlurryTitle.Match, FlurryEvent.Round, "Round" + GetPreGameNum() + "_Fail");

            }
        }
        GameManager.Instance.statusManager.ResultRound(isWin);

        // Reaching gameTypeNum net wins completes the series: both progress flags are set and the
        // final dialog is shown.
        if (winNumInGame >= gameTypeNum)
        {

            if (!LocalDataManager.GetLocalData(LocalDataType.Tutor, false))
            {

                LocalDataManager.SetLocalData(LocalDataType.Tutor, true);
            }


            if (!LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch, false))
            {
                LocalDataManager.SetLocalData(LocalDataType.FirstWholeMatch, true);
            }

            GameManager.Instance.statusManager.StatusWin(true);
            ShellManager.Instance.ShowDialogFiveGame(winNumInGame, RetryGame, GameManager.Instance.ResetGame, maxWinNum);
        }
        else if (!isWin)
        {
            // On a loss with a video ad ready, a rematch dialog is offered first; its first
            // callback, ShowFive, opens the same five-game dialog.
            if (Platform.IsVideoAdsReady())
            {
                ShellManager.Instance.ShowDialogRematch(ShowFive, RetryGame, GameManager.Instance.ResetGame);

            }
            else
            {
                ShellManager.Instance.ShowDialogFiveGame(winNumInGame, RetryGame, GameManager.Instance.ResetGame, maxWinNum);

            }
        }
        else
        {
            ShellManager.Instance.ShowDialogFiveGame(winNumInGame, RetryGame, GameManager.Instance.ResetGame, maxWinNum);
        }

    }
    private void ShowFive()
    {
        ShellManager.Instance.ShowDialogFiveGame(winNumInGame, RetryGame, GameManager.Instance.ResetGame, maxWinNum);
    }
    /// <summary>
    /// Moves the level one step from the result. With fewer than 3 losses, tempNum is the net count
    /// after the round plus 1 on a win, so a win always gives at least 2 and raises the level. On a
    /// loss it is the count minus 1: a loss leaving 3 gives 2, so the level holds, while a loss
    /// leaving 2 gives 1 and lowers it. From 3 losses on, tempNum is -2, so wins never raise the
    /// level and losses still lower it.
    /// </summary>
    private void ChangeCurrentLevel()
    {
        if (loseNum < 3)
        {
            if (isWin)
            {

                tempNum = winNumInGame + 1;
            }
            else
            {
                tempNum = winNumInGame - 1;

            }
        }
        else
        {
            tempNum = -2;
        }
        if (tempNum > 1)
        {
            if (isWin)
            {
                newCurrentLevel++;
            }
        }
        else
        {
            if (!isWin)
            {
                newCurrentLevel--;
            }

        }
        newCurrentLevel = Mathf.Clamp(newCurrentLevel, 1, 5);
    }
    /// <summary>
    /// Undoes only the win count of the last round; loseNum, maxWinNum and the level keep their new
    /// values.
    /// </summary>
    public void RetryGame()
    {
        winNumInGame = preWin;
    }
    /// <summary>
    /// Until the first whole match is finished the level is capped at 3; for example, a stored
    /// level of 5 plays as 3.
    /// </summary>
    public override int GetLevel()
    {
        if (!LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch, false))
        {
            if (newCurrentLevel > 3)
            {
                return 3;
            }
            return newCurrentLevel;

        }
        return newCurrentLevel;
    }



    /// <summary>
    /// Resets the counters; preWin and preCurrentLevel keep whatever the last EndDunk stored.
    /// </summary>
    public override void Init()
    {
        winNumInGame = 0;
        maxWinNum = 0;
        loseNum = 0;
        newCurrentLevel = GameManager.Instance.GetInitLevel();
        Platform.FlurryLogEventMap(FlurryTitle.MatchResult, FlurryEvent.Start, GameManager.Instance.rankData.id.ToString());

        Platform.FlurryLogEventMap(FlurryTitle.EachMatchResult, FlurryEvent.Start, GameManager.Instance.rankData.id + "-" + (winNumInGame + 1));

        Platform.FlurryLogEventMap(FlurryTitle.DifficultResult, FlurryEvent.Start, GetGameNum() + "-" + GetLevel());

        if (LocalDataManager.GetLocalData(LocalDataType.Exp, 0) == 0)
        {
            Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step3Start");
        }

        if (!LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch, false))
        {
            Platform.FlurryLogEventMap(FlurryTitle.Match, FlurryEvent.Round, "Round1_Start");

        }
    }

    public override bool IsOver()
    {
        return false;
    }

    public override bool IsWinner(E_TeamType team)
    {
        return true;
    }

    public override void EndGame()
    {

    }
    #endregion


    /// <summary>
    /// 1-based number of the upcoming round: a net count of 2 gives round 3.
    /// </summary>
    public int GetGameNum()
    {
        return winNumInGame + 1;
    }
    public int GetPreGameNum()
    {
        return preWin + 1;
    }
    /// <summary>
    /// Level as it stood before the last EndDunk changed it.
    /// </summary>
    public int GetPreLevel()
    {
        return preCurrentLevel;
    }
}
