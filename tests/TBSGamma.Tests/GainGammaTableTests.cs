/*
 * Tests GainGammaTable directly. A valid 8-bit source gives a 256-entry table running from 0 to
 * gamma_max, a 9-bit source is refused with a null table, and IntArrayToString puts the given
 * number of values on each line with no trailing newline.
 */
using Xunit;

namespace TBSGamma.Tests
{
    public class GainGammaTableTests
    {
        [Fact]
        public void GetGammaTable_FillsTheInputSourcesEntries()
        {
            var config = new DataConfig { gamma = 2.2, input_source_bit = 8, data_path_bit_depth = 24, panel_bit_depth = 12, lumratio = 1.0, lowgray_set = 0.0625, gamma_max = 4095 };

            Assert.True(new GainGammaTable().GetGammaTable(out int[] table, ref config));
            Assert.Equal(256, table.Length);
            Assert.Equal(0, table[0]);
            // The last entry equals gamma_max, which is 4095 here (12 bits).
            Assert.Equal(4095, table[255]);
        }

        [Fact]
        public void GetGammaTable_GivesNoTableForRefusedParameters()
        {
            // Only input_source_bit differs from the passing case, so the 9 alone makes the call
            // fail.
            var config = new DataConfig { gamma = 2.2, input_source_bit = 9, data_path_bit_depth = 24, panel_bit_depth = 12, lumratio = 1.0, lowgray_set = 0.0625, gamma_max = 4095 };

            Assert.False(new GainGammaTable().GetGammaTable(out int[] table, ref config));
            Assert.Null(table);
        }

        [Theory]
        [InlineData(new[] { 1, 2, 3, 4, 5 }, "1 2\n3 4\n5")]
        [InlineData(new[] { 1, 2, 3, 4 }, "1 2\n3 4")]
        public void IntArrayToString_BreaksTheLineAfterEveryLengthValues(int[] data, string text)
        {
            Assert.Equal(text, GainGammaTable.IntArrayToString(data, 2));
        }
    }
}
