namespace ArcFaceAPI.Entity
{
    /// <summary>
    /// 活体检测结构体
    /// </summary>
    public class LivenessInfo
    {
        /// <summary>
        /// 返回活体检测数
        /// </summary>
        public int[] isLive
        {
            // Counterpart of ASF_LivenessInfo, with a managed array instead of the native pointer.
            get;
            set;
        }
        /// <summary>
        /// 人脸数量
        /// </summary>
        public int num
        {
            get;
            set;
        }
    }
}
