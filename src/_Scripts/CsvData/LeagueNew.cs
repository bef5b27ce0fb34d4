namespace _Scripts.CsvData
{
	/// <summary>
	/// League scores and rewards per rank CSV: the columns of League
	/// </summary>
	public class LeagueNew : League
	{
	}
}
