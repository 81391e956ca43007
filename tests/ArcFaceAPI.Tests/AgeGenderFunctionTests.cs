/*
 * Tests for the ArcAgeFunction.GetAge and ArcGenderFunction.GetGender wrappers. After the two
 * painted faces are processed, each wrapper returns 0 and copies one entry per face into a managed
 * AgeInfo or GenderInfo. Called with a zero engine handle, each returns a nonzero code.
 */
using ArcFaceAPI.ArcFunction;
using ArcFaceAPI.Common;
using ArcFaceAPI.Entity;
using System;
using Xunit;

namespace ArcFaceAPI.Tests
{
    public class AgeGenderFunctionTests
    {
        /// <summary>
        /// Detects and processes the two painted faces, as a caller does before asking for ages or
        /// genders.
        /// </summary>
        private static Native Processed()
        {
            // The returned Native is not disposed here; each caller's using block disposes it.
            Native native = new Native();
            byte[] image = Native.TwoFaces();
            IntPtr detected = native.Detect(image, out _);
            Assert.Equal(0, ASFFunctions.ASFProcess(native.Engine, Native.Width, Native.Height, Native.Bgr24,
                native.Put(image), detected, ArcFaceActivation.CombinedMask));
            return native;
        }

        [Fact]
        public void GetAgeCopiesEachFacesAgeAndPassesFailuresOn()
        {
            using (Native native = Processed())
            {
                Assert.Equal(0, ArcAgeFunction.GetAge(native.Engine, out AgeInfo ages));
                Assert.Equal(2, ages.num);
                Assert.Equal(new[] { 38, 26 }, ages.ageArray);
            }
            // A zero handle must give a nonzero code rather than data.
            Assert.NotEqual(0, ArcAgeFunction.GetAge(IntPtr.Zero, out _));
        }

        [Fact]
        public void GetGenderCopiesEachFacesGenderAndPassesFailuresOn()
        {
            using (Native native = Processed())
            {
                Assert.Equal(0, ArcGenderFunction.GetGender(native.Engine, out GenderInfo genders));
                Assert.Equal(2, genders.num);
                Assert.Equal(new[] { 0, 1 }, genders.genderArray);
            }
            Assert.NotEqual(0, ArcGenderFunction.GetGender(IntPtr.Zero, out _));
        }
    }
}
