/*
 * Reads one or two 24-bit BMP files, runs face detection and processing on each, and prints each
 * face's rectangle, age and gender; with two files it also compares the first face of each and
 * prints the similarity. Main owns the engine handle. ShowFaces takes each file through ReadBmp,
 * detection, processing and, when asked, feature extraction. Every unmanaged block comes from
 * Alloc or Copy and is kept in the shared blocks list, so feature pointers returned by ShowFaces
 * stay valid until Main's finally block frees them all after uninitialising the engine. Check
 * turns each nonzero engine code into an InvalidOperationException.
 */
using ArcFaceAPI.ArcFunction;
using ArcFaceAPI.Common;
using ArcFaceAPI.Entity;
using ArcFaceAPI.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace ArcFaceExample
{
    /// <summary>
    /// Prints the faces of one or two 24-bit BMP files with their ages and genders, and, given two
    /// files, the similarity of their first faces. The engine must have been activated on this
    /// machine beforehand; the stand-in engine in stubs/ refuses activation and needs none.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Pixel format passed to every image call; ReadBmp produces rows in this layout.
        /// </summary>
        private const int Bgr24 = (int)ASF_ImagePixelFormat.ASVL_PAF_RGB24_B8G8R8;

        /// <summary>
        /// Every block from Alloc lands here and is freed only in Main's finally, which keeps pixel
        /// and feature blocks alive across both files.
        /// </summary>
        private static readonly List<IntPtr> blocks = new List<IntPtr>();

        public static int Main(string[] args)
        {
            // Exit codes: 2 for wrong usage, 1 for a caught failure, 0 for success.
            if (args.Length < 1 || args.Length > 2)
            {
                Console.WriteLine("usage: ArcFaceExample a.bmp [b.bmp]");
                return 2;
            }
            // Stays zero if initialisation never fills the handle, which the finally block checks
            // before uninitialising.
            IntPtr engine = IntPtr.Zero;
            try
            {
                Check("ASFInitEngine", ASFFunctions.ASFInitEngine(ArcFaceActivation.DetectMode,
                    ArcFaceActivation.ImageDetectFaceOrientPriority, ArcFaceActivation.DetectFaceScaleVal,
                    ArcFaceActivation.DetectFaceMaxNum, ArcFaceActivation.CombinedMask, ref engine));
                List<IntPtr> features = new List<IntPtr>();
                foreach (string path in args)
                {
                    // Features are extracted only when two files are given; with one file
                    // ShowFaces returns IntPtr.Zero, the list holds one entry and no comparison
                    // runs.
                    features.Add(ShowFaces(engine, path, args.Length == 2));
                }
                // Each path adds exactly one entry, so the count equals args.Length.
                if (features.Count == 2)
                {
                    float similarity = 0;
                    Check("ASFFaceFeatureCompare", ASFFunctions.ASFFaceFeatureCompare(engine, features[0], features[1], ref similarity));
                    Console.WriteLine("similarity of the first faces: {0:F4}", similarity);
                }
                return 0;
            }
            catch (Exception e) when (e is InvalidOperationException || e is InvalidDataException || e is IOException)
            {
                // FileNotFoundException and DirectoryNotFoundException derive from IOException and
                // so end here; other exceptions propagate after the finally block runs.
                Console.WriteLine(e.Message);
                return 1;
            }
            finally
            {
                if (engine != IntPtr.Zero)
                {
                    ASFFunctions.ASFUninitEngine(engine);
                }
                // Runs after uninit, once for all blocks of both files.
                blocks.ForEach(Marshal.FreeHGlobal);
            }
        }

        /// <summary>
        /// Detects and prints the faces of one file; with extract, returns a copy of the first
        /// face's ASF_FaceFeature, since the engine reuses its own buffer on the next extraction.
        /// </summary>
        private static IntPtr ShowFaces(IntPtr engine, string path, bool extract)
        {
            int width, height;
            // The unmanaged pixel copy is reused by detection, processing and extraction below.
            IntPtr pixels = Copy(ReadBmp(path, out width, out height));
            // The engine fills this block; its faceRects, faceOrients and faceID fields are
            // pointers that are read later through Marshal.
            IntPtr detected = Alloc(Marshal.SizeOf(typeof(ASF_MultiFaceInfo)));
            Check("ASFDetectFaces", ASFFunctions.ASFDetectFaces(engine, width, height, Bgr24, pixels, detected));
            // Processing works on the faces just detected, so it must follow ASFDetectFaces; age
            // and gender are read only after it.
            Check("ASFProcess", ASFFunctions.ASFProcess(engine, width, height, Bgr24, pixels, detected, ArcFaceActivation.CombinedMask));
            AgeInfo ages;
            GenderInfo genders;
            Check("ArcAgeFunction.GetAge", ArcAgeFunction.GetAge(engine, out ages));
            Check("ArcGenderFunction.GetGender", ArcGenderFunction.GetGender(engine, out genders));

            ASF_MultiFaceInfo faces = (ASF_MultiFaceInfo)Marshal.PtrToStructure(detected, typeof(ASF_MultiFaceInfo));
            Console.WriteLine("{0}: {1} face(s)", path, faces.faceNum);
            // Ages and genders are indexed by face, so their arrays are expected to hold at least
            // faceNum entries.
            for (int i = 0; i < faces.faceNum; i++)
            {
                MRECT rect = Rect(faces, i);
                Console.WriteLine("  face {0}: left {1}, top {2}, right {3}, bottom {4}; age {5}, gender {6}",
                    i, rect.left, rect.top, rect.right, rect.bottom, ages.ageArray[i], genders.genderArray[i]);
            }
            if (!extract)
            {
                return IntPtr.Zero;
            }
            // Comparison needs a face in each file; this exception is caught in Main and gives
            // exit code 1.
            if (faces.faceNum == 0)
            {
                throw new InvalidDataException(path + ": no face to compare");
            }

            // ReadInt32 at the start of the orient and ID arrays reads entry 0, matching
            // Rect(faces, 0).
            SingleFaceInfo face = new SingleFaceInfo
            {
                faceRect = Rect(faces, 0),
                faceOrient = Marshal.ReadInt32(faces.faceOrients),
                faceID = Marshal.ReadInt32(faces.faceID),
            };
            IntPtr faceInfo = Alloc(Marshal.SizeOf(typeof(SingleFaceInfo)));
            Marshal.StructureToPtr(face, faceInfo, false);
            IntPtr feature = Alloc(Marshal.SizeOf(typeof(ASF_FaceFeature)));
            Check("ASFFaceFeatureExtract", ASFFunctions.ASFFaceFeatureExtract(engine, width, height, Bgr24, pixels, faceInfo, feature));
            // The engine's feature pointer is replaced with a private copy, and the struct is
            // written back into the same block, so the returned block points at memory this
            // program owns.
            ASF_FaceFeature value = (ASF_FaceFeature)Marshal.PtrToStructure(feature, typeof(ASF_FaceFeature));
            byte[] bytes = new byte[value.featureSize];
            Marshal.Copy(value.feature, bytes, 0, bytes.Length);
            value.feature = Copy(bytes);
            Marshal.StructureToPtr(value, feature, false);
            return feature;
        }

        /// <summary>
        /// Reads a 24-bit uncompressed BMP into top-down BGR24 rows with no padding.
        /// </summary>
        private static byte[] ReadBmp(string path, out int width, out int height)
        {
            // Offsets follow the BMP header: bits per pixel at 28 must be 24, and compression at
            // 30 must be 0 (none).
            byte[] file = File.ReadAllBytes(path);
            if (file.Length < 54 || file[0] != 'B' || file[1] != 'M'
                || BitConverter.ToUInt16(file, 28) != 24 || BitConverter.ToUInt32(file, 30) != 0)
            {
                throw new InvalidDataException(path + ": not a 24-bit uncompressed BMP");
            }
            // Pixel data offset at 10, width at 18, height at 22; a negative height marks rows
            // stored top-down.
            int offset = BitConverter.ToInt32(file, 10);
            width = BitConverter.ToInt32(file, 18);
            int rows = BitConverter.ToInt32(file, 22);
            height = Math.Abs(rows);
            // BMP rows are padded to a multiple of 4 bytes: width 5 gives 15 bytes, rounded up to
            // 16.
            int stride = (width * 3 + 3) & ~3;
            // The end of the pixel data is computed in long so that a large stride times height
            // cannot wrap past int before the length check.
            if (width <= 0 || height == 0 || offset < 0 || (long)offset + (long)stride * height > file.Length)
            {
                throw new InvalidDataException(path + ": BMP pixel data is missing or cut short");
            }
            byte[] pixels = new byte[width * 3 * height];
            for (int y = 0; y < height; y++)
            {
                // Bottom-up files are flipped: with height 3 and a positive row count, output row
                // 0 reads stored row 2.
                int source = rows < 0 ? y : height - 1 - y;
                Array.Copy(file, offset + source * stride, pixels, y * width * 3, width * 3);
            }
            return pixels;
        }

        /// <summary>
        /// faceRects points to a contiguous MRECT array; index 1 is read one MRECT size past the
        /// start.
        /// </summary>
        private static MRECT Rect(ASF_MultiFaceInfo faces, int index)
        {
            IntPtr rect = faces.faceRects + index * Marshal.SizeOf(typeof(MRECT));
            return (MRECT)Marshal.PtrToStructure(rect, typeof(MRECT));
        }

        private static void Check(string call, int code)
        {
            if (code != 0)
            {
                throw new InvalidOperationException(call + " failed with code " + code);
            }
        }

        /// <summary>
        /// Registers the block in blocks so Main frees it; callers never free blocks themselves.
        /// </summary>
        private static IntPtr Alloc(int size)
        {
            IntPtr block = Marshal.AllocHGlobal(size);
            blocks.Add(block);
            return block;
        }

        private static IntPtr Copy(byte[] bytes)
        {
            IntPtr block = Alloc(bytes.Length);
            Marshal.Copy(bytes, 0, block, bytes.Length);
            return block;
        }
    }
}
