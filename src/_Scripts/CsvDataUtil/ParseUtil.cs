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
			return System.Array.ConvertAll(s.Split('|'), int.Parse);
		}

		public static float[] ParseFloat2(string s)
		{
			return System.Array.ConvertAll(s.Split('|'), x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture));
		}

		public static int[][] ParseInt3(string s)
		{
			return System.Array.ConvertAll(s.Split(';'), ParseInt2);
		}

		public static float[][] ParseFloat3(string s)
		{
			return System.Array.ConvertAll(s.Split(';'), ParseFloat2);
		}
	}
}
