/*
 * Holds a serial number and a password as two settable strings, nothing more.
 */
namespace DriveWizard.Component.IO.InverterControl.Data
{
    /// <summary>
    /// SRS74に記載あり
    /// </summary>
    class InverterConnectionHistoryData
    {
        public string SerialNo { get; set; }
        public string Password { get; set; }
    }
}
