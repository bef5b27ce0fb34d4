/*
 * Acts as a placeholder mode: it never ends on its own, reports every team as the winner, ignores
 * dunks and game end, and always reports level 1.
 */
using UnityEngine;
using _Scripts.UI._UIBase;
using _Scripts.UI;

public class PlayoffMode : ModeState
{
    public override void EndDunk(Actor actor)
    {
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

    }

    public override int GetLevel()
    {
        return 1;
    }
}
