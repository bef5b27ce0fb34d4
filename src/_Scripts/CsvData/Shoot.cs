namespace _Scripts.CsvData
{
	/// <summary>
	/// Shot hit chance per difficulty CSV
	/// </summary>
	public class Shoot
	{
		/// <summary>
		/// Difficulty
		/// </summary>
		public int id;
		/// <summary>
		/// Percent chance a good-zone release scores
		/// </summary>
		public int frame_hit_rate;
		/// <summary>
		/// Dial ID
		/// </summary>
		public int dial;
	}
}
