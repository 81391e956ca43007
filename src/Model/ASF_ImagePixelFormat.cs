namespace ArcFaceAPI.Model
{
    /// <summary>
    /// 图像类型
    /// </summary>
    public enum ASF_ImagePixelFormat
    {
        /// <summary>
        /// B,G,R颜色顺序的24位格式
        /// </summary>
        ASVL_PAF_RGB24_B8G8R8 = 0x201,
        /// <summary>
        /// 单通道灰度图
        /// </summary>
        ASVL_PAF_GRAY = 0x701,
    }
}
