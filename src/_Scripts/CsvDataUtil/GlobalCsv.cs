using _Scripts.CsvData;

namespace _Scripts.CsvDataUtil
{
	/// <summary>
	/// Holds the one Global row. Csv keys Global by role_fireSpeed, so Load takes the first key.
	/// </summary>
	public static class GlobalCsv
	{
		private static Global global;

		public static void Load(Csv csv)
		{
			foreach (float key in csv.KeysOfGlobal())
			{
				global = csv.GetGlobal(key);
				break;
			}
		}

		public static Global Get()
		{
			return global;
		}
	}
}
