namespace _Scripts.CsvData
{
	/// <summary>
	/// League scores and rewards per rank CSV
	/// </summary>
	public class LeagueNew
	{
		/// <summary>
		/// League rank
		/// </summary>
		public int id;
		/// <summary>
		/// Bronze league base score of this rank
		/// </summary>
		public int Scorebronze;
		/// <summary>
		/// Silver league base score of this rank
		/// </summary>
		public int Scoresilver;
		/// <summary>
		/// Gold league base score of this rank
		/// </summary>
		public int Scoregold;
		/// <summary>
		/// Platinum league base score of this rank
		/// </summary>
		public int Scoreplatinum;
		/// <summary>
		/// Diamond league base score of this rank
		/// </summary>
		public int Scorediamond;
		/// <summary>
		/// Master league base score of this rank
		/// </summary>
		public int Scoremaster;
		/// <summary>
		/// King league base score of this rank
		/// </summary>
		public int Scorechallenger;
		/// <summary>
		/// Bronze league season reward of this rank
		/// </summary>
		public int rewardbronze;
		/// <summary>
		/// Silver league season reward of this rank
		/// </summary>
		public int rewardsilver;
		/// <summary>
		/// Gold league season reward of this rank
		/// </summary>
		public int rewardgold;
		/// <summary>
		/// Platinum league season reward of this rank
		/// </summary>
		public int rewardplatinum;
		/// <summary>
		/// Diamond league season reward of this rank
		/// </summary>
		public int rewarddiamond;
		/// <summary>
		/// Master league season reward of this rank
		/// </summary>
		public int rewardmaster;
		/// <summary>
		/// King league season reward of this rank
		/// </summary>
		public int rewardchallenger;
	}
}
