using System;

namespace ArcFaceAPI.Model
{
    /// <summary>
    /// 人脸信息集合
    /// </summary>
    public struct ASF_MultiFaceInfo
    {
        /// <summary>
        /// 人脸矩形框数组
        /// </summary>
        public IntPtr faceRects;
        /// <summary>
        /// 人脸旋转角度数组
        /// </summary>
        public IntPtr faceOrients;
        /// <summary>
        /// 人脸数量
        /// </summary>
        public int faceNum;
        /// <summary>
        /// 用于存储人脸Id数组
        /// </summary>
        public IntPtr faceID;
    }
}
