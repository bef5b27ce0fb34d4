/*
 * Base for match modes: six abstract hooks that ModeStateManager calls, plus shared settings for
 * round target, time limit, team sizes of 5 and the overtime flag.
 */
using _Scripts;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using UnityEngine;

public abstract class ModeState 
{
	public abstract void Init();
    public abstract bool IsOver();
    public abstract void EndDunk(Actor actor);
    public abstract bool IsWinner(E_TeamType team);

    public abstract void EndGame();
    public abstract int GetLevel();
    public int gameTypeNum;
    public int gameTypeTime;
    public int playerNum=5;
    public int enemyNum=5;
    public bool isDraw;
}
/// <summary>
/// Normal and GAMEING are aliases with the same value as Game.
/// </summary>
public enum E_ModeStateType
{
    Game,
    Tutorial,
    Time,
    Playoff,
    League,
    Bonus,
    Score,
    Normal = Game,
    GAMEING = Game,

}
