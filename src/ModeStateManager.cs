/*
 * Unity component that creates one instance of each registered mode in Start and forwards
 * GameManager's exit-dunk event to the current mode. Init must run before any dunk ends, because
 * only Init sets current and EndDunk uses it without a check. Each frame Update asks the current
 * mode whether it is over and, if so, calls EndGame. It also builds four-entry time-mode rosters
 * that the quarter of a TimeMode selects from, and formats the match clock.
 */
using System;
using System.Collections.Generic;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;

public class ModeStateManager : MonoBehaviour
{
    [NonSerialized]
    public E_ModeStateType type;
    Dictionary<E_ModeStateType, ModeState> modeMap;
    ModeState current;
   
    [NonSerialized]
    public int tutorNum;
    [NonSerialized]
    public int leagueNum;
    [NonSerialized]
    public int leagueGameNum;
    /// <summary>
    /// Guards Init so the mode is chosen only once.
    /// </summary>
    public bool isInit;
    [NonSerialized]
    public int enemyflagNum;
    [NonSerialized]
    public int[] timeModePlayerScore;
    [NonSerialized]
    public int[] timeModeEnemyScore;
    [NonSerialized]
    public int[] timeModeRank;
    string[] timeModeName;
    /// <summary>
    /// League time limit in seconds, copied to gameTypeTime by Init.
    /// </summary>
    int timeLen = 60;
    [NonSerialized]
    public int[] timeModeRole;
    /// <summary>
    /// -1 means no carried level, so LeagueMode.Init takes GameManager's initial level.
    /// </summary>
    [NonSerialized]
    public int leagueLevel = -1;
    void Start()
    {

        modeMap = new Dictionary<E_ModeStateType, ModeState>();
        modeMap.Add(E_ModeStateType.Game, new GameMode());
        modeMap.Add(E_ModeStateType.Time, new TimeMode());
        modeMap.Add(E_ModeStateType.Playoff, new PlayoffMode());
        modeMap.Add(E_ModeStateType.Tutorial, new TutorialMode());
        modeMap.Add(E_ModeStateType.League, new LeagueMode());
        GameManager.Instance.OnExitDunkAction += EndDunk;
        type = E_ModeStateType.League;

    }



    private void EndDunk(Actor actor)
    {
        current.EndDunk(actor);
    }
    void Update()
    {
        if (current != null)
        {
            // Ending is checked only while no dunk is in progress, so time running out during a
            // dunk waits until the dunk finishes.
            if (!Ball.Instance.isDunk && current.IsOver())
            {
                current.EndGame();
            }

        }
    }
    /// <summary>
    /// Returns 1 before Init has chosen a mode; GetEnemyNum and GetLevel do the same.
    /// </summary>
    public int GetPlayerNum()
    {
        if (current == null)
        {
            return 1;
        }
        return current.playerNum;
    }
    public int GetEnemyNum()
    {
        if (current == null)
        {
            return 1;
        }

        return current.enemyNum;
    }
    public int GetLevel()
    {
        if (current == null)
        {
            return 1;
        }
        return current.GetLevel();
    }
    public void Init()
    {

        if (isInit)
        {
            return;
        }
        isInit = true;
        // The tutorial is chosen while the Tutor flag is unset and fewer than 2 tutorial rounds
        // are counted, or fewer than 3 when the version flag is 1; otherwise League with the
        // 60-second limit.
        int onlyLeagueNum = 2;
        if (Platform.GetVersion32() == 1)
        {
            onlyLeagueNum = 3;
        }
        if (!LocalDataManager.GetLocalData(LocalDataType.Tutor, false) && GameManager.Instance.modeManager.tutorNum < onlyLeagueNum)
        {
            type = E_ModeStateType.Tutorial;
            current = modeMap[type];
            current.gameTypeNum = tutorNum;
        }
        else
        {
            type = E_ModeStateType.League;
            current = modeMap[type];
            current.gameTypeTime = timeLen;

        }
        current.Init();
    }
    /// <summary>
    /// Builds four opponents: each rank is the player's rank id from exp plus a random -3 to 3,
    /// clamped to 1 to 21, and each role is derived from the previous one, the first from lastId.
    /// </summary>
    public void InitTimeMode(int lastId = -1)
    {
        int exp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
        Rank cur = CsvUtils.GetRankByScore(exp);
        timeModeRank = new int[4];
        timeModeName = new string[4];
        timeModeRole = new int[4];
        timeModePlayerScore = new int[4];
        timeModeEnemyScore = new int[4];
        int skinRoleId = LocalDataManager.GetLocalData(LocalDataType.RoleId, 0);
        for (int i = 0; i < 4; i++)
        {
            timeModeRank[i] = cur.id + UnityEngine.Random.Range(-3, 4);
            timeModeRank[i] = Mathf.Clamp(timeModeRank[i], 1, 21);
            timeModeName[i] = GameManager.Instance.fakeRankManager.GetRdName();
            if (i == 0)
            {
                timeModeRole[i] = CsvUtils.GetEnmeyNum(skinRoleId, lastId);
            }
            else
            {
                timeModeRole[i] = CsvUtils.GetEnmeyNum(skinRoleId, timeModeRole[i - 1]);

            }
        }
        enemyflagNum = UnityEngine.Random.Range(0, HelpUtil.flagNum);

    }
    public int GetTimeModeQuarter()
    {
        return (current as TimeMode).quarter;
    }
    /// <summary>
    /// Falls back to entry 0 before Init or outside TimeMode; otherwise the quarter indexes the
    /// arrays, so InitTimeMode must have run and the quarter must be 0 to 3.
    /// </summary>
    public int GetTimeModeRole()
    {
        if (!isInit || !(current is TimeMode))
        {
            return timeModeRole[0];
        }
        return timeModeRole[(current as TimeMode).quarter];
    }
    public int GetTimeModeFirstRole()
    {
        return timeModeRole[0];
    }
    public string GetTimeModeName()
    {
        if (!isInit || !(current is TimeMode))
        {
            return timeModeName[0];
        }
        return timeModeName[(current as TimeMode).quarter];
    }
    public int GetTimeModeRank()
    {
        if (!isInit || !(current is TimeMode))
        {
            return timeModeRank[0];
        }
        return timeModeRank[(current as TimeMode).quarter];
    }
    /// <summary>
    /// Shows remaining time, or elapsed overtime with a "+" prefix, scaled by 1.5: 20 seconds left
    /// shows "00:30" and 50 seconds shows "01:15"; time past the limit shows "00:00".
    /// </summary>
    public string GetTime()
    {
        float time;
        if (current.isDraw)
        {
            time = GameManager.Instance.gameTime;
        }
        else
        {
            time = current.gameTypeTime - GameManager.Instance.gameTime;
            if (time < 0)
            {
                time = 0;
            }
        }
        time *= 1.5f;
        int m = (int)time / 60;
        int s = (int)time % 60;
        if (current.isDraw)
        {
            return "+" + m.ToString("00") + ":" + s.ToString("00");

        }
        else
        {
            return m.ToString("00") + ":" + s.ToString("00");

        }
    }
    /// <summary>
    /// These three calls require current to be a GameMode; otherwise the as-cast yields null and
    /// the call throws NullReferenceException.
    /// </summary>
    public int GetGameNum()
    {
        return (current as GameMode).GetGameNum();

    }

    public int GetPreGameNum()
    {
        return (current as GameMode).GetPreGameNum();

    }
    public int GetPreLevel()
    {
        return (current as GameMode).GetPreLevel();

    }
}
