namespace ArcFaceAPI.Model
{
    /// <summary>
    /// RGB活体阈值和IR活体阈值 阈值范围[0-1] 不建议低于0.5
    /// </summary>
    public struct ASF_LivenessThreshold
    {
        /// <summary>
        /// RGB活体阈值
        /// </summary>
        public float thresholdmodel_BGR;
        /// <summary>
        /// IR活体阈值
        /// </summary>
        public float thresholdmodel_IR;
    }
}
