namespace ArcFaceAPI.Model
{
    /// <summary>
    /// 脸部检测方向优先级，当前支持：
    /// </summary>
    public enum ASF_OrientPriority
    {
        /// <summary>
        /// ASF_OP_ALL_OUT is what ArcFaceActivation uses for both image and video engines.
        /// </summary>
        ASF_OP_0_ONLY = 0x1, // 仅 0 度
        ASF_OP_90_ONLY = 0x2, // 仅 90 度
        ASF_OP_270_ONLY = 0x3, // 仅 270 度
        ASF_OP_180_ONLY = 0x4, // 仅 180 度
        ASF_OP_ALL_OUT = 0x5, // 全角度
    }
}
