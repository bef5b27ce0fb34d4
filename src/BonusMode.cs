/// <summary>
/// Placeholder mode: never ends, reports every team as winner and a fixed level of 1.
/// ModeStateManager does not register it.
/// </summary>
public class BonusMode : GameMode
{

    #region implemented abstract members of ModeState

    public BonusMode()
    {
    }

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
    #endregion
}
