using System;

namespace ArcFaceAPI.Model
{
    /// <summary>
    /// 性别结构体
    /// </summary>
    public struct ASF_GenderInfo
    {
        /// <summary>
        /// 性别数组
        /// </summary>
        public IntPtr genderArray;
        /// <summary>
        /// 数量
        /// </summary>
        public int num;
    }
}
