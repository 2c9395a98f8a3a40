/*
 * Drives GammaCommon through the shared ConstFunctionList and CommonConstValue singletons, which
 * SetReceiverCard rewrites fully before each test. The tests check that GetGammaTable builds
 * tables for three sources and returns null when a table is refused. They also check how the
 * switches and low_effect set the last entry of GetGammaArr, and which gray depth
 * GetGrayScaleByGclkNumPerRef picks for each max-gamma value.
 */
using Common.Params;
using Nova.DMLayer.Object;
using Xunit;

namespace TBSGamma.Tests
{
    // one class, so the tests that set the singletons never run in parallel
    public class GammaCommonTests
    {
        /// <summary>
        /// Every switch is written, defaults included, so values left by an earlier test can't
        /// carry over.
        /// </summary>
        private static void SetReceiverCard(int maxGamma, bool multiModeHighBitGamma = false, bool support18BitGamma = false)
        {
            ConstFunctionList.Instance.IsMultiModeHighBitGamma = multiModeHighBitGamma;
            ConstFunctionList.Instance.IsSupport18BitGamma = support18BitGamma;
            ConstFunctionList.Instance.Low_effect = true;
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.GrayDepth = 16;
            CommonConstValue.Instance.ReceiverCardInstance.ConstData.CapabilityParam.MaxGamma = maxGamma;
            CommonConstValue.Instance.ReceiverCardInstance.VarData.DisplayParam.Gamma.RGammaInfo.Value = 2.8;
        }

        [Fact]
        public void GetGammaTable_MakesEachSourcesTables()
        {
            SetReceiverCard(65535);

            var tables = GammaCommon.Instance.GetGammaTable();

            Assert.Equal(3, tables.Count);
            foreach (var (source, size) in new[] { (GammaSource.Bit8, 256), (GammaSource.Bit10, 1024), (GammaSource.Bit10HDR, 1024) })
            {
                var list = tables[source];
                // HDR gets only the table keyed true, while 8-bit and 10-bit also get a second
                // table keyed false.
                Assert.Equal(source == GammaSource.Bit10HDR ? 1 : 2, list.Count);
                Assert.Equal(0, list[0][true][0]);
                Assert.Equal(size, list[0][true].Length);
                // The table keyed true always tops out at 262143 (2^18 − 1), whereas the false
                // table ends at MaxGamma, 65535.
                Assert.Equal(262143, list[0][true][size - 1]);
                if (list.Count == 2)
                {
                    Assert.Equal(size, list[1][false].Length);
                    Assert.Equal(65535, list[1][false][size - 1]);
                }
            }
        }

        [Fact]
        public void GetGammaTable_ReturnsNullWhenATableIsRefused()
        {
            // A MaxGamma of 100 makes the whole result null, not a partial dictionary.
            SetReceiverCard(100);

            Assert.Null(GammaCommon.Instance.GetGammaTable());
        }

        [Theory]
        [InlineData(false, false, 0, 0, 4095)]
        [InlineData(true, true, 0, 0, 4095)]
        [InlineData(true, false, 0, 0, 65535)]
        [InlineData(false, false, 1, 0, 65535)]
        [InlineData(false, false, 0, 1, 65535)]
        public void GetGammaArr_TakesGrayDepthFromMaxGammaOnlyWhenEverySwitchIsOff(bool multiModeHighBitGamma, bool support18BitGamma, int is22BitOpen, int lowEffect, int lastEntry)
        {
            SetReceiverCard(4095, multiModeHighBitGamma, support18BitGamma);
            var parameters = new GammaParameter { gammaValue = 2.2, lumratio = 1.0, lowgray_set = 0.0625, gamma_max = 4095, low_effect = lowEffect };

            var table = GammaCommon.Instance.GetGammaArr(out bool ok, parameters, 8, is22BitOpen, 24, 16);

            Assert.True(ok);
            // With 8-bit input the last index is 255. It gives 4095 with all switches off or both
            // card switches on, and 65535 when only multi-mode, 22-bit or low_effect is on.
            Assert.Equal(lastEntry, table[is22BitOpen == 1][255]);
        }

        [Theory]
        [InlineData(2047, 11)]
        [InlineData(4095, 12)]
        [InlineData(8191, 13)]
        [InlineData(16383, 14)]
        [InlineData(32767, 15)]
        [InlineData(65536, 16)]
        [InlineData(65537, 12)]
        public void GetGrayScaleByGclkNumPerRef_GivesTheDepthOfEachRange(int maxGamma, byte grayScale)
        {
            // Each 2^n − 1 from 2047 to 32767 maps to n bits, 65536 gives 16, and 65537 falls back
            // to 12.
            Assert.Equal(grayScale, GammaCommon.Instance.GetGrayScaleByGclkNumPerRef(maxGamma));
        }
    }
}
