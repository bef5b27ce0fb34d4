using System.Collections.Generic;
using System.Linq;
using _Scripts.CsvData;
using UnityEngine;

namespace _Scripts.CsvDataUtil
{
	/// <summary>
	/// Lookups over the loaded tables and the saved data. Load must run before any other member.
	/// An unlockType cell is {E_UnlockType, amount}; -1 means no stat or price unlock (the base
	/// item, a level video, a chest or the arena progress unlocks it).
	/// </summary>
	public static class CsvUtils
	{
		private static Csv csv;

		public static void Load(Csv _csv)
		{
			csv = _csv;
		}

		/// <summary>
		/// A new player owns and wears the Global base role, ball and court. GetKey starts false,
		/// since the one-argument GetLocalData reads a missing key as true.
		/// </summary>
		public static void InitFirst()
		{
			Global global = GlobalCsv.Get();
			LocalDataManager.SetInventoryFlag(E_InventoryType.Role, global.baseRoleID, false);
			LocalDataManager.SetInventoryId(E_InventoryType.Role, global.baseRoleID);
			LocalDataManager.SetInventoryFlag(E_InventoryType.Ball, global.baseBallID, false);
			LocalDataManager.SetInventoryId(E_InventoryType.Ball, global.baseBallID);
			LocalDataManager.SetInventoryFlag(E_InventoryType.Scene, global.baseSceneID, false);
			LocalDataManager.SetInventoryId(E_InventoryType.Scene, global.baseSceneID);
			LocalDataManager.SetLocalData(LocalDataType.GetKey, false);
		}

		public static BasicRole GetRole(int id)
		{
			return csv.GetBasicRole(id);
		}

		public static BasicBall GetBall(int id)
		{
			return csv.GetBasicBall(id);
		}

		public static string GetBallFxName(int ballId)
		{
			return "Fx/trail_" + GetBall(ballId).resource;
		}

		public static Dunk GetDunk(int id)
		{
			return csv.GetDunk(id);
		}

		/// <summary>
		/// The lens row whose area (centre areaPosition x/z, areaWidth along x, areaLength along z)
		/// holds pos; the first row when none does.
		/// </summary>
		public static DunkLens GetDunkCamera(Vector3 pos)
		{
			DunkLens first = null;
			foreach (int key in csv.KeysOfDunkLens())
			{
				DunkLens lens = csv.GetDunkLens(key);
				if (first == null)
				{
					first = lens;
				}
				if (Mathf.Abs(pos.x - lens.areaPosition[0]) <= lens.areaWidth / 2
					&& Mathf.Abs(pos.z - lens.areaPosition[1]) <= lens.areaLength / 2)
				{
					return lens;
				}
			}
			return first;
		}

		public static Team GetTeam(int teamId, int teamPlayerId)
		{
			foreach (int key in csv.KeysOfTeam())
			{
				Team team = csv.GetTeam(key);
				if (team.teamID == teamId && team.teamPlayerID == teamPlayerId)
				{
					return team;
				}
			}
			return null;
		}

		public static RoleAttri GetRoleAttri(int id)
		{
			return csv.GetRoleAttri(id);
		}

		public static RoleActionAttri GetRoleActionAttri(int id)
		{
			return csv.GetRoleActionAttri(id);
		}

		public static LevelChange GetLevelChange(int id)
		{
			return csv.GetLevelChange(id);
		}

		public static Rank GetRank(int id)
		{
			return csv.GetRank(id);
		}

		/// <summary>
		/// The highest rank whose rankExp is reached; the lowest rank below every threshold.
		/// </summary>
		public static Rank GetRankByScore(int exp)
		{
			Rank result = null;
			Rank lowest = null;
			foreach (int key in csv.KeysOfRank())
			{
				Rank rank = csv.GetRank(key);
				if (lowest == null || rank.rankExp < lowest.rankExp)
				{
					lowest = rank;
				}
				if (rank.rankExp <= exp && (result == null || rank.rankExp > result.rankExp))
				{
					result = rank;
				}
			}
			return result ?? lowest;
		}

