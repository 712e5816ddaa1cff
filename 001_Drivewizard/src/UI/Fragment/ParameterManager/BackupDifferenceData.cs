namespace DriveWizard.UI.Fragment.ParameterManager
{
    /// <summary>
    /// 比較結果オブジェクト
    /// </summary>
    public class BackupDifferenceData
    {
        /// <summary>
        /// No
        /// </summary>
        public string ParameterNo { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string ParameterName { get; set; }

        /// <summary>
        /// 1行目
        /// </summary>
        public string ParameterTitle
        {
            // Normal parameters show "No : Name", e.g. "A1-01 : Access Level"; EZ data has no
            // number, so only the name is shown.
            get
            {
                if (!IsEzData)
                {
                    return $"{ParameterNo} : {ParameterName}";
                }

                return ParameterName;
            }
        }

        /// <summary>
        /// 比較元の値
        /// </summary>
        public string SourceValue { get; set; }

        /// <summary>
        /// 比較先の値
        /// </summary>
        public string DestinationValue { get; set; }

        /// <summary>
        /// 異なるかどうか
        /// </summary>
        public bool IsDifference { get; set; }

        /// <summary>
        /// EZデータかどうか
        /// </summary>
        public bool IsEzData { get; set; }
    }
}
