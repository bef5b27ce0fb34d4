namespace _Scripts.CsvData
{
	/// <summary>
	/// League config per league level CSV
	/// </summary>
	public class LeagueConfigNew
	{
		/// <summary>
		/// League level
		/// </summary>
		public int id;
		/// <summary>
		/// League name
		/// </summary>
		public string stepName;
		/// <summary>
		/// Hours per AI score step
		/// </summary>
		public int growCycle;
		/// <summary>
		/// AI score per step
		/// </summary>
		public int integral;
		/// <summary>
		/// Cap on AI score growth
		/// </summary>
		public int upperlimit;
		/// <summary>
		/// Diamonds per star won
		/// </summary>
		public int winreward;
		/// <summary>
		/// Diamonds per loss
		/// </summary>
		public int losereward;
	}
}
