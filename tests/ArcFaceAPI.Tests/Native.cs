/*
 * Test fixture that pairs one engine, initialised with ArcFaceActivation's image settings, with
 * every unmanaged block a test allocates through it. Dispose uninitialises the engine and then
 * frees those blocks. Static helpers paint images in memory, while Put, Get, Ints and Floats move
 * values between managed and unmanaged memory. Detect wraps ASFDetectFaces on a BGR24 image.
 */
using ArcFaceAPI.ArcFunction;
using ArcFaceAPI.Common;
using ArcFaceAPI.Model;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Xunit;

namespace ArcFaceAPI.Tests
{
    /// <summary>
    /// One engine, initialised with ArcFaceActivation's image settings, and the unmanaged memory a
    /// test hands to it, freed together. Images are painted here: BGR24 rows with no padding.
    /// </summary>
    internal sealed class Native : IDisposable
    {
        /// <summary>
        /// A BGR24 image holds 40 × 20 × 3 = 2400 bytes; a gray image holds 800.
        /// </summary>
        public const int Width = 40;
        public const int Height = 20;
        public const int Bgr24 = (int)ASF_ImagePixelFormat.ASVL_PAF_RGB24_B8G8R8;
        public const int Gray = (int)ASF_ImagePixelFormat.ASVL_PAF_GRAY;

        /// <summary>
        /// Face 0 is blue-heavy (B 200, G 100, R 50: gray 116.7), face 1 red-heavy (B 30, G 60,
        /// R 150: gray 80), both on a plain dark background.
        /// </summary>
        public static readonly MRECT Face0 = new MRECT { left = 4, top = 5, right = 12, bottom = 15 };
        public static readonly MRECT Face1 = new MRECT { left = 24, top = 2, right = 36, bottom = 10 };

        private readonly List<IntPtr> blocks = new List<IntPtr>();
        /// <summary>
        /// A public field so the constructor can pass it by ref to ASFInitEngine.
        /// </summary>
        public IntPtr Engine = IntPtr.Zero;

        public Native()
        {
            // A failed init throws from the constructor, so no Dispose follows.
            Assert.Equal(0, ASFFunctions.ASFInitEngine(ArcFaceActivation.DetectMode,
                ArcFaceActivation.ImageDetectFaceOrientPriority, ArcFaceActivation.DetectFaceScaleVal,
                ArcFaceActivation.DetectFaceMaxNum, ArcFaceActivation.CombinedMask, ref Engine));
        }

        public IntPtr Alloc(int size)
        {
            IntPtr block = Marshal.AllocHGlobal(size);
            blocks.Add(block);
            return block;
        }

        /// <summary>
        /// The block is new, so StructureToPtr is told there is no old content to release.
        /// </summary>
        public IntPtr Put<T>(T value)
        {
            IntPtr block = Alloc(Marshal.SizeOf<T>());
            Marshal.StructureToPtr(value, block, false);
            return block;
        }

        public IntPtr Put(byte[] bytes)
        {
            IntPtr block = Alloc(bytes.Length);
            Marshal.Copy(bytes, 0, block, bytes.Length);
            return block;
        }

        public static T Get<T>(IntPtr block) => Marshal.PtrToStructure<T>(block);

        /// <summary>
        /// count must not exceed the number of entries the engine wrote at array.
        /// </summary>
        public static int[] Ints(IntPtr array, int count)
        {
            int[] values = new int[count];
            Marshal.Copy(array, values, 0, count);
            return values;
        }

        public static float[] Floats(IntPtr array, int count)
        {
            float[] values = new float[count];
            Marshal.Copy(array, values, 0, count);
            return values;
        }

        /// <summary>
        /// background must hold one byte per channel, for example Image(3, 10, 10, 10).
        /// </summary>
        public static byte[] Image(int channels, params byte[] background)
        {
            byte[] image = new byte[Width * Height * channels];
            Fill(image, channels, new MRECT { right = Width, bottom = Height }, background);
            return image;
        }

        /// <summary>
        /// right and bottom are exclusive: Face0 fills x 4..11 and y 5..14, which is 80 pixels.
        /// Rectangles must lie inside Width × Height.
        /// </summary>
        public static void Fill(byte[] image, int channels, MRECT rect, params byte[] colour)
        {
            for (int y = rect.top; y < rect.bottom; y++)
                for (int x = rect.left; x < rect.right; x++)
                    Array.Copy(colour, 0, image, (y * Width + x) * channels, channels);
        }

        public static byte[] TwoFaces()
        {
            byte[] image = Image(3, 10, 10, 10);
            Fill(image, 3, Face0, 200, 100, 50);
            Fill(image, 3, Face1, 30, 60, 150);
            return image;
        }

        /// <summary>
        /// ASFDetectFaces on a BGR24 image; returns the ASF_MultiFaceInfo block, read into faces.
        /// </summary>
        public IntPtr Detect(byte[] image, out ASF_MultiFaceInfo faces)
        {
            IntPtr detected = Alloc(Marshal.SizeOf<ASF_MultiFaceInfo>());
            Assert.Equal(0, ASFFunctions.ASFDetectFaces(Engine, Width, Height, Bgr24, Put(image), detected));
            faces = Get<ASF_MultiFaceInfo>(detected);
            return detected;
        }

        public void Dispose()
        {
            // The engine is uninitialised first, and then every block is freed.
            Assert.Equal(0, ASFFunctions.ASFUninitEngine(Engine));
            blocks.ForEach(Marshal.FreeHGlobal);
        }
    }
}
