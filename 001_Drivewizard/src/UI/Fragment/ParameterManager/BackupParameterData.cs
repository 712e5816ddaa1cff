/*
 * Holds one row of a backup parameter list for data binding. DataType marks the row as a header, a
 * backup entry or a spacer, and plain properties carry the backup's details. Setting IsExpand or
 * IsChecked also sets the matching icon file name, so a bound view gets both changes.
 */
using DriveWizard.Model.Parameter;
using Prism.Mvvm;

namespace DriveWizard.UI.Fragment.ParameterManager
{
    public class BackupParameterData : BindableBase
    {
        /// <summary>
        /// Row kinds a list can mix; each instance carries one of them.
        /// </summary>
        public enum RowDataType {
            HeaderRow,
            BackupRarameterRow,
            SpaceRow
        }

        bool isExpand;
        string expandIcon;
        bool isCheckEnable;
        bool isChecked;
        string checkIcon;

        public RowDataType DataType { get; set; }
        public string InverterId { get; set; }
        public string ProductFormat { get; set; }
        public string BackupNo { get; set; }
        public string BackupDateTime { get; set; }
        public string DeviceName { get; set; }
        public string SerialNo { get; set; }
        public string BackupComment { get; set; }
        public string CloudBackupNo { get; set; }
        public string BackupData { get; set; }
        public string DwezBackupdata { get; set; }
        public BackupParameterItem BackupItemDtail { get; set; }
        public double RowHeight { get; set; }
        public bool IsExpand
        {
            set
            {
                SetProperty(ref isExpand, value);
                // ExpandIcon stays null until IsExpand is first assigned. True selects the close
                // icon and false selects the open one.
                ExpandIcon = value ? "ic_group_close.png" : "ic_group_open.png";
            }
            get { return isExpand; }
        }
        public string ExpandIcon
        {
            set { SetProperty(ref expandIcon, value); }
            get { return expandIcon; }
        }
        public bool IsCheckEnable
        {
            set { SetProperty(ref isCheckEnable, value); }
            get { return isCheckEnable; }
        }
        public bool IsChecked
        {
            set
            {
                SetProperty(ref isChecked, value);
                // CheckIcon is reassigned even when SetProperty finds the value unchanged. True
                // gives the on image and false gives the off image.
                CheckIcon = value ? "btn_check_on.png" : "btn_check_off.png";
            }
            get { return isChecked; }
        }
        public string CheckIcon
        {
            set { SetProperty(ref checkIcon, value); }
            get { return checkIcon; }
        }

        /// <summary>
        /// Leaves every property at its default, so callers fill the row through the setters.
        /// </summary>
        public BackupParameterData() { }
    }
}
