/*
 * Builds a local leaderboard and a league table from stored player data, with no server involved.
 * Init splits the name asset and calls GetRankList with the number of refresh periods since the
 * stored rank time. GetRankList fills 10000 entries: the id stored as RankFirst takes the player's
 * Exp, and GetNum gives every other id a score from its rank and that period count. The list is
 * cached and rebuilt only when the period changes, and only re-sorted when the player's score
 * changes. The league methods save a start time and random opponent flags, names and icons.
 * Opponent scores are a base value from CsvUtils that grows with hours elapsed, up to a cap.
 */
using UnityEngine;
using _Scripts.CsvDataUtil;
using System.Collections.Generic;
using System;
using _Scripts.CsvData;
using _Scripts.UI._UIBase;

public class FakeRankManager : MonoBehaviour
{
    /// <summary>
    /// With factNum, scrambles large ids into five-digit guest suffixes in GetNameNum.
    /// </summary>
    private int primeNum = 99991;
	private int factNum = 3919;

	private List<RankNode> nodeList = new List<RankNode>();

	public TextAsset asset;

	string[] playerName;

	int playerId;

	private int preTime = -1;
	private int preScore = -1;

	[NonSerialized]
	public int oldRank;

	/// <summary>
	/// Holds each integer from -10 to 15 once, the same 26 values GetFakeRandArry shuffles and
	/// logs. A full pass through it adds 65.
	/// </summary>
	int[] fakeArry = new int[] { -5, 6, -9, 12, 11, -4, -1, 9, 5, -2, -8, 8, 13, 0, -10, 14, -6, 10, 2, 7, -7, 4, 1, -3, 15, 3 };

	string randomName;

	[NonSerialized]
	public bool isInitName;

	[NonSerialized]
	public int rankId;

	public void Init()
	{

		playerName = asset.text.Split(',');


		playerId = LocalDataManager.GetLocalData(LocalDataType.RankFirst, 0);

		// Counts whole refresh periods between now and the stored RankTime; this count is the time
		// argument of GetRankList and GetNum.
		int rankTime = (int)(DateTime.Now.Ticks / HelpUtil.rankRefreshTime) - LocalDataManager.GetLocalData(LocalDataType.RankTime, 0);
		GetRankList(rankTime);

	}

	public string GetNameById(int id)
	{
		int count = LocalDataManager.GetLocalData(LocalDataType.RankNameIndex, 0);

		// Ids up to the name count map to an asset name rotated by the stored RankNameIndex. An id
		// equal to the count still works, because of the modulo.
		if (id <= playerName.Length)
			return playerName[(id + count) % playerName.Length];
		else if (id == playerId)
			return LocalDataManager.GetLocalData(LocalDataType.PlayerName, "Player");
		else
			return "Guest_" + GetNameNum(id);
	}

	public string GetFakeName(int index,int id)
	{
		int count = LocalDataManager.GetLocalData(LocalDataType.RankNameIndex, 0);


		// Names, flags and icons share the formula (id + count * index) mod size, so one index/id
		// pair always yields the same entry until RankNameIndex changes.
		return playerName[(id + count * index) % playerName.Length];
	}

	public int GetFakeFlag(int index, int id)
	{
		int count = LocalDataManager.GetLocalData(LocalDataType.RankNameIndex, 0);

		return (id + count * index) % HelpUtil.flagNum;
	}

	public int GetFakeIcon(int index, int id)
	{
		int count = LocalDataManager.GetLocalData(LocalDataType.RankNameIndex, 0);
		return (id + count * index) % HelpUtil.iconNum;
	}

	private string GetNameNum(int id)
	{
		string num = "00000";

		// For example, id 10001 gives 10001 * 3919 = 39193919, and mod 99991 that is 97438, shown
		// as "97438". Ids up to 10000 stay within int range.
		return (id * factNum % primeNum).ToString(num);
	}

	public string GetRandomName()
	{
		if (!isInitName)
		{
			isInitName = true;

			int playerScore = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
			var node = CsvUtils.GetRankByScore(playerScore);

			// Offsets the rank row for the player's Exp by -3 to 3, since the upper bound is
			// exclusive, then clamps the result to 1..21. The name and rankId are drawn once and
			// reused while isInitName stays true.
			rankId = node.id + UnityEngine.Random.Range(-3, 4);
			rankId = Mathf.Clamp(rankId, 1, 21);

			randomName = playerName[UnityEngine.Random.Range(0, playerName.Length)];
			return randomName;
		}
		else
		{
			return randomName;
		}
	}

