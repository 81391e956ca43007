namespace ArcFaceAPI.Model
{
    /// <summary>
    /// 检测模式
    /// </summary>
    public enum DetectionMode : uint
    {
        /// <summary>
        /// 视频模式：人脸算法内部带跟踪功能，适用于人脸在视频中识别，降低人脸检测复杂度，提升追踪效率；
        /// </summary>
        ASF_DETECT_MODE_VIDEO = 0x0,
        /// <summary>
        /// 图像模式：人脸算法内部不带跟踪功能，每次识别都做全图扫描，适用于静态图或单次识别
        /// </summary>
        ASF_DETECT_MODE_IMAGE = 0xFFFFFFFF,
    }
}
