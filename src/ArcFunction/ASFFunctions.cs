/*
 * Binds the native face engine library's C entry points as static extern methods using the cdecl
 * convention, so managed code calls them directly. The engine handle flows through them:
 * ASFInitEngine writes it into a ref IntPtr, the detection, processing, extraction, comparison and
 * result getters take it as their first argument, and ASFUninitEngine receives it last. Most
 * results travel through IntPtr arguments that point to unmanaged buffers the caller allocates for
 * the structure named in the trailing comment and then reads back with Marshal, as ArcAgeFunction
 * does with ASF_AgeInfo. Every function here except ASFGetVersion returns an int status code.
 */
using ArcFaceAPI.Entity;
using ArcFaceAPI.Model;
using System;
using System.Runtime.InteropServices;

namespace ArcFaceAPI.ArcFunction
{
    /// <summary>
    /// Has no fields or instance members and every member is static, so the only state shared
    /// between calls is whatever the native library keeps behind the engine handle.
    /// </summary>
    public class ASFFunctions
    {
        /// <summary>
        /// Given without a directory, so Windows resolves it through its normal DLL search order
        /// when the first of these methods is called; a missing file, or one built for a different
        /// process bitness, shows up at that call as DllNotFoundException or
        /// BadImageFormatException rather than at startup.
        /// </summary>
        public const string Dll_PATH = "libarcsoft_face_engine.dll";

        /// <summary>
        /// No CharSet is set, so the C# default of Ansi applies and appId and sdkKey reach native
        /// code as null-terminated ANSI strings; ArcFaceActivation's ArcAPP_ID and one of its SDK
        /// key properties fit these two arguments.
        /// </summary>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFActivation")]
        public static extern int ASFActivation(
            string appId,
            string sdkKey);

        /// <summary>
        /// Same signature and string marshalling as ASFActivation, bound to a different native
        /// entry point.
        /// </summary>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFOnlineActivation")]
        public static extern int ASFOnlineActivation(
            string appId,
            string sdkKey);

        /// <summary>
        /// The handle comes back through ref pEngine, so keep the written value for every later
        /// call; the int result is the status code. ArcFaceActivation supplies matching arguments,
        /// for example DetectMode, ImageDetectFaceOrientPriority, DetectFaceScaleVal 16,
        /// DetectFaceMaxNum 15 and CombinedMask. DetectionMode is backed by uint, so
        /// ASF_DETECT_MODE_IMAGE crosses as 0xFFFFFFFF.
        /// </summary>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFInitEngine")]
        public static extern int ASFInitEngine(
            DetectionMode detectMode,
            ASF_OrientPriority detectFaceOrientPriority,
            int detectFaceScaleVal,
            int detectFaceMaxNum,
            int combinedMask,
            ref IntPtr pEngine);

        /// <summary>
        /// detectedFaces must point to unmanaged memory sized for ASF_MultiFaceInfo, which holds
        /// faceNum and pointers to the rect, orient and ID arrays. The detectModel default is
        /// compiled into each call site, so a change here reaches callers only once they are
        /// rebuilt; format takes an ASF_ImagePixelFormat value cast to int.
        /// </summary>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFDetectFaces")]
        public static extern int ASFDetectFaces(
            IntPtr pEngine,
            int width,
            int height,
            int format,
            IntPtr imgData,
            IntPtr detectedFaces,//ASF_MultiFaceInfo
            ASF_DetectModel detectModel = ASF_DetectModel.ASF_DETECT_MODEL_RGB);

        /// <summary>
        /// 对单张图片进行处理，检测出当前人脸的信息
        /// </summary>
        /// <param name="pEngine">传入的Engine对象</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="format">图片格式</param>
        /// <param name="imgData">需要进行处理的图片数据</param>
        /// <param name="detectedFaces">人脸检测结果ASF_MultiFaceInfo</param>
        /// <param name="combinedMask">mask的组合</param>
        /// <returns></returns>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFProcess")]
        public static extern int ASFProcess(
            IntPtr pEngine,
            int width,
            int height,
            int format,
            IntPtr imgData,
            IntPtr detectedFaces,//ASF_MultiFaceInfo
            int combinedMask);

        /// <summary>
        /// 提取指定人脸特征
        /// </summary>
        /// <param name="pEngine">传入的Engine对象</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="format">图片格式</param>
        /// <param name="imgData">需要进行处理的图片数据</param>
        /// <param name="faceInfo">需要进行特征提取的人脸框数据</param>
        /// <param name="faceFeature">用于存储返回的人脸特征数据</param>
        /// <returns></returns>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFFaceFeatureExtract")]
        public static extern int ASFFaceFeatureExtract(
            IntPtr pEngine,
            int width,
            int height,
            int format,
            IntPtr imgData,
            IntPtr faceInfo, //ASF_SingleFaceInfo
            IntPtr faceFeature);//ASF_FaceFeature

        /// <summary>
        /// Pass IntPtrs to ASF_FaceFeature structures such as the faceFeature buffer given to
        /// ASFFaceFeatureExtract; similarity is passed by reference, so the native result lands in
        /// the caller's float. compareModel defaults to ASF_LIFE_PHOTO, whose enum comment
        /// recommends a 0.80 threshold.
        /// </summary>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFFaceFeatureCompare")]
        public static extern int ASFFaceFeatureCompare(
            IntPtr pEngine,
            IntPtr faceFeature1,
            IntPtr faceFeature2,
            ref float similarity,
            ASF_CompareModel compareModel = ASF_CompareModel.ASF_LIFE_PHOTO);

