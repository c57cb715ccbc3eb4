/*
 * Works out which CSV files belong to one input file and can delete them afterwards.
 * CreateFileListInformations records the input path and either takes the one target file it is
 * given or finds every entry named after the input file followed by "_" and any suffix with a CSV
 * extension. It fills two parallel lists, full paths and bare names, in the same order.
 * DeleteRelatedFile then works from the full-path list that the earlier call filled.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CTCSVCombine.FileInformations
{
    public class StoreFileInfomations
    {
        /// <summary>
        /// 入力ファイル（保存されているファイル）のファイル名
        /// </summary>
        public string InputFileName { get; set; }

        /// <summary>
        /// 関連ファイル（CombineするCSVファイル）のファイル名
        /// </summary>
        public List<string> RelatedFileName { get; set; }

        /// <summary>
        /// 入力ファイル(パス入り）
        /// </summary>
        public string InputFileNameWizPath { get; set; }

        /// <summary>
        /// 関連ファイル（パス入り）
        /// </summary>
        public List<string> RelatedFileNameWizPath { get; set; }

        /// <summary>
        /// コンストラクター
        /// </summary>
        public StoreFileInfomations()
        {
            InputFileName = string.Empty;
            InputFileNameWizPath = string.Empty;
            RelatedFileName = new List<string>();
            RelatedFileNameWizPath = new List<string>();
        }

        /// <summary>
        /// CSVファイルのリストを作成する関数
        /// </summary>
        /// <param name="fileName">入力csvファイル（パス入り）</param>
        /// <param name="targetFile">Combine対象のcsvファイル（空の場合はCombine対象全て）</param>
        /// <returns>処理結果（true or false）</returns>
        public bool CreateFileListInformations(string fileName , string targetFile)
        {
            bool RetValue = true;

            // The input path is stored as given, so the comparison in the search loop is done
            // against this exact string.
            InputFileNameWizPath = fileName;
            InputFileName = Path.GetFileNameWithoutExtension(fileName);

            // Combineの対象のファイルが指定されている場合
            if (targetFile != string.Empty)
            {
                RelatedFileNameWizPath.Add(targetFile);
                RelatedFileName.Add(Path.GetFileNameWithoutExtension(targetFile));
            }
            else{
                // A bare name such as "Run1.csv" has an empty directory part, so the search falls
                // back to the process's current directory.
                string dir = Path.GetDirectoryName(fileName);
                if(dir == string.Empty)
                {
                    dir = Environment.CurrentDirectory;
                }

                // For example, input "C:\out\Run1.csv" gives the pattern "Run1_*.CSV", which can
                // match "Run1_WLAN_11a_PER.csv" whatever the letter case.
                string SearchFileName = InputFileName + "_*.CSV";

                //  _*.csvで検索ファイルを検索する
                string[] files = Directory.GetFileSystemEntries(dir
                                                               , SearchFileName
                                                               , new EnumerationOptions { MatchCasing = MatchCasing.CaseInsensitive });
                int findFileCount = files.Length;
                for (int i = 0; i < findFileCount; i++)
                {
                    // This is a plain string comparison, so an entry is skipped only when its path
                    // text equals the stored input path exactly.
                    if (files[i] != InputFileNameWizPath)
                    {
                        RelatedFileNameWizPath.Add(files[i]);
                        RelatedFileName.Add(Path.GetFileNameWithoutExtension(files[i]));
                    }
                }
            }
            return RetValue;
        }

        /// <summary>
        /// 関連ファイルを削除するメソッド
        /// </summary>
        /// <returns>処理結果（true or false）</returns>
        public bool DeleteRelatedFile()
        {
            bool RetValue = true;
            // Each collected path is deleted in list order. An exception from File.Delete stops
            // the loop, and the lists are left unchanged either way.
            for(int i = 0 ; i < RelatedFileNameWizPath.Count ; i++){
                File.Delete(RelatedFileNameWizPath[i]);
            }

            return RetValue;
        }
    }
}
