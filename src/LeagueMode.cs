/*
 * Plays a timed match in which score0 counts player dunks and score1 enemy dunks. Each EndDunk
 * adds a point, nudges the difficulty from the score lead, stores that level in the mode manager
 * so the next Init resumes it, and shows a score dialog. The manager polls IsOver and calls
 * EndGame when time runs out; EndGame records a win, loss or draw. A draw sets isDraw and
 * DrawAction restarts the clock at zero for overtime, during which IsOver stays false and the next
 * dunk ends the match through EndGame.
 */
using System;
using _Scripts.CsvDataUtil;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
public class LeagueMode : ModeState
{
    private float startTime;
    /// <summary>
    /// Player points this match; score1 holds enemy points.
    /// </summary>
    private int score0;
    private int score1;
    public LeagueMode()
    {
    }
    /// <summary>
    /// Difficulty 1 to 5, mirrored into modeManager.leagueLevel after every dunk.
    /// </summary>
    int CurrentLevel;
    /// <summary>
    /// Set by EndGame so IsOver stops returning true and EndGame is not called again on later
    /// frames.
    /// </summary>
    bool isOver;
    /// <summary>
    /// Makes the countdown sound play only once per period.
    /// </summary>
    bool isLastThree;
    /// <summary>
    /// Level at Init, used only as an analytics label.
    /// </summary>
    int m_initLevel;
    #region implemented abstract members of ModeState

    public override void EndDunk(Actor actor)
    {
        GameManager.Instance.State = GameManager.E_State.Half;
        bool isWin = false;
        if (actor.teamType == E_TeamType.Player)
        {
            score0++;
            isWin = true;
            GameManager.Instance.lastWinTeamType = E_TeamType.Player;
        }

        else
        {
            score1++;
            isWin = false;
            GameManager.Instance.lastWinTeamType = E_TeamType.Enmey;
        }
        // Lead the player must exceed before a point raises the level; 1 unless the version flag
        // is 1 and the task level is 10 or lower, in which case it comes from the CSV column for
        // the current level, with levels 4 and 5 both using gradient4.
        int gradient = 1;
        if (Platform.GetVersion28() == 1)
        {
            int currentLevel = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
            if (currentLevel <= 10)
            {
                if (CurrentLevel == 1)
                {
                    gradient = CsvUtils.GetLevelChange(currentLevel).gradient1;
                }
                else if (CurrentLevel == 2)
                {
                    gradient = CsvUtils.GetLevelChange(currentLevel).gradient2;

                }
                else if (CurrentLevel == 3)
                {
                    gradient = CsvUtils.GetLevelChange(currentLevel).gradient3;
                }
                else
                {
                    gradient = CsvUtils.GetLevelChange(currentLevel).gradient4;
                }
            }
        }
        // With gradient 1, a player point making it 3-1 (lead 2) raises the level, while an enemy
        // point at a lead of 1 or less lowers it; a player point at a small lead or an enemy point
        // at a big lead leaves it unchanged.
        if (score0 - score1 > gradient)
        {
            if (isWin)
            {
                CurrentLevel++;
            }
        }
        else
        {
            if (!isWin)
            {
                CurrentLevel--;
            }

        }
        CurrentLevel = Mathf.Clamp(CurrentLevel, 1, 5);
        GameManager.Instance.modeManager.leagueLevel = CurrentLevel;
        (ShellManager.Instance.activeMenu as GameMenu).SetTimeScore(score0, score1);
        // In overtime the first point decides the match.
        if (isDraw)
        {
            EndGame();
        }
        else
        {
            ShellManager.Instance.ShowDialogScoreInGame(GameManager.Instance.ResetGame, score0, score1);
        }


    }

