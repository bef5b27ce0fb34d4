namespace _Scripts.CsvData
{
	/// <summary>
	/// Ladder rank CSV (3 ranks per tier)
	/// </summary>
	public class Rank
	{
		/// <summary>
		/// Rank ID
		/// </summary>
		public int id;
		/// <summary>
		/// Tier name
		/// </summary>
		public string stepName;
		/// <summary>
		/// Step within the tier (1..3)
		/// </summary>
		public int stepLv;
		/// <summary>
		/// Exp where this rank starts
		/// </summary>
		public int rankExp;
		/// <summary>
		/// Exp per match win
		/// </summary>
		public int rankAdd;
		/// <summary>
		/// Coins on reaching this rank
		/// </summary>
		public int award;
		/// <summary>
		/// Exp per round win
		/// </summary>
		public int roundWin;
		/// <summary>
		/// Exp per round loss
		/// </summary>
		public int roundLose;
		/// <summary>
		/// Exp per round in time mode
		/// </summary>
		public int roundAdd;
	}
}
