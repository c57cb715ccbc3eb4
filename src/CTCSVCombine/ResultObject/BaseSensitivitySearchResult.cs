namespace CTCSVCombine.ResultObject
{
    /// <summary>
    /// 基本のデータを格納するクラス
    /// </summary>
    public class BaseSensitivitySearchResult
    {
        /// <summary>
        /// Power Levelのデータ
        /// </summary>
        public string PowerLevel { get; set; }

        /// <summary>
        /// RSSIのデータ
        /// </summary>
        public string RSSI { get; set; }

        /// <summary>
        /// エラーレートのデータ(PER/FER/BER)
        /// </summary>
        public string ErrorRate { get; set; }

        /// <summary>
        /// コンストラクター
        /// </summary>
        public BaseSensitivitySearchResult()
        {
            // Values stay as raw CSV text. An empty string means the file had no matching column.
            PowerLevel = string.Empty;
            RSSI = string.Empty;
            ErrorRate = string.Empty;
        }
    }
}
