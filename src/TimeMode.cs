/*
 * Runs timed matches made of rounds, with quarter as the 0-based round index. EndDunk scores a
 * point, moves the adaptive level CurrentLevel within 1..5, updates the score display, and then
 * either resets for the next possession or, in a draw overtime, ends the game at once. IsOver is
 * polled: it plays a warning sound once under three seconds left and reports true after gameTime
 * passes gameTypeTime. EndGame records the result, logs analytics and opens a score dialog whose
 * callback (Reset, DrawAction or RetryAction) prepares the next round, the overtime or the retry.
 * Init must run first to zero the scores, flags and round index.
 */
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using System;
using UnityEngine;

public class TimeMode : ModeState
{
    private float startTime;
    public int quarter;
    int score0;
    int score1;
    int CurrentLevel;
    bool isOver = false;
    bool isLastThree = false;
    public override void EndDunk(Actor actor)
    {
        GameManager.Instance.State = GameManager.E_State.Half;
        bool isPlayerWin = false;
        if (actor.teamType == E_TeamType.Player)
        {
            score0++;
            isPlayerWin = true;
        }
        else
        {
            score1++;
            isPlayerWin = false;
        }

        //quarter 0123  real 1234
        if (score0 - score1 > 1)
        {
            if (isPlayerWin)
            {
                CurrentLevel++;
            }
        }
        else
        {
            if (!isPlayerWin)
            {
                CurrentLevel--;
            }
        }
        CurrentLevel = Mathf.Clamp(CurrentLevel, 1, 5);
        (ShellManager.Instance.activeMenu as GameMenu).SetTimeScore(score0, score1);
        // In draw overtime the first point ends the game, so the score dialog for a new possession
        // is skipped.
        if (isDraw)
        {
            EndGame();
            return;
        }
        ShellManager.Instance.ShowDialogScoreInGame(GameManager.Instance.ResetGame, score0, score1);
    }

    public override bool IsOver()
    {
        if (!isDraw)
        {
            // cd is the time left. isLastThree makes the warning play once per round.
            float cd = gameTypeTime - GameManager.Instance.gameTime;
            if (cd < 3&&!isLastThree)
            {
                isLastThree = true;
                AudioManager.Instance.PlaySound(SoundIds.Game_timeOut);
            }
            // isOver keeps this from firing again after EndGame until a dialog callback clears it.
            // During a draw this branch is skipped, so only a score can end the game.
            if (GameManager.Instance.gameTime > gameTypeTime && !isOver)
            {
                return true;
            }
        }
        return false;
    }

    public override bool IsWinner(E_TeamType team)
    {
        return true;
    }

