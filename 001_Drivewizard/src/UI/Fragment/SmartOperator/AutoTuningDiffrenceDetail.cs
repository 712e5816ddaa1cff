using DriveWizard.Extension;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    /// <summary>
    /// オートチューニング前後の差分を表示するデータを設定するクラス.
    /// </summary>
    public class AutoTuningDiffrenceDetail
    {
        /// <summary>
        /// データの区分
        /// </summary>
        public enum DifferenceDataType
        {
            /// <summary>
            /// Regular row holding a before-and-after pair of values.
            /// </summary>
            Difference = 0,     // 標準のデータ
            /// <summary>
            /// Blank row with no values, shown as having no difference.
            /// </summary>
            Empty = 1,          // 空白データ
        }

        #region プロパティ

        /// <summary>
        /// データの区分.
        /// </summary>
        public DifferenceDataType DataType { get; set; }

        /// <summary>
        /// パラメータ番号.
        /// </summary>
        public string ParameterNo { get; set; }

        /// <summary>
        /// パラメータ名称.
        /// </summary>
        public string ParameterName { get; set; }

        /// <summary>
        /// パラメータの表示用
        /// </summary>
        public string ParameterTitle => string.Format(this.ParameterNo + " : " + this.ParameterName);

        /// <summary>
        /// 比較元の値.
        /// </summary>
        public string SourceValue { get; set; }

        /// <summary>
        /// 比較先の値.
        /// </summary>
        public string DestinationValue { get; set; }

        /// <summary>
        /// 差があればtrue.
        /// </summary>
        public bool IsDifference
        {
            // Follows only the row kind, never compares the two values: a regular row counts as
            // differing even when both values match.
            get
            {
                // 標準以外は差分なしで返す
                return this.DataType == DifferenceDataType.Difference;
            }
        }

        #endregion

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public AutoTuningDiffrenceDetail()
        {
            // New rows start as regular rows, so a blank row must be set explicitly.
            this.DataType = DifferenceDataType.Difference;
        }
    }
}
