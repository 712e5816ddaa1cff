/*
 * Holds one row of the operation monitor list as a bindable model, where DataType picks whether
 * the row is a sub-category header, a monitoring-in-progress message, a parameter line or an error
 * message. Each non-default constructor fills just the fields that kind of row uses, and the
 * parameterless one leaves DataType at SubCategory, the enum's zero value. The notifying setters
 * go through Prism's SetProperty, so a bound view refreshes only when a value actually changes.
 * DataType and ParameterNo are plain auto-properties that raise no change notification, and
 * expanding a row also switches its icon name.
 */
using Prism.Mvvm;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    /// <summary>
    /// オペレーションモニタ用リスト情報モデル.
    /// </summary>
    public class OperationMonitorData : BindableBase
    {
        /// <summary>
        /// データ型列挙.
        /// </summary>
        public enum MonitorDataType
        {
            /// <summary>
            /// カテゴリ.
            /// </summary>
            SubCategory = 0,

            /// <summary>
            /// モニタ中.
            /// </summary>
            Monitoring,

            /// <summary>
            /// パラメータ情報.
            /// </summary>
            MonitorData,

            /// <summary>
            /// エラーデータ.
            /// </summary>
            Empty,
        }

        /// <summary>
        /// データ型.
        /// </summary>
        public MonitorDataType DataType { get; set; }

        /// <summary>
        /// パラメータ番号.
        /// </summary>
        public string ParameterNo { get; set; }

        /// <summary>
        /// パラメータ名称.
        /// </summary>
        private string parameterTitle;

        /// <summary>
        /// パラメータ名称プロパティ.
        /// </summary>
        public string ParameterTitle
        {
            get
            {
                return parameterTitle;
            }

            set
            {
                // SetProperty stores the value and raises PropertyChanged only when the new text
                // differs, so re-assigning the same title on every refresh causes no redraw.
                SetProperty(ref parameterTitle, value);
            }
        }

        /// <summary>
        /// パラメータ値.
        /// </summary>
        private string parameterValue;

        /// <summary>
        /// パラメータ値プロパティ.
        /// </summary>
        public string ParameterValue
        {
            get
            {
                return parameterValue;
            }

            set
            {
                // Raises a change notification only when the string differs; the four-argument
                // constructor is the only constructor that assigns it.
                SetProperty(ref parameterValue, value);
            }
        }

        /// <summary>
        /// パラメータ値の表示色.
        /// </summary>
        private string parameterTextColor = "#000000";

        /// <summary>
        /// パラメータ値の表示色プロパティ.
        /// </summary>
        public string ParameterTextColor
        {
            get
            {
                return parameterTextColor;
            }

            set
            {
                // Starts as "#000000"; a null passed through the four-argument constructor
                // replaces that default, because null differs from the stored string.
                SetProperty(ref parameterTextColor, value);
            }
        }

        /// <summary>
        /// お気に入りフラグ.
        /// </summary>
        private bool isFavorite;

        /// <summary>
        /// お気に入りフラグプロパティ.
        /// </summary>
        public bool IsFavorite
        {
            get
            {
                return isFavorite;
            }

            set
            {
                SetProperty(ref isFavorite, value);
            }
        }

        /// <summary>
        /// モニタ中フラグ.
        /// </summary>
        private bool isMonitoring;

        /// <summary>
        /// モニタ中フラグプロパティ.
        /// </summary>
        public bool IsMonitoring
        {
            get
            {
                return isMonitoring;
            }

            set
            {
                SetProperty(ref isMonitoring, value);
            }
        }

        /// <summary>
        /// 展開フラグ.
        /// </summary>
        private bool isExpand;

        /// <summary>
        /// カテゴリの展開アイコン.
        /// </summary>
        private string expandIcon = "ic_group_close.png";

        /// <summary>
        /// 展開フラグプロパティ.
        /// </summary>
        public bool IsExpand
        {
            get
            {
                return isExpand;
            }

            set
            {
                SetProperty(ref isExpand, value);
                // Runs after SetProperty so the icon follows the flag: true gives
                // ic_group_open.png and false gives ic_group_close.png, which matches the field's
                // initial closed icon while isExpand starts false. Assigning the same flag again
                // leaves the icon as it is, because SetProperty skips equal values.
                ExpandIcon = value ? "ic_group_open.png" : "ic_group_close.png";
            }
        }

        /// <summary>
        /// 展開アイコンプロパティ.
        /// </summary>
        public string ExpandIcon
        {
            get
            {
                return expandIcon;
            }

            set
            {
                SetProperty(ref expandIcon, value);
            }
        }

        /// <summary>
        /// 空の情報を取得.
        /// </summary>
        public OperationMonitorData()
        {
        }

        /// <summary>
        /// モニタ中の情報を取得.
        /// </summary>
        /// <param name="monitorMessage">モニタメッセージ.</param>
        /// <param name="isMonitoring">モニタ中フラグ.</param>
        public OperationMonitorData(string monitorMessage, bool isMonitoring)
        {
            // Marks the row as a monitoring placeholder; only the title text and the IsMonitoring
            // flag are set, and ParameterNo stays null.
            this.DataType = MonitorDataType.Monitoring;
            this.ParameterTitle = monitorMessage;
            this.IsMonitoring = isMonitoring;
        }

        /// <summary>
        /// データの情報を取得.
        /// </summary>
        /// <param name="parameterNo">パラメータ番号.</param>
        /// <param name="parameterTitle">パラメータ名称.</param>
        /// <param name="parameterValue">パラメータ値.</param>
        /// <param name="parameterTextColor">テキストカラー.</param>
        public OperationMonitorData(string parameterNo, string parameterTitle, string parameterValue, string parameterTextColor)
        {
            // Parameter rows are the only kind given a ParameterNo, a value and a colour by a
            // constructor.
            this.DataType = MonitorDataType.MonitorData;
            this.ParameterNo = parameterNo;
            this.ParameterTitle = parameterTitle;
            this.ParameterValue = parameterValue;
            this.ParameterTextColor = parameterTextColor;
        }

        /// <summary>
        /// エラーデータの情報を取得.
        /// </summary>
        /// <param name="message">モニタメッセージ.</param>
        public OperationMonitorData(string message)
        {
            // Error rows reuse ParameterTitle to carry the message text, and every other field
            // keeps its default.
            this.DataType = MonitorDataType.Empty;
            this.ParameterTitle = message;
        }
    }
}
