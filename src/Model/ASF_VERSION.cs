using System;

namespace ArcFaceAPI.Model
{
    /// <summary>
    /// 返回SDK版本信息结构体
    /// </summary>
    public struct ASF_VERSION
    {
        /// <summary>
        /// 版本号
        /// </summary>
        public  IntPtr Version;
        /// <summary>
        /// 构建时间
        /// </summary>
        public  IntPtr BuildDate;
        /// <summary>
        /// 版权
        /// </summary>
        public  IntPtr CopyRight;
    }
}
