/*
 * Reads one sensitivity-search CSV into rows of power level, RSSI and error rate, and turns those
 * rows into a single header line and a single data line for combined output. RecallCsvFile must
 * run first. It sets the display title through CreateMeasurementItemTitle, fills Result and
 * records which error-rate column (PER, FER or BER) was read. GetOutputResult then uses that
 * recorded column title to decide whether an RSSI column is written, and it numbers every column
 * set by its row. Columns are found by exact header text, so a header spelled any other way is
 * ignored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace CTCSVCombine.ResultObject
{
    /// <summary>
    /// SensitivityResultに関するクラス
    /// </summary>
    public class SensitivitySearchResult
    {
        /// <summary>
        /// Measurement名称
        /// </summary>
        public string MeasurementItemName { get; set; }

        /// <summary>
        /// Measurement名称（タイトル用）
        /// </summary>
        public string MeasurementItemTitleName { get; set; }

        /// <summary>
        /// Result
        /// </summary>
        public List<BaseSensitivitySearchResult> Result { get; set; }

        /// <summary>
        /// Power Level のタイトル名称
        /// </summary>
        private const string basePowerLevelTitle = "Power Level (dBm)";

        /// <summary>
        /// RSSIのタイトル
        /// 存在しない可能性があるためAllendではなくBaseに定義
        /// </summary>
        private const string baseRSSITitle = "RSSI";

        /// <summary>
        /// BasePERTitle の名称
        /// </summary>
        private const string basePERTitle = "PER (%)";

        /// <summary>
        /// BaseFERTitle の名称
        /// </summary>
        private const string baseFERTitle = "FER (%)";

        /// <summary>
        /// BaseBERTitle の名称
        /// </summary>
        private const string baseBERTitle = "BER (%)";

        /// <summary>
        /// PER/FER/BERのタイトル名称
        /// </summary>
        private string readErrorRateTitle;

        /// <summary>
        /// CSVファイル（親）
        /// </summary>
        private string ParaentFileName;

        /// <summary>
        /// コンストラクター
        /// </summary>
        public SensitivitySearchResult()
        {
            MeasurementItemName = string.Empty;
            ParaentFileName = string.Empty;
            MeasurementItemTitleName = string.Empty;
            readErrorRateTitle = string.Empty;
            Result = new List<BaseSensitivitySearchResult>();
        }

        /// <summary>
        /// MeasurementItem Titleのための文字列を作成するメソッド
        /// </summary>
        /// <param name="parentFileName">入力元ファイル名称</param>
        /// <param name="fileName">入力先ファイル名称</param>
        /// <returns></returns>
        static public string CreateMeasurementItemTitle(string parentFileName , string fileName)
        {
            //ファイル名称より、文字列を作る。
            string parentFileNameWOExtention = Path.GetFileNameWithoutExtension(parentFileName);

            string fileNameWOExtention = Path.GetFileNameWithoutExtension(fileName);

            // The title is built by removing text step by step. For example, parent "Run1.csv" and
            // file "Run1_WLAN_11a_PER_Sensitivity_Search_Range_T1_CH36.csv" become
            // "_PER_Sensitivity_Search_Range_T1_CH36" once the parent prefix and "WLAN_11a" are
            // removed.
            string title = Regex.Replace(fileNameWOExtention, Regex.Escape(parentFileNameWOExtention + "_"), string.Empty);
            title = Regex.Replace(title, "WLAN_11a", string.Empty);
            title = Regex.Replace(title, "WLAN_11b", string.Empty);
            title = Regex.Replace(title, "WLAN_11g", string.Empty);
            title = Regex.Replace(title, "WLAN_11n", string.Empty);
            title = Regex.Replace(title, "WLAN_11ac", string.Empty);

            title = Regex.Replace(title, "BT_BREDR_", string.Empty);
            title = Regex.Replace(title, "BT_LE_", string.Empty);

            title = Regex.Replace(title, "FER", string.Empty);
            title = Regex.Replace(title, "BER", string.Empty);

            // Continuing the example, this step gives "_PER\nSensitivity\nSearch\nRange_T1_CH36".
            // The underscore in front of "Range" is used up here, so the "_Range_" branch below
            // does not fire for that name.
            title = Regex.Replace(title, "_Sensitivity_Search_", "\nSensitivity\nSearch\n");

            if (title.IndexOf("_Range_") > 0)
            {
                title = Regex.Replace(title, "_Range_", "(Range)");
            }
            else if(title.IndexOf("_Spot_") > 0)
            {
                title = Regex.Replace(title, "_Spot_", "(Spot)");
            }

            // Continuing the example, the result becomes " PER\nSensitivity\nSearch\nRange\nT#1
            // CH#36". The "_CH" replacement must run before every remaining "_" is turned into a
            // space.
            title = Regex.Replace(title, "_T", "\nT#");
            title = Regex.Replace(title, "_CH", "_CH#");
            title = Regex.Replace(title, "_", " ");

            return title;
        }

        /// <summary>
        /// CSVファイルのデータを読み込むメソッド
        /// </summary>
        /// <param name="fileName">CSVファイルのフルパス</param>
        /// <returns>処理結果（true or false)</returns>
        public bool RecallCsvFile(string parentFileName , string fileName)
        {
            bool RetValue = true;

            // These three values are set before the file is opened, so they hold the new file's
            // details even if the read fails.
            MeasurementItemName = fileName;
            ParaentFileName = parentFileName;
            MeasurementItemTitleName = CreateMeasurementItemTitle(parentFileName , fileName);

            // Result is replaced rather than added to, so calling this again drops the rows from
            // the earlier file.
            Result = new List<BaseSensitivitySearchResult>();

            try
            {
                using (StreamReader sr = new StreamReader(fileName))
                {
                    //  各項目のタイトルを読み込む
                    string item;
                        // The first line is taken as the header row. An empty file gives null here
                        // and leaves Result empty.
                        item = sr.ReadLine();
                    if (item != null)
                    {
                        string[] titleCells = item.Split(',');

                        int itemCount = titleCells.Length;

                        while ((item = sr.ReadLine()) != null)
                        {
                            string[] datas = item.Split(',');
                            BaseSensitivitySearchResult storeData = new BaseSensitivitySearchResult();

                            // The loop runs over the header cells. A data row with fewer cells
                            // than the header throws, the catch below reports it, and rows read
                            // before it stay in Result.
                            for (int i = 0; i < itemCount; i++)
                            {
                                if (titleCells[i] == basePowerLevelTitle)
                                {
                                    storeData.PowerLevel = datas[i];
                                }

                                // If the header holds more than one of PER, FER and BER, the one
                                // furthest right wins, both for the value and for
                                // readErrorRateTitle.
                                if (titleCells[i] == basePERTitle)
                                {
                                    storeData.ErrorRate = datas[i];
                                    readErrorRateTitle = titleCells[i];
                                }

                                if (titleCells[i] == baseFERTitle)
                                {
                                    storeData.ErrorRate = datas[i];
                                    readErrorRateTitle = titleCells[i];
                                }

                                if (titleCells[i] == baseBERTitle)
                                {
                                    storeData.ErrorRate = datas[i];
                                    readErrorRateTitle = titleCells[i];
                                }
                                if (titleCells[i] == baseRSSITitle)
                                {
                                    storeData.RSSI = datas[i];
                                }
                            }

                            Result.Add(storeData);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Read errors are only printed, and the method still returns true.
                System.Console.WriteLine("The file could no be read");
                System.Console.WriteLine(ex.Message);
            }

            return RetValue;
        }


        #region ファイル出力のための
        /// <summary>
        /// ファイル出力のためのデータを取得するメソッド
        /// </summary>
        /// <param name="title">タイトルを格納する文字列</param>
        /// <param name="result">出力結果を格納する文字列</param>
        /// <returns>CSVファイルの比較行数</returns>
        public int GetOutputResult(ref string title, ref string result)
        {
            int itemCount = 0;
            StringBuilder storeTitle = new StringBuilder();
            StringBuilder storeResultString = new StringBuilder();

            itemCount = Result.Count;

            // The title is opened with a quote and any surrounding quotes are trimmed, so each
            // header cell below becomes one quoted CSV field even though it contains newlines.
            string measurementItemTitle = "\"" + MeasurementItemTitleName.Trim('"');      //末尾に"があったら外して後でエスケープするテけるように（先頭の"は無くても付ける）

            // Each stored row adds its own set of columns. For two PER rows the values come out as
            // "-80,-75,0.5,-82,-77,10", and the header cells are numbered [1] and [2] to match.
            for (int i = 0; i < itemCount; i++)
            {
                int LineNo = i + 1;
                storeTitle.Append(measurementItemTitle + "\nPower Level (dBm)" + " [" + LineNo.ToString() + "]");
                storeTitle.Append('"');
                storeTitle.Append(",");

                // An RSSI column is written only when the error-rate column read was PER. For FER
                // or BER each row gives just two columns.
                if(this.readErrorRateTitle == basePERTitle)
                {
                    storeTitle.Append(measurementItemTitle + "\nRSSI" + " [" + LineNo.ToString() + "]");
                    storeTitle.Append('"');
                    storeTitle.Append(",");
                }
                storeTitle.Append(measurementItemTitle + "\n" + this.readErrorRateTitle + " [" + LineNo.ToString() + "]");
                storeTitle.Append('"');

                // A comma goes between row groups but not after the last one, so the caller
                // receives lines with no trailing separator.
                if (i < itemCount - 1)
                {
                    storeTitle.Append(",");
                }

                storeResultString.Append(this.Result[i].PowerLevel);
                storeResultString.Append(",");

                if (this.readErrorRateTitle == basePERTitle)
                {
                    storeResultString.Append((this.Result[i].RSSI == null ? string.Empty : this.Result[i].RSSI));
                    storeResultString.Append(",");
                }


                storeResultString.Append(this.Result[i].ErrorRate);

                if (i < itemCount - 1)
                {
                    storeResultString.Append(",");
                }
            }

            title = storeTitle.ToString();
            result = storeResultString.ToString();

            // The return value is the number of rows, not the number of columns. An empty Result
            // gives 0 and two empty strings.
            return itemCount;
        }

        #endregion
    }
}
