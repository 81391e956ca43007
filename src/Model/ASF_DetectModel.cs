namespace ArcFaceAPI.Model
{
    /// <summary>
    /// 候选框检测模型选择
    /// </summary>
    public enum ASF_DetectModel
    {
        /// <summary>
        /// RGB图像数据检测模型，适用于可见光图像人脸检测
        /// </summary>
        ASF_DETECT_MODEL_RGB = 0x1,
    }
}
