using System;

namespace ArcFaceAPI.Model
{
    /// <summary>
    /// 活体检测结构体
    /// </summary>
    public struct ASF_LivenessInfo
    {
        /// <summary>
        /// RGB活体检测结果数组
        /// </summary>
        public IntPtr isLive;
        /// <summary>
        /// 数量
        /// </summary>
        public int num;
    }
}
