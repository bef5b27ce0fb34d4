/*
 * Controls the guided tutorial matches, with the shared counter modeManager.tutorNum tracking
 * completed steps. Init reads the counter, logs a start event and sets how many players and
 * enemies take part. EndDunk advances the counter when the player scores and logs the result. It
 * then re-enters the game menu for the next step or, after the final step, picks the enemy role
 * for the timed match and fades to black before re-entering. IsOver is always false, so the
 * tutorial moves on only through EndDunk.
 */
using _Scripts.UI._UIBase;
using _Scripts.UI;
using UnityEngine;

public class TutorialMode : ModeState
{
    /// <summary>
    /// This copy is taken at Init; EndDunk reads and changes the shared counter directly.
    /// </summary>
    int tutorNum;
    public override void EndDunk(Actor actor)
    {
        bool isNextGame = false;
        if (actor.teamType == E_TeamType.Player)
        {
            GameManager.Instance.modeManager.tutorNum++;
            // Version 0 has two steps and finishes when the count reaches 2. Other versions have
            // three steps and finish at 3, and their second step is logged as Step4.
            if (Platform.GetVersion32() == 0)
            {
                if (GameManager.Instance.modeManager.tutorNum >= 2)
                {
                    isNextGame = true;
                    Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step2_Win");
                }
                else
                {
                    Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step1_Win");
                }
            }
            else
            {
                if (GameManager.Instance.modeManager.tutorNum == 3)
                {
                    isNextGame = true;
                    Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step2_Win");
                }
                else if (GameManager.Instance.modeManager.tutorNum == 2)
                {
                    Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step4_Win");
                }
                else
                {
                    Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step1_Win");
                }
            }
            
        }
        else
        {
            // An enemy score does not advance the step, so the same step is replayed.
            Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step2_Fail");
        }
        if (isNextGame)
        {           
            // isStop is set and the enemy role is chosen before the fade, so both are in place
            // when OnEnterGame re-enters the menu.
            GameManager.Instance.isStop = true;
            GameManager.Instance.skinIdEnemy = GameManager.Instance.modeManager.GetTimeModeFirstRole();
            ShellManager.Instance.PlayBlack(OnEnterGame, 1);
            return;
        }
        // Re-entering the game menu restarts play with the updated step count.
        ShellManager.Instance.menuMap[E_MenuType.GameMenu].OnEnter();
    }
    void OnEnterGame()
    {
        ShellManager.Instance.menuMap[E_MenuType.GameMenu].OnEnter();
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

    public override void Init()
    {
        tutorNum = GameManager.Instance.modeManager.tutorNum;
        // Step 0 is always one player against no enemy. The enemy appears at the step counted as
        // Step2.
        if (Platform.GetVersion32() == 0)
        {
            if (tutorNum == 0)
            {
                Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step1Start");
                playerNum = 1;
                enemyNum = 0;
            }
            else
            {
                Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step2Start");
                playerNum = 1;
                enemyNum = 1;
            }
        }
        else
        {
            // In the other version, a tutorNum of 3 or more matches no branch, so playerNum and
            // enemyNum keep their earlier values.
            if (tutorNum == 0)
            {
                Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step1Start");
                playerNum = 1;
                enemyNum = 0;
            }
            else if (tutorNum == 1)
            {
                Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step4Start");
                playerNum = 1;
                enemyNum = 0;
            }
            else if (tutorNum == 2)
            {
                Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "Step2Start");
                playerNum = 1;
                enemyNum = 1;
            }
        }
        
    }
    public override int GetLevel()
    {
        return 1;
    }
}
