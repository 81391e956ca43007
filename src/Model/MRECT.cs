namespace ArcFaceAPI.Model
{
    /// <summary>
    /// 矩形框结构体
    /// </summary>
    public struct MRECT
    {
        /// <summary>
        /// 矩形框左侧坐标
        /// </summary>
        public int left;
        /// <summary>
        /// 矩形框上侧坐标
        /// </summary>
        public int top;
        /// <summary>
        /// 矩形框右侧坐标
        /// </summary>
        public int right;
        /// <summary>
        /// 矩形框下侧坐标
        /// </summary>
        public int bottom;
    }
}
