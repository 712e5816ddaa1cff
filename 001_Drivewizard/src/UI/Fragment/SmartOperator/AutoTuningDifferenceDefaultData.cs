using DriveWizard.Component.Database;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    /// <summary>
    /// オートチューニング前後のデフォルト値を保持するクラス.
    /// </summary>
    public class AutoTuningDifferenceDefaultData
    {
        /// <summary>
        /// 値区分.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// Marks a value captured before automatic tuning; the same parameter may appear once
            /// per kind for comparison.
            /// </summary>
            Befor,          // オートチューニング前
            After,          // オートチューニング後
        }

        #region プロパティ

        /// <summary>
        /// 値区分.
        /// </summary>
        public Type DataType { get; set; }

        /// <summary>
        /// パラメータ情報.
        /// </summary>
        public DbBackupParameterInfoModel.Item ParameterInfo { get; set; }

        /// <summary>
        /// パラメータ番号.
        /// </summary>
        public string ParameterNo => this.ParameterInfo.parameterNo;

        /// <summary>
        /// デフォルト値.
        /// </summary>
        public int defaultValue { get; set; }

        #endregion

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public AutoTuningDifferenceDefaultData(Type type)
        {
            this.DataType = type;
        }
    }
}
