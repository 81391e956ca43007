/*
 * Wraps ASFGetGender the same way GetAge wraps ASFGetAge: it allocates an unmanaged
 * ASF_GenderInfo, calls the engine, reads the struct back and copies the per-face values into a
 * managed GenderInfo.
 */
using ArcFaceAPI.Common;
using ArcFaceAPI.Entity;
using ArcFaceAPI.Model;
using System;
using System.Runtime.InteropServices;

namespace ArcFaceAPI.ArcFunction
{
    /// <summary>
    /// 性别检测
    /// </summary>
    public class ArcGenderFunction
    {
        /// <summary>
        /// 获取性别信息，须先对人脸调用ASFProcess
        /// </summary>
        /// <param name="pEngine">传入的Engine对象</param>
        /// <param name="genderInfo">每张人脸的性别，与ASF_MultiFaceInfo中的人脸顺序相同</param>
        /// <returns>ASFGetGender的返回码，0成功，非0失败</returns>
        public static int GetGender(IntPtr pEngine, out GenderInfo genderInfo)
        {
            // Assigned first so the out value is a non-null object even when the native call
            // fails; in that case num stays 0 and genderArray null.
            genderInfo = new GenderInfo();
            IntPtr pGenderInfo = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ASF_GenderInfo)));
            try
            {
                int retCode = ASFFunctions.ASFGetGender(pEngine, pGenderInfo);
                if (retCode != 0)
                {
                    return retCode;
                }
                ASF_GenderInfo nativeInfo = (ASF_GenderInfo)Marshal.PtrToStructure(pGenderInfo, typeof(ASF_GenderInfo));
                genderInfo.num = nativeInfo.num;
                // With num 0 the array is empty and the copy is skipped; the finally block frees
                // the buffer on every return path.
                genderInfo.genderArray = new int[nativeInfo.num];
                if (nativeInfo.num > 0)
                {
                    Marshal.Copy(nativeInfo.genderArray, genderInfo.genderArray, 0, nativeInfo.num);
                }
                return retCode;
            }
            finally
            {
                Marshal.FreeHGlobal(pGenderInfo);
            }
        }
    }
}
