namespace _Scripts.CsvData
{
	/// <summary>
	/// 段位ID CSV
	/// </summary>
	public class LeagueConfig
	{
		/// <summary>
		/// 段ID
		/// </summary>
		public int id;
        /// <summary>
        /// 段名字
        /// </summary>
        public string stepName;
        /// <summary>
        /// 晋级区
        /// </summary>
        public int promotionZone;
        /// <summary>
        /// 留级区
        /// </summary>
        public int relegationZone;
        /// <summary>
        /// 降级区
        /// </summary>
        public int degradedZone;
        /// <summary>
        /// 晋升周期
        /// </summary>
        public int growCycle;
        /// <summary>
        /// 晋级后积分
        /// </summary>
        public int promotionIntegral;
        /// <summary>
        /// 留级后积分
        /// </summary>
        public int relegationIntegral;
        /// <summary>
        /// 降级后积分
        /// </summary>
        public int degradedIntegral;
        /// <summary>
        /// 每段积分上限
        /// </summary>
        public int upperlimit;
        /// <summary>
        /// 积分赢
        /// </summary>
        public int winreward;
        /// <summary>
        /// 积分输
        /// </summary>
        public int losereward;
    }
}
