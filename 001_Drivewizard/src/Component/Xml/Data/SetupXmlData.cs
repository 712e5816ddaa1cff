using System.Collections.Generic;
using DriveWizard.Component.Utils;

namespace DriveWizard.Component.Xml.Data
{
    /// <summary>
    /// セットアップデータファイルXmlデータ
    /// </summary>
    public class SetupXmlData
    {
        /// <summary>
        /// インポート結果
        /// </summary>
        public int importResult { get; set; }

        /// <summary>
        /// データバージョン(最新 1.2)
        /// </summary>
        public int version { get; set; }

        /// <summary>
        /// セットアップID
        /// </summary>
        public string setupId { get; set; }

        /// <summary>
        /// インバータID(code)
        /// </summary>
        public string inverterId { get; set; }

        /// <summary>
        /// ソフトウェアバージョン
        /// </summary>
        public string softVersion { get; set; }

        /// <summary>
        /// Name and description per language, keyed by language code; starts empty.
        /// </summary>
        public Dictionary<string, SetupLangData> langDataList { get; set; }

        /// <summary>
        /// version -1 marks "not read yet"; strings start empty rather than null so comparisons
        /// never throw. importResult stays 0.
        /// </summary>
        public SetupXmlData()
        {
            version = -1;
            setupId = string.Empty;
            inverterId = string.Empty;
            softVersion = string.Empty;
            langDataList = new Dictionary<string, SetupLangData>();
        }
    }

    /// <summary>
    /// セットアップデータ
    /// </summary>
    public class SetupLangData
    {
        /// <summary>
        /// インバータ名
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 説明
        /// </summary>
        public string desc { get; set; }
    }
}
