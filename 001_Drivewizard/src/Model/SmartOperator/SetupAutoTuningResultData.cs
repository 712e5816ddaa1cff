namespace DriveWizard.Model.SmartOperator
{
    /// <summary>
    /// SetupAutoTuningResultDataサマリの説明です
    /// </summary>
    public class SetupAutoTuningResultData
    {
        /// <summary>
        /// 結果文字列
        /// </summary>
        public string strResult { get; set; }
        
    }
}