    public override void EndGame()
    {
        isOver = true;
        GameManager.Instance.State = GameManager.E_State.Half;
        // The difference is bucketed for analytics: a draw overtime reports "0" and margins above
        // five report "5+". Example: 9-2 gives "5+", and 4-2 gives "2".
        int diffScore = Mathf.Abs(score0-score1);
        String diff = diffScore.ToString();
        if (isDraw)
        {
            diff = "0";
        }
        else
        {
            if (diffScore>5)
            {
                diff = "5+";
            }
        }
        // Zero experience counts as the player's first match: a guide step is logged and the Tutor
        // flag is set, but only when the scores differ.
        if (LocalDataManager.GetLocalData(LocalDataType.Exp, 0) == 0)
        {
            if (score0 != score1)
            {
                if (score0 > score1)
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
        }
        // On a win the round's scores are stored at the current quarter before it advances, so the
        // arrays are indexed from 0. When quarter reaches gameTypeNum the dialog is told the match
        // is complete and quarter wraps to 0. Example with gameTypeNum 4: the fourth win logs
        // Round4 and then resets quarter to 0.
        if (score0 > score1)
        {
            GameManager.Instance.statusManager.StatusWin(true);
            GameManager.Instance.modeManager.timeModePlayerScore[quarter] = score0;
            GameManager.Instance.modeManager.timeModeEnemyScore[quarter] = score1;
            quarter++;
            GameManager.Instance.statusManager.ResultRound(true);
            GameManager.Instance.lastWinTeamType = E_TeamType.Player;
            if (quarter == gameTypeNum)
            {
                if (LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch, false) == false)
                {
                    LocalDataManager.SetLocalData(LocalDataType.FirstWholeMatch, true);
                }
            }
            ShellManager.Instance.ShowDialogScore(true, quarter == gameTypeNum, Reset, score0, score1, isDraw);
            Platform.FlurryLogEventMap(FlurryTitle.Score, "Round" + quarter + "_Score", "Win_Difference" + diff);

            if (isDraw)
            {
                Platform.FlurryLogEventMap(FlurryTitle.Difficult_Round + quarter, "Difficult" + CurrentLevel, "draw_win");
            }
            else
            {
                Platform.FlurryLogEventMap(FlurryTitle.Difficult_Round + quarter, "Difficult" + CurrentLevel, "win");
            }
            if (quarter == gameTypeNum)
            {
                quarter = 0;
            }
        }
        else if(score0 == score1)
        {
            // A tie does not advance the round or call ResultRound. isDraw stays set through
            // DrawAction, so the restarted play becomes sudden death.
            int currentRound = quarter + 1;
            isDraw = true;
            GameManager.Instance.lastWinTeamType = E_TeamType.Enmey;
            ShellManager.Instance.ShowDialogScore(false, false, DrawAction, score0, score1,false);
            Platform.FlurryLogEventMap(FlurryTitle.Difficult_Round + currentRound, "Difficult" + CurrentLevel, "draw");
        }
        else
        {
            // On a loss quarter is unchanged, so RetryAction replays the same round.
            int currentRound = quarter + 1;
            GameManager.Instance.statusManager.ResultRound(false);
            GameManager.Instance.lastWinTeamType = E_TeamType.Enmey;
            ShellManager.Instance.ShowDialogScore(false, false, RetryAction, score0, score1, isDraw);
            Platform.FlurryLogEventMap(FlurryTitle.Score, "Round" + currentRound + "_Score", "Lose_Difference" + diff);
            if (isDraw)
            {
                Platform.FlurryLogEventMap(FlurryTitle.Difficult_Round + currentRound, "Difficult" + CurrentLevel, "draw_lose");
            }
            else
            {
                Platform.FlurryLogEventMap(FlurryTitle.Difficult_Round + currentRound, "Difficult" + CurrentLevel, "lose");
            }
        }
    }
    void DrawAction()
    {
        isOver = false;
        isLastThree = false;
        // The clock restarts from zero while the scores and isDraw are kept for the overtime.
        GameManager.Instance.gameTime = 0;
        GameManager.Instance.ResetGame();
        // The normal time scale is restored as the next play starts.
        Time.timeScale = 1;
    }
    void RetryAction()
    {
        // The retry clears the draw and starts the clock 20 seconds before the limit, so it lasts
        // 20 seconds. The scores are not zeroed here, so play resumes from the losing score.
        isDraw = false;
        isOver = false;
        isLastThree = false;
        GameManager.Instance.gameTime = this.gameTypeTime - 20;
        GameManager.Instance.ResetGame();
        Time.timeScale = 1;
    }
    private void Reset()
    {
        //init team
        GameManager.Instance.skinIdEnemy = GameManager.Instance.modeManager.GetTimeModeRole();
        GameManager.Instance.GenTeams();

        BgManager.Instance.ChangeColor(LocalDataManager.GetInventoryId(E_InventoryType.Scene), GameManager.Instance.skinIdPlayer, GameManager.Instance.skinIdEnemy);
        //init ball
        GameManager.Instance.shadow.Show();
        GameManager.Instance.ResetGame();
        //fresh ui
        ShellManager.Instance.RefreshGameMenu();

        GameManager.Instance.gameTime = 0;
        score0 = 0;
        score1 = 0;
        (ShellManager.Instance.activeMenu as GameMenu).SetTimeScore(score0, score1);
        Time.timeScale = 1;
        isOver = false;
        isLastThree = false;
        isDraw = false;
    }

    public override void Init()
    {
        GameManager.Instance.gameTime = 0;
        quarter = 0;
        score0 = 0;
        score1 = 0;
        isOver = false;
        isLastThree = false;
        isDraw = false;
        // The starting level comes from GameManager; after that only EndDunk changes it.
        CurrentLevel = GameManager.Instance.GetInitLevel();
        if (LocalDataManager.GetLocalData(LocalDataType.Exp, 0) == 0)
        {
            Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step3Start");
        }
    }

    public override int GetLevel()
    {
        return CurrentLevel;
    }
}
