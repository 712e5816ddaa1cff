using DriveWizard.Utils.DataItem;
using Prism.Commands;
using Prism.Mvvm;
using System;
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    public class ParameterMonitorData : BindableBase
    {
        /// <summary>
        /// Selects which row layout the list shows for this item; Empty and SpaceRow carry no
        /// parameter data.
        /// </summary>
        public enum MonitorDataType
        {
            SubCategory,
            Monitoring,
            MonitorData,
            VerifyData,
            HistoryData,
            AutoTuningModeData,
            Empty,
            SpaceRow,
        }

        /// <summary>
        /// Type of the data
        /// </summary>
        public MonitorDataType DataType { get; set; }

        /// <summary>
        /// Instance of ParameterLineData class
        /// </summary>
        public ParameterLineData LineData { get; set; }

        /// <summary>
        /// Monitor data parameter number
        /// </summary>
        public string ParameterNo { get; set; }

        /// <summary>
        /// Is it the alarm data
        /// </summary>
        public bool IsAlarmData { get; set; }

        /// <summary>
        /// Height of single row
        /// </summary>
        public double RowHeight { get; set; }

        /// <summary>
        /// Title of value field
        /// </summary>
        public string ParameterValueTitle { get; set; }

        /// <summary>
        /// Title of old value field in case of favorite tap in case of monitoring ->verifying -> old value
        /// </summary>
        public string ParameterOldValueTitle { get; set; }

        /// <summary>
        /// Old value of parameter in case of monitoring ->verifying -> old value
        /// </summary>
        public string ParameterOldValue { get; set; }

        /// <summary>
        /// TextColor of parameterOldValue
        /// </summary>
        public string ParameterOldValueTextColor { get; set; }

        /// <summary>
        /// Plain auto-properties with no notification; a value changed after the row is shown does
        /// not reach the view.
        /// </summary>
        public int HistoryId { get; set; }

        public string HistoryTimeStamp { get; set; }

        public string InverterName { get; set; }

        /// <summary>
        /// Shallow copy: LineData, the commands and all strings are shared with the original, and
        /// the copy starts with no property-changed subscribers.
        /// </summary>
        public virtual ParameterMonitorData Clone()
        {
            return (ParameterMonitorData)this.MemberwiseClone();
        }

        /// <summary>
        /// These history fields raise no change notification and are read only when the row is
        /// bound.
        /// </summary>
        public string historyValueOld { get; set; }
        public string historyDigitOld { get; set; }
        public string historyValueNew { get; set; }
        public string historyDigitValueNew { get; set; }
        private string parameterTitle;
        /// <summary>
        /// Parameter title shown to user
        /// </summary>
        public string ParameterTitle
        {
            get { return parameterTitle; }
            set
            {
                // SetProperty raises PropertyChanged only when the value differs, so assigning the
                // same title causes no rebind.
                SetProperty(ref parameterTitle, value);
            }
        }

        private string parameterTitleTextColor;
        public string ParameterTitleTextColor
        {
            get { return parameterTitleTextColor; }
            set
            {
                SetProperty(ref parameterTitleTextColor, value);
            }
        }

        /// <summary>
        /// Parameter value in string formatted
        /// </summary>
        public string ParameterBaseValue { get; set; }

        private string parameterValue;
        public string ParameterValue
        {
            get { return parameterValue; }
            set
            {
                SetProperty(ref parameterValue, value);
            }
        }

        private string parameterValueTextColor;
        public string ParameterValueTextColor
        {
            get { return parameterValueTextColor; }
            set
            {
                SetProperty(ref parameterValueTextColor, value);
            }
        }

        /// <summary>
        /// DelegateCommad for Item Tapped action
        /// </summary>
        public DelegateCommand<object> ItemTappedCommand { get; set; }

        /// <summary>
        /// DelegateCommad for Item LongTapped action
        /// </summary>
        public DelegateCommand<object> ItemLongTappedCommand { get; set; }

        /// <summary>
        /// To cehck whether parameter is favorite or not
        /// </summary>
        private bool isFavorite;
        public bool IsFavorite
        {
            get { return isFavorite; }
            set { SetProperty(ref isFavorite, value); }
        }

        /// <summary>
        /// To cehck whether category is expand/collpase.
        /// </summary>
        private bool isExpand;
        public bool IsExpand
        {
            get { return isExpand; }
            set
            {
                SetProperty(ref isExpand, value);
                // The icon is always derived from the new state, so the header shows the close
                // icon while expanded and the open icon while collapsed.
                ExpandIcon = value ? "ic_group_close.png" : "ic_group_open.png";
            }
        }

        /// <summary>
        /// Delegate command for favorite button click
        /// </summary>
        public DelegateCommand<object> FavoriteClickCommand { get; set; }

        /// <summary>
        /// Starts as the open icon to match isExpand being false before any value is set.
        /// </summary>
        private string expandIcon = "ic_group_open.png";
        public string ExpandIcon
        {
            get { return expandIcon; }
            set { SetProperty(ref expandIcon, value); }
        }
    }
}
