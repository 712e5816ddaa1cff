/*
 * Backup list response: the result code as text and the backup entries, bound by the property
 * names result and list_info.
 */
using DriveWizard.Model.Parameter;
using System.Collections.Generic;

namespace DriveWizard.Component.IO.WebControl.Rest.ResultData
{
    public class BackupListRersult
    {
        /// <summary>
        /// 結果コード
        /// </summary>
        public string result { get; set; }

        /// <summary>
        /// 設定情報リスト
        /// </summary>
        public List<BackupParameterItem> list_info { get; set; }
    }
}