		public static LeagueConfig GetLeagueConfig(int level)
		{
			return csv.GetLeagueConfig(level);
		}

		public static LeagueConfigNew GetLeagueConfigNew(int level)
		{
			return csv.GetLeagueConfigNew(level);
		}

		/// <summary>
		/// Season reward for finishing at rank in league level 1..7 (bronze..king); 0 for a rank
		/// the table does not list.
		/// </summary>
		public static int GetLeagueReward(int level, int rank)
		{
			LeagueNew row = csv.GetLeagueNew(rank);
			if (row == null)
			{
				return 0;
			}
			switch (level)
			{
				case 1: return row.rewardbronze;
				case 2: return row.rewardsilver;
				case 3: return row.rewardgold;
				case 4: return row.rewardplatinum;
				case 5: return row.rewarddiamond;
				case 6: return row.rewardmaster;
				default: return row.rewardchallenger;
			}
		}

		/// <summary>
		/// Base score of the opponent at rank index in league level 1..7, before time growth.
		/// </summary>
		public static int GetLeagueScore(int level, int index)
		{
			LeagueNew row = csv.GetLeagueNew(index);
			if (row == null)
			{
				return 0;
			}
			switch (level)
			{
				case 1: return row.Scorebronze;
				case 2: return row.Scoresilver;
				case 3: return row.Scoregold;
				case 4: return row.Scoreplatinum;
				case 5: return row.Scorediamond;
				case 6: return row.Scoremaster;
				default: return row.Scorechallenger;
			}
		}

		public static List<int> GetInventoryKey(E_InventoryType type)
		{
			if (type == E_InventoryType.Ball)
			{
				return new List<int>(csv.KeysOfBasicBall());
			}
			else if (type == E_InventoryType.Role)
			{
				return new List<int>(csv.KeysOfBasicRole());
			}
			return new List<int>(csv.KeysOfBasicScene());
		}

		private static int[] GetUnlock(E_InventoryType type, int id)
		{
			if (type == E_InventoryType.Ball)
			{
				return csv.GetBasicBall(id).unlockType;
			}
			else if (type == E_InventoryType.Role)
			{
				return csv.GetBasicRole(id).unlockType;
			}
			return csv.GetBasicScene(id).unlockType;
		}

		public static int GetUnlockType(E_InventoryType type, int id)
		{
			return GetUnlock(type, id)[0];
		}

		public static int GetUnlockNum(E_InventoryType type, int id)
		{
			return GetUnlock(type, id)[1];
		}

		/// <summary>
		/// Arena progress: courts with an unlockNumber are won in table order, loop n needing the
		/// n-th court's unlockNumber levels (the last one for later loops).
		/// </summary>
		public static int GetProgressMax(int loopNum)
		{
			List<int> nums = new List<int>();
			foreach (int key in csv.KeysOfBasicScene())
			{
				if (csv.GetBasicScene(key).unlockNumber > 0)
				{
					nums.Add(csv.GetBasicScene(key).unlockNumber);
				}
			}
			return nums[Mathf.Clamp(loopNum, 0, nums.Count - 1)];
		}

		/// <summary>
		/// The first progress court not owned, or -1 when every one is owned.
		/// </summary>
		public static int GetInitAdScene()
		{
			return csv.KeysOfBasicScene().Where(key => csv.GetBasicScene(key).unlockNumber > 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Scene, key)).DefaultIfEmpty(-1).First();
		}

		public static int GetLevelVideoRole(int level)
		{
			return csv.KeysOfBasicRole().FirstOrDefault(key => level > 0 && csv.GetBasicRole(key).videoUnlock == level);
		}

		public static int GetLevelVideoBall(int level)
		{
			return csv.KeysOfBasicBall().FirstOrDefault(key => level > 0 && csv.GetBasicBall(key).videoUnlock == level);
		}

		public static int GetLevelRewardRole(int level)
		{
			return csv.KeysOfBasicRole().FirstOrDefault(key => level > 0 && csv.GetBasicRole(key).levelUnlock == level);
		}

