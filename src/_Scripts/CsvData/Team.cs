namespace _Scripts.CsvData
{
	/// <summary>
	/// AI setup per team and player slot CSV
	/// </summary>
	public class Team
	{
		/// <summary>
		/// Row ID
		/// </summary>
		public int id;
		/// <summary>
		/// Team ID (0 = player's team, else enemy level)
		/// </summary>
		public int teamID;
		/// <summary>
		/// Player slot
		/// </summary>
		public int teamPlayerID;
		/// <summary>
		/// StateID when: holding the ball, a mate holds it, the enemy holds it, the ball is loose
		/// </summary>
		public int[] aiGroup;
		/// <summary>
		/// RoleAttri ID
		/// </summary>
		public int attriID;
		/// <summary>
		/// RoleActionAttri ID
		/// </summary>
		public int actionAttriID;
	}
}
