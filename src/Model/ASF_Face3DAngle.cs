using System;

namespace ArcFaceAPI.Model
{
    /// <summary>
    /// 人脸三维信息结构体
    /// </summary>
    public struct ASF_Face3DAngle
    {
        /// <summary>
        /// 返回人脸三维信息Roll
        /// </summary>
        public IntPtr roll;
        /// <summary>
        /// 返回人脸三维信息Yaw
        /// </summary>
        public IntPtr yaw;
        /// <summary>
        /// 返回人脸三维信息Pitch
        /// </summary>
        public IntPtr pitch;
        /// <summary>
        /// 0成功，非0失败
        /// </summary>
        public IntPtr status;
        /// <summary>
        /// 数量
        /// </summary>
        public int num;
    }
}
