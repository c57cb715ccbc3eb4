/*
 * Runs the program's entry point against a temporary folder holding a CSV whose header cells name
 * measurements, plus per-measurement CSVs named after them, then checks the rewritten input file
 * and which files remain. The constructor gives each test its own folder with the input and a BER
 * file for the BT column, and Dispose deletes that folder. Run prefixes every argument with the
 * folder path and captures console output. It restores the console afterwards, even when Main
 * throws.
 */
using System;
using System.IO;
using CTCSVCombine.ResultObject;
using Xunit;

namespace CTCSVCombine.Tests
{
    /// <summary>
    /// Runs Main as the program runs it, on files in a temp folder.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// Each title opens its quoted header cell and spans several lines; Input closes each one
        /// with "\",".
        /// </summary>
        private const string Wlan = "\"WLAN 11a\nSensitivity\nSearch\nRange\nT#1 CH#36";
        private const string Bt = "\"BT BREDR\nSensitivity\nSearch\nRange\nT#1 CH#0";
        /// <summary>
        /// One header row and one data row; the trailing comma leaves an empty last cell, which the
        /// expected output keeps.
        /// </summary>
        private const string Input = "\"Date\"," + Wlan + "\"," + Bt + "\",\n2026/12/10,-82.0,-90.5,";
        /// <summary>
        /// The name parts after the measurement name become title lines, with T1 mapped to T#1 and
        /// CH36 to CH#36, matching the Wlan cell.
        /// </summary>
        private const string PerFile = "input_WLAN_11a_Sensitivity_Search_Range_T1_CH36.csv";
        /// <summary>
        /// BER appears in the name but not in the Bt title, yet this file still matches that cell.
        /// </summary>
        private const string BerFile = "input_BT_BREDR_BER_Sensitivity_Search_Range_T1_CH0.csv";

        /// <summary>
        /// xUnit builds a new instance for each test, so no two tests share a folder.
        /// </summary>
        private readonly string dir = Directory.CreateTempSubdirectory().FullName;

        public ProgramTests()
        {
            File.WriteAllText(Path.Combine(dir, "input.csv"), Input);
            File.WriteAllText(Path.Combine(dir, BerFile), "Power Level (dBm),BER (%)\n-90.5,0.1\n");
        }

        public void Dispose() => Directory.Delete(dir, true);

        private string Run(params string[] args)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // Main is static, so the target is null; the argument array is wrapped so it
                // arrives as Main's single string[] parameter.
                typeof(SensitivitySearchResult).Assembly.EntryPoint.Invoke(null, new object[] { Array.ConvertAll(args, a => Path.Combine(dir, a)) });
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void CombinesOnlyTheNamedFile()
        {
            File.WriteAllText(Path.Combine(dir, PerFile), "Power Level (dBm),PER (%),RSSI\n-80.0,5.0,-79\n");

            Run("input.csv", PerFile);

            // The three new columns follow the matched WLAN cell in the order power, RSSI, PER,
            // although the file lists PER before RSSI. The BT cell is left alone because the BER
            // file was not named.
            Assert.Equal("\"Date\"," + Wlan + "\"," + Wlan + "\nPower Level (dBm) [1]\"," + Wlan + "\nRSSI [1]\"," + Wlan + "\nPER (%) [1]\"," + Bt + "\",\n"
                         + "2026/12/10,-82.0,-80.0,-79,5.0,-90.5,", File.ReadAllText(Path.Combine(dir, "input.csv")));
            // The named file is consumed and deleted, while the unnamed BER file stays.
            Assert.False(File.Exists(Path.Combine(dir, PerFile)));
            Assert.True(File.Exists(Path.Combine(dir, BerFile)));
        }

        [Fact]
        public void CombinesAllRelatedFiles()
        {
            // Two data rows become two numbered column groups, [1] and [2], in the one output row.
            File.WriteAllText(Path.Combine(dir, PerFile), "Power Level (dBm),PER (%),RSSI\n-80.0,5.0,-79\n-82.0,9.5,-81\n");

            Run("input.csv");

            Assert.Equal("\"Date\"," + Wlan + "\"," + Wlan + "\nPower Level (dBm) [1]\"," + Wlan + "\nRSSI [1]\"," + Wlan + "\nPER (%) [1]\","
                         + Wlan + "\nPower Level (dBm) [2]\"," + Wlan + "\nRSSI [2]\"," + Wlan + "\nPER (%) [2]\","
                         + Bt + "\"," + Bt + "\nPower Level (dBm) [1]\"," + Bt + "\nBER (%) [1]\",\n"
                         + "2026/12/10,-82.0,-80.0,-79,5.0,-82.0,-81,9.5,-90.5,-90.5,0.1,", File.ReadAllText(Path.Combine(dir, "input.csv")));
            // With only the input named, every related file is combined and deleted.
            Assert.Single(Directory.GetFiles(dir));
        }

        [Fact]
        public void CombinesIntoTheFirstMatchingCellAndKeepsAFileThatMatchesNone()
        {
            const string Ch7 = "\"BT BREDR\nSensitivity\nSearch\nRange\nT#1 CH#7";
            // The second cell's title is the CH#7 title followed by 8, so CH#78 starts with the
            // same text.
            File.WriteAllText(Path.Combine(dir, "input.csv"), "\"Date\"," + Ch7 + "\"," + Ch7 + "8\",\n2026/12/10,-90.5,-91.0,");
            File.WriteAllText(Path.Combine(dir, "input_BT_BREDR_BER_Sensitivity_Search_Range_T1_CH7.csv"), "Power Level (dBm),BER (%)\n-90.0,0.1\n");

            Run("input.csv");

            // New columns go only after the exact CH#7 cell; the CH#78 cell and its -91.0 are
            // unchanged.
            Assert.Equal("\"Date\"," + Ch7 + "\"," + Ch7 + "\nPower Level (dBm) [1]\"," + Ch7 + "\nBER (%) [1]\"," + Ch7 + "8\",\n"
                         + "2026/12/10,-90.5,-90.0,0.1,-91.0,", File.ReadAllText(Path.Combine(dir, "input.csv")));
            // No header cell carries CH#0, so this file is kept.
            Assert.True(File.Exists(Path.Combine(dir, BerFile)));
        }

        [Theory]
        [InlineData("", "At least two arguments must be provided")]
        [InlineData("input.txt", "Input file must have .csv extension.")]
        [InlineData("missing.csv", "missing.csv doesn't exist")]
        [InlineData("input.csv input_x.txt", "Output file must have .csv extension.")]
        public void WrongArgumentsPrintTheReasonAndChangeNoFile(string args, string reason)
        {
            File.WriteAllText(Path.Combine(dir, "input.txt"), Input);
            File.WriteAllText(Path.Combine(dir, "input_x.txt"), "Power Level (dBm),BER (%)\n-90.5,0.1\n");

            // An empty string splits into no arguments at all.
            string output = Run(args.Split(' ', StringSplitOptions.RemoveEmptyEntries));

            Assert.Contains(reason, output);
            Assert.Contains("Please check the command line arguments and retry.", output);
            Assert.Equal(Input, File.ReadAllText(Path.Combine(dir, "input.csv")));
            // The four files are input.csv, the BER file, input.txt and input_x.txt, so nothing
            // was created or deleted.
            Assert.Equal(4, Directory.GetFiles(dir).Length);
        }
    }
}