	public string GetRdName()
	{
		return playerName[UnityEngine.Random.Range(0, playerName.Length)];
	}

    /// <summary>
    /// 获取角色头像
    /// </summary>
    /// <param name="roleId"></param>
    /// <returns></returns>
    public string GetRoleIcon(int roleId)
    {
        // Role ids 1 and 3 trade places before the offset: role 1 gives "touxiang9", role 2 gives
        // "touxiang8" and role 3 gives "touxiang7".
        if (roleId == 1) {
            roleId = 3;
        } else if (roleId == 3) {
            roleId = 1;
        }

        int num = roleId + 6;

		return "touxiang" + num;
    }

	public string getIconById(int id)
	{
		int rd = 1;
		
		// With rd at 1 this is id mod 20: id 45 gives "touxiang5", and multiples of 20 get
		// "gongongtouxiang" unless the id is the player's.
		int num = id * rd % 20;

		if (id == playerId)
		{
			return GetRoleIcon(LocalDataManager.GetInventoryId(E_InventoryType.Role));
		}
		else if (num == 0)
		{
			return "gongongtouxiang";
		}
		else
		{
			return "touxiang" + num;
		}
	}

	public List<RankNode> GetRankList(int time)
	{

		int score = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);

		// A new period rebuilds all 10000 entries and sorts them. In the same period, a changed
		// score replaces only the player's entry and then re-sorts. If neither changed, the list
		// from the last call is returned as it is.
		if (preTime != time)
		{
			nodeList.Clear();

			for (int i = 1; i <= 10000; i++)
			{
				int fakeScore = 0;

				if (i == LocalDataManager.GetLocalData(LocalDataType.RankFirst, 0))
				{
					fakeScore = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
				}
				else
				{
					fakeScore = GetNum(i, time);
				}

				RankNode node = new RankNode();
				node.score = fakeScore;
				node.id = i;
				nodeList.Add(node);
			}
		}
		else
		{
			if (preScore != score)
			{
				for (int i = 0; i < nodeList.Count; i++)
				{
					if (nodeList[i].id == playerId)
					{
						nodeList.RemoveAt(i);
						RankNode node = new RankNode();
						node.score = score;
						node.id = playerId;
						nodeList.Add(node);
						break;
					}
				}
			}
			else
			{
				return nodeList;
			}
		}

		// Orders by score from high to low and breaks ties by lower id, so equal scores keep a
		// stable order from call to call.
		nodeList.Sort(delegate (RankNode node1, RankNode node2)
		{
			if (node1.score < node2.score)
				return 1;
			else if (node1.score > node2.score)
				return -1;
			else
			{
				if (node1.id > node2.id)
				{
					return 1;
				}
				else if (node1.id < node2.id)
				{
					return -1;
				}
				else
				{
					return 0;
				}
			}
		});

		// Saved only after a rebuild or re-sort, so the next call with the same time and score
		// takes the early return.
		preTime = time;
		preScore = score;

