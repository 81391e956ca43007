/*
 * Declares sequential-layout structs that mirror native face-engine structures so they can be
 * passed across P/Invoke: detection results, age and gender inputs and results, version
 * information, an image buffer and a rectangle. Detection output feeds the age and gender inputs,
 * which take the same face-rectangle and orientation pointers plus a face count. Results come back
 * as raw pointers that the caller must read from native memory.
 */
using System;
using System.Runtime.InteropServices;

namespace ArcFaceAPI.Model
{
    /// <summary>
    /// ArcFace模型
    /// </summary>
    public class ArcFaceModel
    {
        /// <summary>
        /// 人脸框与人脸方向
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct AFD_FSDK_FACERES
        {
            public Int32 nFace;//检测人脸数量
            /// <summary>
            /// Face i lies at an offset of i times Marshal.SizeOf(MRECT), which is 16 bytes (four
            /// Int32 values), so the third face starts 32 bytes in.
            /// </summary>
            public IntPtr rcFace;//存放每个人脸的外接矩形框,指向MRECT结构体的指针
            public IntPtr lfaceOrient;//用来存放每个人脸的方向信息数组
        }
        /// <summary>
        /// 获取SDK的版本
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct AFD_FSDK_Version
        {
            public Int32 lCodebase;
            public Int32 lMajor;
            public Int32 lMinor;
            public Int32 lBuild;
            public IntPtr Version;
            public IntPtr BuildDate;
            public IntPtr CopyRight;
        }

        /// <summary>
        /// 年龄估计引擎的人脸输入
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ASAE_FSDK_AGEFACEINPUT
        {
            public IntPtr rcFace;        //人脸数据（检测后传来的）集合的指针
            public IntPtr IOrient;       //人脸方向（检测后传来的）集合的指针
            public Int32 lFaceNumber;    //人脸个数
        }
        /// <summary>
        /// 年龄估计引擎返回的年龄结果
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ASAE_FSDK_AGERESULT
        {
            public IntPtr pAgeResultArray;     //检测到的年龄集合，内存来源人用户缓存
            public Int32 lFaceNumber;          //集合大小
        }
        /// <summary>
        /// 年龄估计引擎版本信息
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ASAE_FSDK_Version
        {
            public Int32 lCodebase;
            public Int32 lMajor;
            public Int32 lMinor;
            public Int32 lBuild;
            /// <summary>
            /// Under the struct's default Ansi CharSet these String fields marshal as ANSI
            /// character pointers.
            /// </summary>
            public String Version;
            public String BuildDate;
            public String CopyRight;
        }

        /// <summary>
        /// 性别估计引擎的人脸输入
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ASGE_FSDK_GENDERFACEINPUT
        {
            public IntPtr rcFace;        //人脸数据（检测后传来的）集合的指针
            public IntPtr IOrient;       //人脸方向（检测后传来的）集合的指针
            public Int32 lFaceNumber;    //人脸个数
        }
        /// <summary>
        /// 性别估计引擎返回的性别结果
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ASGE_FSDK_GENDERRESULT
        {
            public IntPtr pGenderResultArray;     //检测到的性别集合，内存来源人用户缓存
            public Int32 lFaceNumber;          //集合大小
        }
        /// <summary>
        /// 性别识别引擎版本信息
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ASGE_FSDK_Version
        {
            public Int32 lCodebase;
            public Int32 lMajor;
            public Int32 lMinor;
            public Int32 lBuild;
            /// <summary>
            /// lFeatureLevel moves the string fields after it 4 bytes further along than in
            /// ASAE_FSDK_Version, so the two version structs cannot stand in for each other.
            /// </summary>
            public Int32 lFeatureLevel;
            public String Version;
            public String BuildDate;
            public String CopyRight;
        }

        /// <summary>
        /// 封装的离屏内存
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ASVLOFFSCREEN
        {
            public Int32 u32PixelArrayFormat;
            public Int32 i32Width;
            public Int32 i32Height;
            /// <summary>
            /// ByValArray embeds four pointer-sized slots inline, so the array assigned here must
            /// have four elements or marshalling fails.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.SysUInt)]
            public IntPtr[] ppu8Plane;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4, ArraySubType = UnmanagedType.I4)]
            public Int32[] pi32Pitch;
        }

        /// <summary>
        /// 矩形框
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MRECT
        {
            public Int32 left;      //矩形左上角的x坐标
            public Int32 top;       //矩形左上角的y坐标
            /// <summary>
            /// Width is right minus left and height is bottom minus top, so a box from (10,20) to
            /// (110,170) is 100 by 150.
            /// </summary>
            public Int32 right;     //矩形右下角的x坐标
            public Int32 bottom;    //矩形右下角的y坐标
        }

    }
}
