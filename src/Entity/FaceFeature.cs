using ArcFaceAPI.Common;

namespace ArcFaceAPI.Entity
{
    /// <summary>
    /// 人脸特征结构体
    /// </summary>
    public class FaceFeature
    {
        /// <summary>
        /// 人脸特征信息，由ArcSoftFace特征提取接口得到
        /// </summary>
        public byte[] feature
        {
            // Nothing here ties featureSize to feature.Length, so keep the two in step when
            // setting either.
            get;
            set;
        }
        /// <summary>
        /// 人脸特征信息长度
        /// </summary>
        public int featureSize
        {
            get;
            set;
        }
    }
}
