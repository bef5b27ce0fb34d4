namespace _Scripts.CsvData
{
	/// <summary>
	/// 点球投篮表 CSV
	/// </summary>
	public class FinalPoint
	{
		/// <summary>
		/// ID
		/// </summary>
		public int id;
		/// <summary>
		/// 难度ID
		/// </summary>
		public int difficulty;
		/// <summary>
		/// ID
		/// </summary>
		public int final_point;
    }
}
