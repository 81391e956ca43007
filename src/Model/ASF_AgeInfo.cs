using System;

namespace ArcFaceAPI.Model
{
    /// <summary>
    /// 年龄结构体
    /// </summary>
    public struct ASF_AgeInfo
    {
        /// <summary>
        /// 年龄数组
        /// </summary>
        public IntPtr ageArray;
        /// <summary>
        /// 数量
        /// </summary>
        public int num;
    }
}