		public static int GetLevelRewardBall(int level)
		{
			return csv.KeysOfBasicBall().FirstOrDefault(key => level > 0 && csv.GetBasicBall(key).levelUnlock == level);
		}

		/// <summary>
		/// The role in the big chest of card session cardShow, or -1 when none.
		/// </summary>
		public static int GetRoleByCardShow(int cardShow)
		{
			return csv.KeysOfBasicRole().Where(key => cardShow > 0 && csv.GetBasicRole(key).chestUnlock == cardShow).DefaultIfEmpty(-1).First();
		}

		/// <summary>
		/// Whether road stage level carries a court, role or ball reward; before the stage is passed
		/// only a reward not yet owned counts.
		/// </summary>
		public static bool IsHaveReward(bool isPassed, int level)
		{
			int scene = GameManager.Instance.GetSceneReward(level);
			int role = GetLevelVideoRole(level);
			int ball = GetLevelVideoBall(level);
			if (isPassed)
			{
				return scene != 0 || role != 0 || ball != 0;
			}
			return (scene != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Scene, scene))
				|| (role != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Role, role))
				|| (ball != 0 && !LocalDataManager.IsHaveInventory(E_InventoryType.Ball, ball));
		}

		/// <summary>
		/// An enemy role for the player's role, from the RoleGroup row of the current task level,
		/// never the player's role and, when there is a choice, not lastId either.
		/// </summary>
		public static int GetEnmeyNum(int roleId, int lastId)
		{
			int level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
			List<int> list = new List<int>();
			foreach (int key in csv.KeysOfRoleGroup())
			{
				RoleGroup group = csv.GetRoleGroup(key);
				if (group.role == roleId && level >= group.start && level <= group.end)
				{
					for (int i = 0; i < group.enemySkin.Length; i++)
					{
						if (group.enemySkin[i] != roleId && group.enemySkin[i] != lastId)
						{
							list.Add(group.enemySkin[i]);
						}
					}
				}
			}
			if (list.Count == 0)
			{
				foreach (int key in csv.KeysOfBasicRole())
				{
					if (key != roleId)
					{
						list.Add(key);
					}
				}
			}
			return list[Random.Range(0, list.Count)];
		}

		/// <summary>
		/// Price of the random ball: Global.unlockBall indexed by the number of balls owned.
		/// </summary>
		public static int GetRandomNum()
		{
			int owned = 0;
			foreach (int key in csv.KeysOfBasicBall())
			{
				if (LocalDataManager.IsHaveInventory(E_InventoryType.Ball, key))
				{
					owned++;
				}
			}
			int[] prices = GlobalCsv.Get().unlockBall;
			return prices[Mathf.Min(owned, prices.Length - 1)];
		}

		/// <summary>
		/// True when an item of the kind not yet owned can be paid for now: a Money unlock within
		/// the saved money, or for balls the random unlock.
		/// </summary>
		public static bool CanBuyInventory(E_InventoryType type)
		{
			int money = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
			bool anyLocked = false;
			foreach (int id in GetInventoryKey(type))
			{
				if (LocalDataManager.IsHaveInventory(type, id))
				{
					continue;
				}
				anyLocked = true;
				if (GetUnlockType(type, id) == (int)E_UnlockType.Money && GetUnlockNum(type, id) <= money)
				{
					return true;
				}
			}
			return type == E_InventoryType.Ball && anyLocked && money >= GetRandomNum();
		}

		public static bool CanBuyInShop()
		{
			return CanBuyInventory(E_InventoryType.Ball) || CanBuyInventory(E_InventoryType.Role) || CanBuyInventory(E_InventoryType.Scene);
		}

		public static FinalPoint GetFinalPoint(int level)
		{
			return csv.GetFinalPoint(level);
		}

		public static Dial GetDial(int level)
		{
			return csv.GetDial(level);
		}

		public static Shoot GetShoot(int level)
		{
			return csv.GetShoot(level);
		}
	}
}