    /// <summary>
    /// Never true in overtime. The sound plays once when fewer than 3 seconds remain, and true is
    /// returned once gameTime passes gameTypeTime until EndGame sets isOver.
    /// </summary>
    public override bool IsOver()
    {
        if (!isDraw)
        {
            if (gameTypeTime - GameManager.Instance.gameTime < 3 && !isLastThree)
            {
                isLastThree = true;
                AudioManager.Instance.PlaySound(SoundIds.Game_timeOut);

            }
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

    /// <summary>
    /// Settles the match as a win, a draw or a loss from the two scores and shows the matching
    /// dialog.
    /// </summary>
    public override void EndGame()
    {
        isOver = true;
        GameManager.Instance.State = GameManager.E_State.Half;


        // The first guide step is recorded only for a decisive result, so a draw leaves it
        // pending.
        if (!LocalDataManager.GetLocalData(LocalDataType.FirstGuide, false) && score0 != score1)
        {
            LocalDataManager.SetLocalData(LocalDataType.FirstGuide, true);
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

        if (score0 > score1)
        {

            // Stars equal the winning margin, e.g. 5-2 gives 3.
            GameManager.Instance.leagueStarNum = score0 - score1;
            GameManager.Instance.leagueSceneNum = GameManager.Instance.GetSceneNum();
            GameManager.Instance.leagueScore0 = score0;
            GameManager.Instance.leagueScore1 = score1;
            GameManager.Instance.statusManager.ResultLeague(true, score0 - score1);
            GameManager.Instance.statusManager.StatusScene();
            GameManager.Instance.statusManager.StatusTaskScore(score0, score1);
            GameManager.Instance.modeManager.leagueNum++;
            // leagueNum counts consecutive league wins; the fourth resets it and sets leagueLevel
            // to -1 so the next Init reseeds the level from GameManager.
            if (GameManager.Instance.modeManager.leagueNum == 4)
            {
                GameManager.Instance.modeManager.leagueNum = 0;
                GameManager.Instance.modeManager.leagueLevel = -1;
            }
            GameManager.Instance.modeManager.leagueGameNum++;
            ShellManager.Instance.ShowDialogScore1(true, null, score0, score1, isDraw);
            GameManager.Instance.lastWinTeamType = E_TeamType.Player;

            if (!LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch, false))
            {
                LocalDataManager.SetLocalData(LocalDataType.FirstWholeMatch, true);
            }

            int level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
            if (level < 500)
            {
                // Analytics bucket is the task level divided by 50, so level 137 logs under bucket
                // 2 with label 136.
                Platform.FlurryLogEventMap(FlurryTitle.Level + (level / 50).ToString(), FlurryEvent.LevelWin, (level - 1).ToString());
            }


            // Margin is capped at 10 for the analytics label.
            int num = score0 - score1;
            if (num > 10)
            {
                num = 10;
            }
            Platform.FlurryLogEventMap(FlurryTitle.Difficulty, FlurryEvent.Difficult + m_initLevel, "win" + num);
        }
        else if (score0 == score1)
        {
            // A tie starts overtime through the DrawAction callback instead of ending the match.
            isDraw = true;
            GameManager.Instance.lastWinTeamType = E_TeamType.Enmey;
            ShellManager.Instance.ShowDialogScore1(false, DrawAction, score0, score1, false);

        }
        else
        {
            GameManager.Instance.statusManager.ResultLeague(false, 0);
            // A loss clears the win streak and the carried level, so the next Init reseeds from
            // GameManager.
            GameManager.Instance.modeManager.leagueLevel = -1;
            GameManager.Instance.modeManager.leagueNum = 0;
            GameManager.Instance.modeManager.leagueGameNum++;
            GameManager.Instance.lastWinTeamType = E_TeamType.Enmey;

            ShellManager.Instance.ShowDialogScore1(false, RetryAction, score0, score1, isDraw);


            int level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
            if (level < 500)
            {
                Platform.FlurryLogEventMap(FlurryTitle.Level + (level / 50).ToString(), FlurryEvent.LevelFail, level.ToString());
            }
            int num = score1 - score0;
            if (num > 10)
            {
                num = 10;
            }
            Platform.FlurryLogEventMap(FlurryTitle.Difficulty, FlurryEvent.Difficult + m_initLevel, "fail" + num);
        }



    }

    /// <summary>
    /// Restarts the clock at 0; because isDraw stays set, GetTime counts up with a "+" prefix and
    /// only the next dunk ends the match.
    /// </summary>
    private void DrawAction()
    {
        isOver = false;
        isLastThree = false;
        GameManager.Instance.gameTime = 0;
        GameManager.Instance.ResetGame();
        Time.timeScale = 1f;
    }
    /// <summary>
    /// Clears overtime, drops the level to 1 and sets the clock so 20 seconds remain; with a
    /// 60-second limit, gameTime becomes 40.
    /// </summary>
    private void RetryAction()
    {
        isDraw = false;
        isOver = false;
        isLastThree = false;
        CurrentLevel = 1;
        GameManager.Instance.modeManager.leagueLevel = CurrentLevel;
        GameManager.Instance.gameTime = gameTypeTime - 20;
        GameManager.Instance.ResetGame();
        Time.timeScale = 1f;
    }
    /// <summary>
    /// Zeroes the scores and flags, then resumes the stored league level or, when it is -1, takes
    /// GameManager's initial level.
    /// </summary>
    public override void Init()
    {
        GameManager.Instance.gameTime = 0;
        score0 = 0;
        score1 = 0;
        isOver = false;
        isLastThree = false;
        isDraw = false;
        if (GameManager.Instance.modeManager.leagueLevel == -1)
        {
            CurrentLevel = GameManager.Instance.GetInitLevel();
        }
        else
        {
            CurrentLevel = GameManager.Instance.modeManager.leagueLevel;
        }
        m_initLevel = CurrentLevel;
        if (LocalDataManager.GetLocalData(LocalDataType.Exp, 0) == 0)
        {
            Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step3Start");
        }

        // Stores the current league rank, league exp and money on GameManager before the match
        // starts.
        GameManager.Instance.fakeRankManager.oldRank = GameManager.Instance.fakeRankManager.GetLeagueRank();
        GameManager.Instance.leagueExp = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0);
        GameManager.Instance.leagueMoney = LocalDataManager.GetLocalData(LocalDataType.Money, 0);

        int level1 = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
        if (level1 < 500)
        {
            Platform.FlurryLogEventMap(FlurryTitle.Level + (level1 / 50).ToString(), FlurryEvent.LevelStart, level1.ToString());
        }
        Platform.FlurryLogEventMap(FlurryTitle.Difficulty, FlurryEvent.Difficult + m_initLevel, "Start");


        int level = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
        Platform.FlurryLogEventMap(FlurryTitle.League, FlurryEvent.LevelNum, level.ToString());

    }
    #endregion
    public override int GetLevel()
    {
        return CurrentLevel;
    }
}
