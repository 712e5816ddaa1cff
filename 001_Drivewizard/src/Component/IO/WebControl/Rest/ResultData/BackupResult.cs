namespace DriveWizard.Component.IO.WebControl.Rest.ResultData
{
    /// <summary>
    /// Response body for registering a backup; the fields carry the JSON key names as they stand.
    /// </summary>
    public class BackupResult
    {
        /// <summary>
        /// 結果コード
        /// </summary>
        public string result ;
        /// <summary>
        /// バックアップID
        /// </summary>
        public string cloudbackup_id;

    }
}