		return nodeList;
	}


	private int GetNum(int rank, int time)
	{
		if (time < 0)
		{
			time = 0;
		}

		// The base falls from 2999 at rank 1, to 750 at rank 5000, to 0 at rank 10000, since the
		// curve's minimum sits at rank 10000.
		int sc = (int)(0.00003f * rank * rank - 0.6f * rank + 3000.0f);
		if (time >= 30)
		{
			// Each full block of 30 periods adds 75 points; the leftover periods then add one
			// fakeArry entry each, stepping through the array.
			sc += (int)(time / 30 * 30 * 2.5f);
			time %= 30;
		}

		// For example, rank 3 with time 65 gets 150 from the blocks, then fakeArry[3], [4], [5],
		// [6] and [7] for the 5 leftover periods.
		for (int i = 0; i < time; i++)
		{
			sc += fakeArry[(rank + i) % fakeArry.Length];
		}

		return sc;
	}

	public int GetPlayerRank()
	{
		for (int i = 0; i < nodeList.Count; i++)
		{
			if (nodeList[i].id == playerId)
			{
				return i + 1;
			}
		}

		// Falls back to rank 1 when the player's id is not in the list, for example before any
		// list was built.
		return 1;
	}


	private void GetFakeRandArry()
	{
		List<int> arry = new List<int>();

		for (int i = -10; i <= 15; i++)
		{
			arry.Add(i);
		}

		for (int i = 0; i < 1000; i++)
		{
			int index1 = UnityEngine.Random.Range(0, arry.Count);
			int index2 = UnityEngine.Random.Range(0, arry.Count);
			int temp = arry[index1];
			arry[index1] = arry[index2];
			arry[index2] = temp;
		}

		string str = string.Empty;

		for (int i = 0; i < arry.Count; i++)
		{
			str = str + arry[i] + ",";
		}

		Debug.Log(str);
	}

    #region 联赛

	public void InitLeague()
	{
		long leagueTime = LocalDataManager.GetLocalDataLong(LocalDataType.LeagueTime);

		// Returns while the saved start lies in the same leagueRefreshTime period as now, so the
		// reset below runs at most once per period.
		if(leagueTime / HelpUtil.leagueRefreshTime == System.DateTime.Now.Ticks / HelpUtil.leagueRefreshTime)
		{
			return;
		}

		//第一次
		if(leagueTime == 0)
		{
			LocalDataManager.SetLocalData(LocalDataType.LeagueLevel, 1);
		}

		else
		{
			int playerLeague = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel,1);
			// The rank and reward are read before LeagueTime, LeagueExp and LeagueLevel are
			// overwritten below, because GetLeagueRank reads all three.
			var leagueRank = GetLeagueRank();

			int reward = CsvUtils.GetLeagueReward(playerLeague, leagueRank);

			// The player drops back to level 1 whatever the reward.
			LocalDataManager.SetLocalData(LocalDataType.LeagueLevel, 1);

			if (reward > 0)
			{
				ShellManager.Instance.ShowDialogRankRewardNew(true,playerLeague, reward);
			}

		}

		Platform.FlurryLogEventMap(FlurryTitle.League, FlurryEvent.PlayerNum, "1");
		Platform.FlurryLogEventMap(FlurryTitle.League, FlurryEvent.Day + "1", "1");


		// Starts a new league clock from now, which GetCurrentLeagueScore uses for opponent
		// growth, and clears the player's league score.
		LocalDataManager.SetLocalDataLong(LocalDataType.LeagueTime, System.DateTime.Now.Ticks);
		LocalDataManager.SetLocalData(LocalDataType.LeagueExp, 0);

		int[] flags = new int[HelpUtil.leagueNumNew];
		int[] names = new int[HelpUtil.leagueNumNew];
		int[] icons = new int[HelpUtil.leagueNumNew];

		// Each opponent slot gets an independent random flag, name index and icon index, stored as
		// parallel arrays.
		for(int i=0;i< HelpUtil.leagueNumNew;i++)
		{
			flags[i] = UnityEngine.Random.Range(0, HelpUtil.flagNum);
			names[i] = UnityEngine.Random.Range(0, playerName.Length);
			icons[i] = UnityEngine.Random.Range(0, HelpUtil.iconNum);
		}

		LocalDataManager.SetIntArray(LocalDataType.LeagueFlag, flags);
		LocalDataManager.SetIntArray(LocalDataType.LeagueName, names);
		LocalDataManager.SetIntArray(LocalDataType.LeagueIcon, icons);
	}

	public void InitNewLeague()
	{
		int playerLeague = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
		// Level 7 is the top; above it the method does nothing, and the clamp keeps the new level
		// within 1 to 7.
		if(playerLeague == 7)
		{
			return;
		}

		int nowLeague = Mathf.Clamp(playerLeague + 1, 1, 7);

		Platform.FlurryLogEventMap(FlurryTitle.League, FlurryEvent.PlayerNum, nowLeague.ToString());

		long leagueDayNum = LocalDataManager.GetLocalDataLong(LocalDataType.LeagueTime);
		// Counts days since the stored LeagueTime, starting at 1, and clamps to 1..3, for example
		// 1 on the start day. LeagueTime itself is not reset, so opponent growth continues from
		// the old start.
		int day = (int)((DateTime.Now.Ticks / HelpUtil.dayTime) - (leagueDayNum / HelpUtil.dayTime) + 1);
		day = Mathf.Clamp(day, 1, 3);

		Platform.FlurryLogEventMap(FlurryTitle.League, FlurryEvent.Day + day.ToString(), nowLeague.ToString());

		LocalDataManager.SetLocalData(LocalDataType.LeagueLevel, nowLeague);
		LocalDataManager.SetLocalData(LocalDataType.LeagueExp, 0);

		int[] flags = new int[HelpUtil.leagueNumNew];
		int[] names = new int[HelpUtil.leagueNumNew];
		int[] icons = new int[HelpUtil.leagueNumNew];

		for (int i = 0; i < HelpUtil.leagueNumNew; i++)
		{
			flags[i] = UnityEngine.Random.Range(0, HelpUtil.flagNum);
			names[i] = UnityEngine.Random.Range(0, playerName.Length);
			icons[i] = UnityEngine.Random.Range(0, HelpUtil.iconNum);
		} 

		LocalDataManager.SetIntArray(LocalDataType.LeagueFlag, flags);
		LocalDataManager.SetIntArray(LocalDataType.LeagueName, names);
		LocalDataManager.SetIntArray(LocalDataType.LeagueIcon, icons);
	}

	public int GetLeagueRank()
	{
		
		int lastNum = HelpUtil.leagueNumNew;

		int playerLeague = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel,1);
		int playerScore = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0);

		// Returns the first slot, from 1 up, whose current score the player's LeagueExp matches or
		// beats. Beating none gives leagueNumNew + 1.
		for(int i=1;i<=lastNum;i++)
		{
			int num = GetCurrentLeagueScore(i);

			if(playerScore >= num)
			{
				return i;
			}
		}
		
		return lastNum + 1;
	}

	public int GetCurrentLeagueScore(int index)
	{

		long leagueTime = LocalDataManager.GetLocalDataLong(LocalDataType.LeagueTime);
		int playerLeague = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
		LeagueConfigNew config = CsvUtils.GetLeagueConfigNew(playerLeague);
		int baseScoreLeague = CsvUtils.GetLeagueScore(playerLeague, index);
		// Elapsed ticks are divided by hourTime and then by growCycle, both whole-number
		// divisions. With growCycle 2, integral 10 and upperlimit 50, 7 elapsed units add 30 and
		// 20 units are capped at 50.
		int increase = (int)((DateTime.Now.Ticks - leagueTime) / HelpUtil.hourTime / config.growCycle);


		int temp = 0;

		temp = increase * config.integral;

		temp = Mathf.Min(temp, config.upperlimit);

		return baseScoreLeague + temp;
	}

	/// <summary>
	/// Same growth as GetCurrentLeagueScore, but for a given level rather than the player's stored
	/// level.
	/// </summary>
	public int GetOtherLeagueScore(int level, int index)
	{
		long leagueTime = LocalDataManager.GetLocalDataLong(LocalDataType.LeagueTime);
		LeagueConfigNew config = CsvUtils.GetLeagueConfigNew(level);
		int baseScoreLeague = CsvUtils.GetLeagueScore(level, index);
		int increase = (int)((DateTime.Now.Ticks - leagueTime) / HelpUtil.hourTime / config.growCycle);


		int temp = 0;

		temp = increase * config.integral;

		temp = Mathf.Min(temp, config.upperlimit);

		return baseScoreLeague + temp;
	}

	public int GetNextLeagueRank()
	{
		int playerLeague = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);

		LeagueConfig config = CsvUtils.GetLeagueConfig(playerLeague);

		int rank = GetLeagueRank();

		// For example, with promotionZone 3 and relegationZone 5, ranks 1 to 3 move up a level,
		// ranks 4 to 8 stay and rank 9 or worse moves down. The result is not clamped.
		if (rank <= config.promotionZone)
        {
			return playerLeague + 1;
        }
        else if(rank <= (config.promotionZone + config.relegationZone))
        {
			return playerLeague;
        }
        else
        {
			return playerLeague - 1;
        }
	}


    #endregion
}
