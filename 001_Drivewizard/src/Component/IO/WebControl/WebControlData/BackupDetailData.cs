
namespace DriveWizard.Component.IO.WebControl.WebControlData
{
    /// <summary>
    /// One backed-up parameter; an FSOP entry reuses these fields with param_no "-1", kind "FSOP"
    /// and a hex flag in value.
    /// </summary>
    public class BackupDetailData
    {
        /// <summary>
        /// パラメータ番号、FSOPなら-1
        /// </summary>
        public string param_no;
        /// <summary>
        /// パラメータ名、FSOPならNULL
        /// </summary>
        public string param_name;
        /// <summary>
        /// パラメータ値、FSOPなら拡張フラグ16進表記
        /// </summary>
        public string value;
        /// <summary>
        /// Address
        /// </summary>
        public string address;
        /// <summary>
        /// パラメータ単位、FSOPはNULL
        /// </summary>
        public string unit;
        /// <summary>
        /// 選択１．ユニバーサルはパレット、SIGMA-7の場合は最上位８ビット、FSOPはNULL
        /// </summary>
        public int select_setting;
        /// <summary>
        /// パラメータ種別、FSOPならFSOP
        /// </summary>
        public string kind;
    }
}
