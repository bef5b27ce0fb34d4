namespace _Scripts.CsvData
{
    /// <summary>
    /// 全局常量 CSV
    /// </summary>
    public class Global
    {
        /// <summary>
        /// 当屏幕滑动超过这个距离态F
        /// </summary>
        public float role_fireSpeed;
        /// <summary>
        /// 角色属性
        /// </summary>
        public int role_attriID;
        /// <summary>
        /// 默认皮肤
        /// </summary>
        public int baseRoleID;
        /// <summary>
        /// 默认皮肤
        /// </summary>
        public int baseBallID;
        /// <summary>
        /// 默认场景
        /// </summary>
        public int baseSceneID;
        /// <summary>
        /// 56个特殊技投球区域
        /// </summary>
        public int[] dunkAreaNum;
        /// <summary>
        /// 看AD钻石奖励
        /// </summary>
        public int diaCountAD;
        /// <summary>
        /// 解锁球皮需要赢次数
        /// </summary>
        public int[] unlockBall;
        /// <summary>
        /// Chest的描述
        /// </summary>
        public int[] diaChest;
        /// <summary>
        /// 单个Key的钻石进度
        /// </summary>
        public int diaProgress;
        /// <summary>
        /// 宝箱的奖励
        /// </summary>
        public float[] tableTime;
        /// <summary>
        /// 下一级所需时间
        /// </summary>
        public int[] shootArea;
    }
}