        /// <summary>
        /// ageInfo points to a caller-allocated ASF_AgeInfo; ArcAgeFunction.GetAge wraps this call
        /// with allocation, readback and release.
        /// </summary>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFGetAge")]
        public static extern int ASFGetAge(
            IntPtr pEngine,
            IntPtr ageInfo); //ASF_AgeInfo

        /// <summary>
        /// Used by ArcGenderFunction.GetGender in the same allocate, call, read, free pattern, with
        /// an ASF_GenderInfo buffer.
        /// </summary>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFGetGender")]
        public static extern int ASFGetGender(
            IntPtr pEngine,
            IntPtr genderInfo); //ASF_GenderInfo

        /// <summary>
        /// 获取三维角度
        /// </summary>
        /// <param name="pEngine">传入的Engine对象</param>
        /// <param name="p3DAngleInfo">用于存储三维角度信息的变量</param>
        /// <returns></returns>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFGetFace3DAngle")]
        public static extern int ASFGetFace3DAngle(
            IntPtr pEngine,
            IntPtr p3DAngleInfo); //ASF_Face3DAngle

        /// <summary>
        /// livenessInfo points to an ASF_LivenessInfo buffer, read back like ASF_AgeInfo: num
        /// entries behind the isLive pointer, which LivenessInfo holds as a managed int array.
        /// </summary>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFGetLivenessScore")]
        public static extern int ASFGetLivenessScore(
            IntPtr hEngine,
            IntPtr livenessInfo);//ASF_LivenessInfo

        /// <summary>
        /// Same argument list as ASFProcess, bound to the IR entry point; it pairs by name with
        /// ASFGetLivenessScore_IR, which takes an ASF_LivenessInfo buffer.
        /// </summary>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFProcess_IR")]
        public static extern int ASFProcess_IR(
            IntPtr pEngine,
            int width,
            int height,
            int format,
            IntPtr imgData,
            IntPtr faceInfo,  //ASF_MultiFaceInfo
            int combinedMask);

        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFGetLivenessScore_IR")]
        public static extern int ASFGetLivenessScore_IR(
            IntPtr pEngine,
            IntPtr irLivenessInfo); //ASF_LivenessInfo

        /// <summary>
        /// Takes the handle written by ASFInitEngine; because IntPtr is passed by value, the
        /// caller's copy of the handle is left unchanged.
        /// </summary>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFUninitEngine")]
        public static extern int ASFUninitEngine(
            IntPtr pEngine);

        /// <summary>
        /// Returns the structure by value; its three fields are raw native pointers, so reading the
        /// text they point to needs a Marshal call on each.
        /// </summary>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFGetVersion")]
        public static extern ASF_VERSION ASFGetVersion();

        /// <summary>
        /// activeFileInfo points to a caller-allocated ASF_ActiveFileInfo, whose eight fields are
        /// all IntPtr and are each read separately with Marshal.
        /// </summary>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFGetActiveFileInfo")]
        public static extern int ASFGetActiveFileInfo(
            IntPtr activeFileInfo);//ASF_ActiveFileInfo

        /// <summary>
        /// threshold points to unmanaged memory holding an ASF_LivenessThreshold, two consecutive
        /// floats, so the caller writes the struct there, for example with Marshal.StructureToPtr,
        /// before the call.
        /// </summary>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFSetLivenessParam")]
        public static extern int ASFSetLivenessParam(
            IntPtr hEngine,
            IntPtr threshold);//ASF_LivenessThreshold

        #region 待扩展引擎

        /// <summary>
        /// Unlike ASFDetectFaces, this takes no width, height or format; those travel inside the
        /// structure imgData points to, named ASF_ImageData on the calls below.
        /// </summary>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFDetectFacesEx", CharSet = CharSet.Ansi)]
        public static extern int ASFDetectFacesEx(
            IntPtr hEngine,
            IntPtr imgData,
            IntPtr detectedFaces,
            ASF_DetectModel detectModel = ASF_DetectModel.ASF_DETECT_MODEL_RGB);

        /// <summary>
        /// Ex counterpart of ASFProcess: the same engine, result buffer and combinedMask, with the
        /// image described by one ASF_ImageData pointer.
        /// </summary>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFProcessEx")]
        public static extern int ASFProcessEx(
            IntPtr hEngine,
            IntPtr imgData,//ASF_ImageData
            IntPtr detectedFaces,//ASF_MultiFaceInfo
            int combinedMask);

        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFProcessEx_IR")]
        public static extern int ASFProcessEx_IR(
            IntPtr hEngine,
            IntPtr imgData,//ASF_ImageData
            IntPtr detectedFaces,//ASF_MultiFaceInfo
            int combinedMask);

        /// <summary>
        /// Counterpart of ASFFaceFeatureExtract; feature again points to an ASF_FaceFeature buffer.
        /// </summary>
        [DllImport(Dll_PATH, CallingConvention = CallingConvention.Cdecl, EntryPoint = "ASFFaceFeatureExtractEx")]
        public static extern int ASFFaceFeatureExtractEx(
            IntPtr hEngine,
            IntPtr imgData,//ASF_ImageData
            IntPtr faceInfo,//ASF_SingleFaceInfo
            IntPtr feature);//ASF_FaceFeature

        #endregion
    }
}
