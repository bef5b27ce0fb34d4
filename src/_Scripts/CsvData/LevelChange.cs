namespace _Scripts.CsvData
{
	/// <summary>
	/// Score margin that raises the enemy level, per task level CSV
	/// </summary>
	public class LevelChange
	{
		/// <summary>
		/// Task level
		/// </summary>
		public int id;
		/// <summary>
		/// Margin at enemy level 1
		/// </summary>
		public int gradient1;
		/// <summary>
		/// Margin at enemy level 2
		/// </summary>
		public int gradient2;
		/// <summary>
		/// Margin at enemy level 3
		/// </summary>
		public int gradient3;
		/// <summary>
		/// Margin at enemy level 4 and 5
		/// </summary>
		public int gradient4;
	}
}
