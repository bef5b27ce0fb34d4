namespace _Scripts.CsvData
{
    /// <summary>
    /// 场景切换 CSV
    /// </summary>
    public class BasicScene
    {
        /// <summary>
        /// 场景ID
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
        /// 解锁要求总是经过那个场景
        /// </summary>
		public int unlockNumber;
	}
}
