namespace _Scripts.CsvData
{
	/// <summary>
	/// League config per league level CSV: the columns of LeagueConfig it fills, and the AI score per step
	/// </summary>
	public class LeagueConfigNew : LeagueConfig
	{
		/// <summary>
		/// AI score per step
		/// </summary>
		public int integral;
	}
}
