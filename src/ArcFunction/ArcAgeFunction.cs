/*
 * Wraps ASFGetAge so callers get ages in a managed AgeInfo instead of raw pointers: it allocates
 * an unmanaged ASF_AgeInfo, calls the engine, reads the struct back and copies the age array out.
 */
using ArcFaceAPI.Common;
using ArcFaceAPI.Entity;
using ArcFaceAPI.Model;
using System;
using System.Runtime.InteropServices;


namespace ArcFaceAPI.ArcFunction
{
    /// <summary>
    /// 年龄检测
    /// </summary>
    public class ArcAgeFunction
    {
        /// <summary>
        /// 获取年龄信息，须先对人脸调用ASFProcess
        /// </summary>
        /// <param name="pEngine">传入的Engine对象</param>
        /// <param name="ageInfo">每张人脸的年龄，与ASF_MultiFaceInfo中的人脸顺序相同</param>
        /// <returns>ASFGetAge的返回码，0成功，非0失败</returns>
        public static int GetAge(IntPtr pEngine, out AgeInfo ageInfo)
        {
            // Assigned first so the out value is a non-null object even on failure, where num
            // stays 0 and ageArray null.
            ageInfo = new AgeInfo();
            IntPtr pAgeInfo = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ASF_AgeInfo)));
            try
            {
                int retCode = ASFFunctions.ASFGetAge(pEngine, pAgeInfo);
                if (retCode != 0)
                {
                    return retCode;
                }
                ASF_AgeInfo nativeInfo = (ASF_AgeInfo)Marshal.PtrToStructure(pAgeInfo, typeof(ASF_AgeInfo));
                ageInfo.num = nativeInfo.num;
                // A count of 0 gives an empty array and skips the copy, since there is nothing to
                // read.
                ageInfo.ageArray = new int[nativeInfo.num];
                if (nativeInfo.num > 0)
                {
                    Marshal.Copy(nativeInfo.ageArray, ageInfo.ageArray, 0, nativeInfo.num);
                }
                return retCode;
            }
            finally
            {
                Marshal.FreeHGlobal(pAgeInfo);
            }
        }
    }
}
