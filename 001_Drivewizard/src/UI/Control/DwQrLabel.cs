using Xamarin.Forms;

namespace DriveWizard.UI.Control
{
    /// <summary>
    /// Label + HTML 変換あり + QRコード用 版
    /// （HTMLで指定した文字列は表示されない）
    /// </summary>
    public class DwQrLabel : Label
    {

    }
}
