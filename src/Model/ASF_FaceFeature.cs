using System;

namespace ArcFaceAPI.Model
{
    /// <summary>
    /// 缓存人脸特征数据
    /// </summary>
    public struct ASF_FaceFeature
    {
        /// <summary>
        /// 人脸特征信息，由ArcSoftFace特征提取接口得到
        /// </summary>
        public IntPtr feature;
        /// <summary>
        /// 人脸特征信息长度
        /// </summary>
        public int featureSize;
    }
}
