using System.Collections.Generic;
using DriveWizard.Model.Parameter;

namespace DriveWizard.Component.IO.WebControl.Rest.ResultData
{
    public class BackupDetailResult
    {
        /// <summary>
        /// Result code as text, like the other result classes; a numeric JSON value is read as its
        /// text, so callers can int.Parse it.
        /// </summary>
        public string result;

        /// <summary>
        /// バックアップ情報
        /// </summary>
        public string backup_param;

        /// <summary>
        /// クラウに保存されたパラメータの詳細情報
        /// </summary>
        public List<DetailInfo> parameter_info = new List<DetailInfo>();

        /// <summary>
        /// One parameter entry of a cloud backup; field names are the JSON keys.
        /// </summary>
        public class DetailInfo
        {
            /// <summary>
            /// パラメータNo
            /// </summary>
            public string param_no;

            /// <summary>
            /// パラメータ名
            /// </summary>
            public string param_name;

            /// <summary>
            /// 設定値
            /// </summary>
            public string value;

            /// <summary>
            /// 単位
            /// </summary>
            public string unit;

            /// <summary>
            /// 選択肢表示
            /// </summary>
            public int select_setting;
        }
    }
}
