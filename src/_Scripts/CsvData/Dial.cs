namespace _Scripts.CsvData
{
    /// <summary>
    /// 点读表 CSV
    /// </summary>
    public class Dial
    {
        /// <summary>
        /// ID
        /// </summary>
        public int id;
        /// <summary>
        /// 难度ID
        /// </summary>
        public int difficulty;
        /// <summary>
        /// PerfectRange起(开区间)
        /// </summary>
        public int good_begin;
        /// <summary>
        /// PerfectRange(不包含):正好、范围角色ID
        /// </summary>
        public int good_end;
        /// <summary>
        /// GoodRange起(开区间)
        /// </summary>
        public int perfect_begin;
        /// <summary>
        /// GoodRange(不包含):正好、范围角色ID
        /// </summary>
        public int perfect_end;
	}
}
