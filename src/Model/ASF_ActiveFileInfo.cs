using System;

namespace ArcFaceAPI.Model
{
    /// <summary>
    /// 激活的Sdk信息
    /// </summary>
    public struct ASF_ActiveFileInfo
    {
        /// <summary>
        /// 开始使用时间
        /// </summary>
        public IntPtr startTime;
        /// <summary>
        /// 结束使用时间
        /// </summary>
        public IntPtr endTime;
        /// <summary>
        /// SDK可运行平台
        /// </summary>
        public IntPtr platform;
        /// <summary>
        /// SDK类型，正式授权文件或试用文件
        /// </summary>
        public IntPtr sdkType;
        /// <summary>
        /// 应用程序APPID
        /// </summary>
        public IntPtr appId;
        /// <summary>
        /// 激活对应的SDKKEY
        /// </summary>
        public IntPtr sdkKey;
        /// <summary>
        /// SDK版本号
        /// </summary>
        public IntPtr sdkVersion;
        /// <summary>
        /// 激活文件版本号
        /// </summary>
        public IntPtr fileVersion;
    }
}
