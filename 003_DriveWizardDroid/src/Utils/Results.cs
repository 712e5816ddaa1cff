/*
 * Request codes for activities started for a result; counting up from Unknown, BluetoothEnable is
 * 0x101 and DocumentPicker 0x102.
 */
namespace DriveWizard.Droid.Utils
{
    /// <summary>
    /// StartActivityForResultの要求コード
    /// Unknownは結果未受信(Android.App.Resultの値と重ならない)
    /// </summary>
    enum Results
    {
        Unknown = 0x100,
        BluetoothEnable,
        DocumentPicker,
    }
}
