namespace _Scripts.CsvData
{
    /// <summary>
    /// 抛物线 CSV
    /// </summary>
    public class DunkLens
    {
        /// <summary>
        /// 组ID
        /// </summary>
        public int id;
        /// <summary>
        /// 抛物线落点区域X，Z:0,0 
        /// </summary>
        public float[] areaPosition;
        /// <summary>
        /// 落点区域的长度
        /// </summary>
        public float areaLength;
        /// <summary>
        /// 落点区域的宽度
        /// </summary>
        public float areaWidth;
        /// <summary>
        /// 抛物线控制点们（说明：同一投篮类型数组长度相同）
        /// </summary>
        public float[][] lensPosition;
        /// <summary>
        /// 抛物线控制点对应的旋转（说明：同一投篮类型数组长度相同）
        /// </summary>
        public float[][] lensRotation;
        /// <summary>
        /// 值域(1,2)3:最后一个点是否偏离对应的最内层区域，1距离远一圈，2距离近一圈
        /// </summary>
        public int field;
        /// <summary>
        /// 方向1方向1对应的抛物线
        /// </summary>
        public float[] frame1Num;
        /// <summary>
        /// 方向2方向2对应的抛物线
        /// </summary>
        public float[] frame2Num;
        /// <summary>
        /// 方向3方向3对应的抛物线
        /// </summary>
        public float[] frame3Num;
        /// <summary>
        /// 方向4方向4对应的抛物线
        /// </summary>
        public float[] frame4Num;
    }
}
