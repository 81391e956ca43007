/*
 * Tests for the ASFFunctions entry points against the engine this project loads, using Native to
 * own one engine and every unmanaged block per test. Tests paint small synthetic images with
 * Native, run them through detection and processing, read the results back through Native.Get,
 * Ints and Floats, and compare them with fixed expected values. Activation and active-file calls
 * are expected to fail. Feature, liveness, 3D-angle and descriptor-based (Ex) calls are each
 * exercised, and the version strings are checked.
 */
using ArcFaceAPI.ArcFunction;
using ArcFaceAPI.Common;
using ArcFaceAPI.Entity;
using ArcFaceAPI.Model;
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace ArcFaceAPI.Tests
{
    public class ASFFunctionsTests
    {
        [Fact]
        public void ActivationAndActiveFileInfoAreRefused()
        {
            // The key is chosen by process bitness.
            string key = Environment.Is64BitProcess ? ArcFaceActivation.ArcFDKey64 : ArcFaceActivation.ArcFDKey32;
            // A nonzero return means the call was refused.
            Assert.NotEqual(0, ASFFunctions.ASFActivation(ArcFaceActivation.ArcAPP_ID, key));
            Assert.NotEqual(0, ASFFunctions.ASFOnlineActivation(ArcFaceActivation.ArcAPP_ID, key));
            // The block is freed in finally even if the assertion throws.
            IntPtr info = Marshal.AllocHGlobal(Marshal.SizeOf<ASF_ActiveFileInfo>());
            try
            {
                Assert.NotEqual(0, ASFFunctions.ASFGetActiveFileInfo(info));
            }
            finally
            {
                Marshal.FreeHGlobal(info);
            }
        }

        [Fact]
        public void EngineInitsAndUninitsWithImageAndVideoSettings()
        {
            // An image-mode engine is created and disposed at once, so the image settings go
            // through init and uninit before the video settings below.
            using (new Native())
            {
            }
            IntPtr engine = IntPtr.Zero;
            Assert.Equal(0, ASFFunctions.ASFInitEngine(ArcFaceActivation.DetectModeVideo,
                ArcFaceActivation.VideoDetectFaceOrientPriority, ArcFaceActivation.DetectFaceScaleVal,
                ArcFaceActivation.DetectFaceMaxNum, ArcFaceActivation.CombinedMaskVideo, ref engine));
            Assert.NotEqual(IntPtr.Zero, engine);
            // No Native owns this engine, so it is uninitialised here directly.
            Assert.Equal(0, ASFFunctions.ASFUninitEngine(engine));
        }

        [Fact]
        public void DetectFacesFindsEachFaceLeftToRight()
        {
            using (Native native = new Native())
            {
                native.Detect(Native.TwoFaces(), out ASF_MultiFaceInfo faces);
                Assert.Equal(2, faces.faceNum);
                // Face0 (left 4) comes before Face1 (left 24), which is the left-to-right order
                // the test name states.
                Assert.Equal(Native.Face0, Native.Get<MRECT>(faces.faceRects));
                Assert.Equal(Native.Face1, Native.Get<MRECT>(faces.faceRects + Marshal.SizeOf<MRECT>()));
                Assert.Equal(new[] { (int)ArcFaceDictionary.OrientCode.FOC_0, (int)ArcFaceDictionary.OrientCode.FOC_0 }, Native.Ints(faces.faceOrients, 2));
                Assert.Equal(new[] { 0, 1 }, Native.Ints(faces.faceID, 2));

                // A uniform image with every byte 90 yields no faces.
                native.Detect(Native.Image(3, 90, 90, 90), out faces);
                Assert.Equal(0, faces.faceNum);

                IntPtr detected = native.Alloc(Marshal.SizeOf<ASF_MultiFaceInfo>());
                IntPtr gray = native.Put(Native.Image(1, 0));
                // ASFDetectFaces is expected to refuse the gray format; both blocks belong to
                // native and are freed on dispose.
                Assert.NotEqual(0, ASFFunctions.ASFDetectFaces(native.Engine, Native.Width, Native.Height, Native.Gray, gray, detected));
            }
        }

        [Fact]
        public void Face3DAngleFollowsEachFacesPlace()
        {
            using (Native native = new Native())
            {
                byte[] image = Native.TwoFaces();
                IntPtr detected = native.Detect(image, out _);
                Assert.Equal(0, ASFFunctions.ASFProcess(native.Engine, Native.Width, Native.Height, Native.Bgr24,
                    native.Put(image), detected, ArcFaceActivation.CombinedMask));
                IntPtr angles = native.Alloc(Marshal.SizeOf<ASF_Face3DAngle>());
                Assert.Equal(0, ASFFunctions.ASFGetFace3DAngle(native.Engine, angles));
                ASF_Face3DAngle angle = Native.Get<ASF_Face3DAngle>(angles);
                Assert.Equal(2, angle.num);
                Assert.Equal(new[] { 0f, 0f }, Native.Floats(angle.roll, 2));
                Assert.Equal(new[] { -27f, 22.5f }, Native.Floats(angle.yaw, 2));
                Assert.Equal(new[] { 0f, -18f }, Native.Floats(angle.pitch, 2));
                Assert.Equal(new[] { 0, 0 }, Native.Ints(angle.status, 2));
            }
        }

        [Fact]
        public void RgbLivenessUsesTheThresholdSetAndRefusesOneOutOfRange()
        {
            using (Native native = new Native())
            {
                // Black image with one rectangle at x 10..20, y 5..15: its left half is painted 50
                // and its right half 152; detection finds a single face there.
                byte[] image = Native.Image(3, 0, 0, 0);
                Native.Fill(image, 3, new MRECT { left = 10, top = 5, right = 15, bottom = 15 }, 50, 50, 50);
                Native.Fill(image, 3, new MRECT { left = 15, top = 5, right = 20, bottom = 15 }, 152, 152, 152);
                IntPtr detected = native.Detect(image, out _);
                IntPtr pixels = native.Put(image);
                IntPtr result = native.Alloc(Marshal.SizeOf<ASF_LivenessInfo>());
                // Each call reruns processing before reading the score, so it reflects whatever
                // threshold is in force at that moment.
                Func<int> live = () =>
                {
                    Assert.Equal(0, ASFFunctions.ASFProcess(native.Engine, Native.Width, Native.Height, Native.Bgr24,
                        pixels, detected, ArcFaceActivation.CombinedMask));
                    Assert.Equal(0, ASFFunctions.ASFGetLivenessScore(native.Engine, result));
                    ASF_LivenessInfo info = Native.Get<ASF_LivenessInfo>(result);
                    Assert.Equal(1, info.num);
                    return Native.Ints(info.isLive, 1)[0];
                };

                // With the default threshold the face reads as not live.
                Assert.Equal(0, live());
                IntPtr threshold = native.Put(new ASF_LivenessThreshold { thresholdmodel_BGR = 0.3f, thresholdmodel_IR = 0.5f });
                Assert.Equal(0, ASFFunctions.ASFSetLivenessParam(native.Engine, threshold));
                // After the BGR threshold is set to 0.3, the same face reads as live.
                Assert.Equal(1, live());
                threshold = native.Put(new ASF_LivenessThreshold { thresholdmodel_BGR = 1.5f, thresholdmodel_IR = 0.5f });
                // A BGR threshold of 1.5 is refused, and the next check shows the 0.3 setting
                // still applies.
                Assert.NotEqual(0, ASFFunctions.ASFSetLivenessParam(native.Engine, threshold));
                Assert.Equal(1, live());
            }
        }

        [Fact]
        public void IrLivenessReadsTheGrayImage()
        {
            using (Native native = new Native())
            {
                // Faces are found on the colour image, and then the IR pass reuses those
                // rectangles on a separate gray image.
                IntPtr detected = native.Detect(Native.TwoFaces(), out _);
                byte[] gray = Native.Image(1, 0);
                Native.Fill(gray, 1, Native.Face0, 255);
                // Face 0 is painted 255 and then its left half (x 4..8) is repainted 0; face 1 is
                // 128. The expected liveness is live for face 0 and not live for face 1.
                Native.Fill(gray, 1, new MRECT { left = 4, top = 5, right = 8, bottom = 15 }, 0);
                Native.Fill(gray, 1, Native.Face1, 128);
                Assert.Equal(0, ASFFunctions.ASFProcess_IR(native.Engine, Native.Width, Native.Height, Native.Gray,
                    native.Put(gray), detected, ArcFaceActivation.CombinedMask));
                IntPtr result = native.Alloc(Marshal.SizeOf<ASF_LivenessInfo>());
                Assert.Equal(0, ASFFunctions.ASFGetLivenessScore_IR(native.Engine, result));
                ASF_LivenessInfo info = Native.Get<ASF_LivenessInfo>(result);
                Assert.Equal(new[] { 1, 0 }, Native.Ints(info.isLive, info.num));
            }
        }

        /// <summary>
        /// Extracts the feature of the face in rect and copies it out of the engine's buffer, which
        /// the next extraction reuses.
        /// </summary>
        private static IntPtr Feature(Native native, IntPtr pixels, MRECT rect)
        {
            // Only the rectangle is set; orient and ID keep their default of 0.
            SingleFaceInfo face = new SingleFaceInfo { faceRect = rect };
            IntPtr feature = native.Alloc(Marshal.SizeOf<ASF_FaceFeature>());
            Assert.Equal(0, ASFFunctions.ASFFaceFeatureExtract(native.Engine, Native.Width, Native.Height, Native.Bgr24,
                pixels, native.Put(face), feature));
            ASF_FaceFeature value = Native.Get<ASF_FaceFeature>(feature);
            byte[] bytes = new byte[value.featureSize];
            Marshal.Copy(value.feature, bytes, 0, bytes.Length);
            value.feature = native.Put(bytes);
            // The returned block and the copied bytes belong to native and are freed on dispose.
            return native.Put(value);
        }

        [Fact]
        public void FeatureCompareGivesOneForTheSameFaceAndLessForAnother()
        {
            using (Native native = new Native())
            {
                IntPtr pixels = native.Put(Native.TwoFaces());
                IntPtr first = Feature(native, pixels, Native.Face0);
                IntPtr second = Feature(native, pixels, Native.Face1);
                Assert.Equal(16, Native.Get<ASF_FaceFeature>(first).featureSize);

                float similarity = 0;
                Assert.Equal(0, ASFFunctions.ASFFaceFeatureCompare(native.Engine, first, first, ref similarity));
                // A feature compared with itself gives exactly 1.
                Assert.Equal(1f, similarity);
                Assert.Equal(0, ASFFunctions.ASFFaceFeatureCompare(native.Engine, first, second, ref similarity));
                // Checked to 4 decimals; 36 matches the gap between face 0's gray 116 and face 1's
                // gray 80 given on Native.Face0.
                Assert.Equal(1 - 36 / 255f, similarity, 4);
            }
        }

        /// <summary>
        /// An ASVLOFFSCREEN over the image, each row padded to a pitch wider than its pixels.
        /// </summary>
        private static IntPtr Offscreen(Native native, byte[] image, int format, int channels)
        {
            // Each row gets 8 bytes of slack: a pitch of 128 for BGR24 (40 × 3 + 8) and 48 for
            // gray.
            int pitch = Native.Width * channels + 8;
            byte[] padded = new byte[pitch * Native.Height];
            for (int y = 0; y < Native.Height; y++)
                Array.Copy(image, y * Native.Width * channels, padded, y * pitch, Native.Width * channels);
            return native.Put(new ArcFaceModel.ASVLOFFSCREEN
            {
                u32PixelArrayFormat = format,
                i32Width = Native.Width,
                i32Height = Native.Height,
                ppu8Plane = new[] { native.Put(padded), IntPtr.Zero, IntPtr.Zero, IntPtr.Zero },
                pi32Pitch = new[] { pitch, 0, 0, 0 },
            });
        }

        [Fact]
        public void ExCallsReadTheImageDescriptorWithItsPitch()
        {
            using (Native native = new Native())
            {
                IntPtr image = Offscreen(native, Native.TwoFaces(), Native.Bgr24, 3);
                IntPtr detected = native.Alloc(Marshal.SizeOf<ASF_MultiFaceInfo>());
                Assert.Equal(0, ASFFunctions.ASFDetectFacesEx(native.Engine, image, detected));
                ASF_MultiFaceInfo faces = Native.Get<ASF_MultiFaceInfo>(detected);
                Assert.Equal(2, faces.faceNum);
                // Face1 is found at the same place as in the unpadded image, so the pitch was
                // honoured.
                Assert.Equal(Native.Face1, Native.Get<MRECT>(faces.faceRects + Marshal.SizeOf<MRECT>()));

                Assert.Equal(0, ASFFunctions.ASFProcessEx(native.Engine, image, detected, ArcFaceActivation.CombinedMask));
                IntPtr ages = native.Alloc(Marshal.SizeOf<ASF_AgeInfo>());
                Assert.Equal(0, ASFFunctions.ASFGetAge(native.Engine, ages));
                ASF_AgeInfo age = Native.Get<ASF_AgeInfo>(ages);
                // These are the same ages GetAge returns for the unpadded image.
                Assert.Equal(new[] { 38, 26 }, Native.Ints(age.ageArray, age.num));

                byte[] gray = Native.Image(1, 0);
                // Only Face1's region is bright in the gray image, and the expected liveness is
                // not live for face 0 and live for face 1.
                Native.Fill(gray, 1, new MRECT { left = 24, top = 2, right = 30, bottom = 10 }, 255);
                IntPtr grayImage = Offscreen(native, gray, Native.Gray, 1);
                Assert.Equal(0, ASFFunctions.ASFProcessEx_IR(native.Engine, grayImage, detected, ArcFaceActivation.CombinedMask));
                IntPtr live = native.Alloc(Marshal.SizeOf<ASF_LivenessInfo>());
                Assert.Equal(0, ASFFunctions.ASFGetLivenessScore_IR(native.Engine, live));
                ASF_LivenessInfo liveness = Native.Get<ASF_LivenessInfo>(live);
                Assert.Equal(new[] { 0, 1 }, Native.Ints(liveness.isLive, liveness.num));

                SingleFaceInfo face = new SingleFaceInfo { faceRect = Native.Face0 };
                IntPtr feature = native.Alloc(Marshal.SizeOf<ASF_FaceFeature>());
                Assert.Equal(0, ASFFunctions.ASFFaceFeatureExtractEx(native.Engine, image, native.Put(face), feature));
                ASF_FaceFeature value = Native.Get<ASF_FaceFeature>(feature);
                byte[] bytes = new byte[value.featureSize];
                Marshal.Copy(value.feature, bytes, 0, bytes.Length);
                // Every byte equals 116, the whole part of face 0's gray level given on
                // Native.Face0.
                Assert.All(bytes, b => Assert.Equal(116, b));
            }
        }

        [Fact]
        public void VersionStringsAreTheStandIns()
        {
            ASF_VERSION version = ASFFunctions.ASFGetVersion();
            // The version fields are pointers to ANSI strings.
            Assert.False(string.IsNullOrEmpty(Marshal.PtrToStringAnsi(version.Version)));
            Assert.False(string.IsNullOrEmpty(Marshal.PtrToStringAnsi(version.BuildDate)));
            Assert.Contains("stand-in", Marshal.PtrToStringAnsi(version.CopyRight));
        }
    }
}
