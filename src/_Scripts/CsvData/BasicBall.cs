namespace _Scripts.CsvData
{
	/// <summary>
	/// 球的IDID CSV
	/// </summary>
	public class BasicBall
	{
		/// <summary>
		/// 球的ID
		/// </summary>
		public int id;
		/// <summary>
		/// 路径资源
		/// </summary>
		public string resource;
		/// <summary>
		/// Unlock方式(1:金币2:钻石),钻石价格
		/// </summary>
		public int[] unlockType;
		/// <summary>
		/// Unlock通过关卡
		/// </summary>
		public int levelUnlock;
		/// <summary>
		/// VideoUnlock需要看AD
		/// </summary>
		public int videoUnlock;
	}
}
