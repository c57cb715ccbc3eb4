/*
 * Checks that SensitivitySearchResult derives a header title from a measurement file name, and
 * turns a recalled measurement CSV into header and value text. The Output helper recalls a
 * temporary file and deletes it before calling GetOutputResult, so the result is built from data
 * already read into memory.
 */
using System.IO;
using CTCSVCombine.ResultObject;
using Xunit;

namespace CTCSVCombine.Tests
{
    public class SensitivitySearchResultTests
    {
        [Theory]
        [InlineData("/data/input_WLAN_11a_Sensitivity_Search_Range_T1_CH36.csv", "\nSensitivity\nSearch\nRange\nT#1 CH#36")]
        [InlineData("/data/input_BT_BREDR_FER_Sensitivity_Search_Spot_T2_CH39.csv", "\nSensitivity\nSearch\nSpot\nT#2 CH#39")]
        public void CreateMeasurementItemTitleTurnsTheFileNameIntoTheHeaderTitle(string fileName, string title)
        {
            // The title drops the measurement name, starts with a newline, and puts each remaining
            // name part on its own line.
            Assert.Equal(title, SensitivitySearchResult.CreateMeasurementItemTitle("/data/input.csv", fileName));
        }

        private static string[] Output(string fileText, string titleName = "\"M\"")
        {
            string fileName = Path.Combine(Directory.CreateTempSubdirectory().FullName, "input_M.csv");
            File.WriteAllText(fileName, fileText);
            SensitivitySearchResult result = new SensitivitySearchResult();
            result.RecallCsvFile("input.csv", fileName);
            Directory.Delete(Path.GetDirectoryName(fileName), true);
            // The title is set after the recall and before the output is built.
            result.MeasurementItemTitleName = titleName;

            string title = string.Empty;
            string values = string.Empty;
            result.GetOutputResult(ref title, ref values);
            return new[] { title, values };
        }

        [Fact]
        public void GetOutputResultAddsRssiForPerOnlyAndNumbersEachRow()
        {
            // RSSI is inserted before PER, and every column name takes the number of its row.
            Assert.Equal(new[] { "\"M\nPower Level (dBm) [1]\",\"M\nRSSI [1]\",\"M\nPER (%) [1]\",\"M\nPower Level (dBm) [2]\",\"M\nRSSI [2]\",\"M\nPER (%) [2]\"", "-80.0,-79,5.0,-82.0,-81,9.5" },
                         Output("Power Level (dBm),PER (%),RSSI\n-80.0,5.0,-79\n-82.0,9.5,-81\n"));
            // A FER file has no RSSI, so no RSSI column is added.
            Assert.Equal(new[] { "\"M\nPower Level (dBm) [1]\",\"M\nFER (%) [1]\"", "-90.5,0.1" },
                         Output("Power Level (dBm),FER (%)\n-90.5,0.1\n"));
            // A bare title gives the same cells as a quoted one.
            Assert.Equal(new[] { "\"M\nPower Level (dBm) [1]\",\"M\nFER (%) [1]\"", "-90.5,0.1" },
                         Output("Power Level (dBm),FER (%)\n-90.5,0.1\n", "M"));
        }
    }
}
