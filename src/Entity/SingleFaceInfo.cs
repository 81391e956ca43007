using ArcFaceAPI.Model;

namespace ArcFaceAPI.Entity
{
    /// <summary>
    /// 脸部对象
    /// </summary>
    public struct SingleFaceInfo
    {
        /// <summary>
        /// 脸部矩形
        /// </summary>
        public MRECT faceRect;
        /// <summary>
        /// 人脸旋转角度
        /// </summary>
        public int faceOrient;
        /// <summary>
        /// 脸部标识
        /// </summary>
        public int faceID;
    }
}
