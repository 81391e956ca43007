/*
 * Holds fixed engine settings as private constants and exposes each one through a static read-only
 * property, giving one place for the app ID, SDK keys and engine options that fit the parameters
 * of ASFActivation and ASFInitEngine. The values fall into an image-mode group and a video-mode
 * group: the image group includes the scale value, face limit and mask, while the video group has
 * its own mode, orientation priority and mask. Because callers read the values through properties,
 * editing a value here changes what every caller gets without touching call sites.
 */
using ArcFaceAPI.Entity;
using ArcFaceAPI.Model;

namespace ArcFaceAPI.Common
{
    /// <summary>
    /// 激活
    /// </summary>
    public class ArcFaceActivation
    {
        #region 单引擎激活参数

        /// <summary>
        /// 开发者中心的APPID
        /// </summary>
        private const string arcAPP_ID = "YOUR_APP_ID";

        /// <summary>
        /// 开发者中心的SDK KEY（64位）
        /// </summary>
        private const string arcFDKey64 = "YOUR_SDK_KEY_64";

        /// <summary>
        /// 开发者中心的SDK KEY（32位）
        /// </summary>
        private const string arcFDKey32 = "YOUR_SDK_KEY_32";

        /// <summary>
        /// 人脸识别引擎Key
        /// </summary>
        private const string arcFTKey = "YOUR_FT_KEY";


        /// <summary>
        /// 比对特征引擎KEY
        /// </summary>
        private const string arcFRKey = "YOUR_FR_KEY";

        /// <summary>
        /// 年龄识别引擎KEY
        /// </summary>
        private const string arcAgeKey = "YOUR_AGE_KEY";

        /// <summary>
        /// 性别识别引擎KEY
        /// </summary>
        private const string arcGenderKey = "YOUR_GENDER_KEY";



        /// <summary>
        /// 用于检测图片模式的枚举值
        /// </summary>
        private const DetectionMode detectMode = Model.DetectionMode.ASF_DETECT_MODE_IMAGE;

        /// <summary>
        /// 用于指定人脸旋转角度的枚举值
        /// </summary>
        private const ASF_OrientPriority imageDetectFaceOrientPriority = Model.ASF_OrientPriority.ASF_OP_ALL_OUT;

        /// <summary>
        ///  数值 1 - 32 之间，建议设置为 16
        /// </summary>
        private const int detectFaceScaleVal = 16;

        /// <summary>
        /// 初始化引擎时需要初始化的最大人脸数量
        /// </summary>
        private const int detectFaceMaxNum = 15;

        /// <summary>
        /// 图片模式下初始化引擎时的功能组合
        /// </summary>
        private const int combinedMask = 61;
      

        #endregion


        #region 视频模式参数

        /// <summary>
        /// Unlike its neighbours this is a static field rather than a const; no property sets it,
        /// so it stays ASF_DETECT_MODE_VIDEO unless code inside this class assigns it.
        /// </summary>
        private static DetectionMode detectModeVideo = Model.DetectionMode.ASF_DETECT_MODE_VIDEO;

        /// <summary>
        /// 用于指定人脸旋转角度的枚举值
        /// </summary>
        private const ASF_OrientPriority videoDetectFaceOrientPriority =  Model.ASF_OrientPriority.ASF_OP_ALL_OUT;

        /// <summary>
        /// 视频模式（VIDEO）下初始化引擎时的功能组合
        /// </summary>
        private const int combinedMaskVideo = 5;


        #endregion

        public static string ArcAPP_ID

        {
            get { return arcAPP_ID; }
        }

        /// <summary>
        /// The 64-bit and 32-bit keys are separate properties, so a caller picks the one matching
        /// the running process, for example by checking Environment.Is64BitProcess.
        /// </summary>
        public static string ArcFDKey64

        {
            get { return arcFDKey64; }
        }

        public static string ArcFDKey32

        {
            get { return arcFDKey32; }
        }

        public static string ArcFTKey

        {
            get { return arcFTKey; }
        }
        public static string ArcFRKey

        {
            get { return arcFRKey; }
        }

        public static string ArcAgeKey

        {
            get { return arcAgeKey; }
        }
        public static string ArcGenderKey
        {
            get { return arcGenderKey; }
        }

        /// <summary>
        /// Image-mode counterpart of DetectModeVideo; together with ImageDetectFaceOrientPriority,
        /// DetectFaceScaleVal, DetectFaceMaxNum and CombinedMask it fills every ASFInitEngine
        /// argument except the handle.
        /// </summary>
        public static DetectionMode DetectMode
        {
            get { return detectMode; }
        }

        public static ASF_OrientPriority ImageDetectFaceOrientPriority
        {
            get { return imageDetectFaceOrientPriority; }
        }

        /// <summary>
        /// The getter returns the constant as is and does not check the 1 to 32 range noted on the
        /// field.
        /// </summary>
        public static int DetectFaceScaleVal
        {
            get { return detectFaceScaleVal; }
        }

        public static int DetectFaceMaxNum
        {
            get { return detectFaceMaxNum; }
        }

        public static int CombinedMask
        {
            get { return combinedMask; }
        }

        /// <summary>
        /// The video group has no scale or face-limit values of its own, so a caller filling
        /// ASFInitEngine for video mode finds those only in the image group.
        /// </summary>
        public static DetectionMode DetectModeVideo
        {
            get { return detectModeVideo; }
        }


        public static ASF_OrientPriority VideoDetectFaceOrientPriority
        {
            get { return videoDetectFaceOrientPriority; }
        }

        /// <summary>
        /// Returned as int to match the plain int combinedMask parameter of ASFInitEngine and
        /// ASFProcess.
        /// </summary>
        public static int CombinedMaskVideo
        {
            get { return combinedMaskVideo; }
        }
    }
}
