using ArcFaceAPI.Model;

namespace ArcFaceAPI.Entity
{
    /// <summary>
    /// 年龄结构体
    /// </summary>
    public class AgeInfo
    {
        /// <summary>
        /// 返回的年龄数
        /// </summary>
        public int[] ageArray
        {
            // Managed counterpart of ASF_AgeInfo, with an array in place of its native pointer.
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
