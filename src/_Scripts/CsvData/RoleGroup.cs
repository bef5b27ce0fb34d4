namespace _Scripts.CsvData
{
	/// <summary>
	/// Enemy roles per player role CSV
	/// </summary>
	public class RoleGroup
	{
		/// <summary>
		/// Row ID
		/// </summary>
		public int id;
		/// <summary>
		/// Player role ID
		/// </summary>
		public int role;
		/// <summary>
		/// First task level of the row
		/// </summary>
		public int start;
		/// <summary>
		/// Last task level of the row
		/// </summary>
		public int end;
		/// <summary>
		/// Enemy role IDs to pick from
		/// </summary>
		public int[] enemySkin;
	}
}
