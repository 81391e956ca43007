namespace ArcFaceAPI.Entity
{
    /// <summary>
    /// 性别结构体
    /// </summary>
    public class GenderInfo
    {
        /// <summary>
        /// 返回性别数
        /// </summary>
        public int[] genderArray { get; set; }
        /// <summary>
        /// 人脸数量
        /// </summary>
        public int num
        {
            // Counterpart of ASF_GenderInfo; num is set apart from genderArray's length.
            get;
            set;
        }
    }
}
