namespace _Scripts.CsvData
{
	/// <summary>
	/// 段位表 CSV
	/// </summary>
	public class League
	{
		/// <summary>
		/// ID
		/// </summary>
		public int id;
		/// <summary>
		/// 青铜要多少能
		/// </summary>
		public int Scorebronze;
		/// <summary>
		/// 银牌要多少能
		/// </summary>
		public int Scoresilver;
		/// <summary>
		/// 金牌要多少能
		/// </summary>
		public int Scoregold;
		/// <summary>
		/// 白金要多少能
		/// </summary>
		public int Scoreplatinum;
		/// <summary>
		/// 钻石要多少能
		/// </summary>
		public int Scorediamond;
		/// <summary>
		/// 大师要多少能
		/// </summary>
		public int Scoremaster;
		/// <summary>
		/// 王者要多少能
		/// </summary>
		public int Scorechallenger;
		/// <summary>
		/// 青铜奖励能
		/// </summary>
		public int rewardbronze;
		/// <summary>
		/// 银牌奖励能
		/// </summary>
		public int rewardsilver;
		/// <summary>
		/// 金牌奖励能
		/// </summary>
		public int rewardgold;
		/// <summary>
		/// 白金奖励能
		/// </summary>
		public int rewardplatinum;
		/// <summary>
		/// 钻石奖励能
		/// </summary>
		public int rewarddiamond;
		/// <summary>
		/// 大师奖励能
		/// </summary>
		public int rewardmaster;
		/// <summary>
		/// 王者奖励
		/// </summary>
		public int rewardchallenger;
    }
}
