namespace _Scripts.CsvData
{
	/// <summary>
	/// 特殊技 CSV
	/// </summary>
	public class Dunk
	{
		/// <summary>
		/// 投篮动作ID
		/// </summary>
		public int id;
		/// <summary>
        /// 投篮动作帧数:(0.2,1.2)
		/// </summary>
		public int dunkActFrame;
		/// <summary>
		/// 篮板动作ID
		/// </summary>
		public int basketActID;
		/// <summary>
        /// 篮板动作帧数:(1.2,2.2)
		/// </summary>
		public int basketActFrame;
		/// <summary>
        /// 投篮类型及对应抛物线的帧数:(0,2)(1,2)(2,2)(3,2)(4,2)
		/// </summary>
		public int[] dunkLensFrameGroup;
		/// <summary>
        /// 投篮类型及对应的抛物线的速度倍率1
		/// </summary>
		public float[] dunkLensSpeed;
		/// <summary>
		/// 触底后的持球动画:所需帧数(1.2,0.2)
		/// </summary>
		public int[] touchFrame;
		/// <summary>
		/// 角色进球与篮筐中心水平或垂直方向偏移值:(0,100,0)(0,0,30)(0,0,30)
		/// </summary>
		public int[][] offsetNum;
    }
}
