namespace _Scripts.CsvDataUtil
{
	/// <summary>
	/// Parses composite CSV cells. Csv.cs splits rows on CR and cells on ',', so a composite cell
	/// uses '|' between values and ';' between groups, e.g. "1|200" or "0|30;10|40".
	/// </summary>
	public static class ParseUtil
	{
		public static int[] ParseInt2(string s)
		{
			string[] parts = s.Split('|');
			int[] result = new int[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				result[i] = int.Parse(parts[i]);
			}
			return result;
		}

		public static float[] ParseFloat2(string s)
		{
			string[] parts = s.Split('|');
			float[] result = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				result[i] = float.Parse(parts[i]);
			}
			return result;
		}

		public static int[][] ParseInt3(string s)
		{
			string[] groups = s.Split(';');
			int[][] result = new int[groups.Length][];
			for (int i = 0; i < groups.Length; i++)
			{
				result[i] = ParseInt2(groups[i]);
			}
			return result;
		}

		public static float[][] ParseFloat3(string s)
		{
			string[] groups = s.Split(';');
			float[][] result = new float[groups.Length][];
			for (int i = 0; i < groups.Length; i++)
			{
				result[i] = ParseFloat2(groups[i]);
			}
			return result;
		}
	}
}
