namespace ArcFaceAPI.Common
{
    public class ArcFaceDictionary
    {
        /// <summary>
        /// 脸部检测角度
        /// </summary>
        public enum OrientCode
        {
            /// <summary>
            /// Numbering starts at 1 and does not follow the angle: 270 degrees is 3 and 180 is 4.
            /// </summary>
            FOC_0 = 1, // 0度
            FOC_90 = 2, // 90度
            FOC_270 = 3, // 270度
            FOC_180 = 4, // 180度
            FOC_30 = 5, // 顺时针30度偏转人脸
            FOC_60 = 6, // 顺时针60度偏转人脸
            FOC_120 = 7, // 顺时针120度偏转人脸
            FOC_150 = 8, // 顺时针150度偏转人脸
            FOC_210 = 9, // 顺时针210度偏转人脸
            FOC_240 = 10, // 顺时针240度偏转人脸
            FOC_300 = 11, // 顺时针300度偏转人脸
            FOC_330 = 12, // 顺时针330度偏转人脸
        }

        /// <summary>
        /// 脸部检测方向优先级，当前支持：
        /// </summary>
        public enum OrientPriority
        {
            /// <summary>
            /// Same values as ASF_OrientPriority; ASFInitEngine is declared with that enum, not
            /// this one.
            /// </summary>
            OPF_0_ONLY = 0x1, // 仅 0 度
            OPF_90_ONLY = 0x2, // 仅 90 度
            OPF_270_ONLY = 0x3, // 仅 270 度
            OPF_180_ONLY = 0x4, // 仅 180 度
            OPF_0_HIGHER_EXT = 0x5, // 全角度
        }
    }
}
