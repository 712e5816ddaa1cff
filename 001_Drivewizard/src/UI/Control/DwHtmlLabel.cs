using Xamarin.Forms;

namespace DriveWizard.UI.Control
{
    /// <summary>
    /// Label + HTML 変換なし版
    /// （HTMLで指定した文字列は表示されない）
    /// </summary>
    public class DwHtmlLabel : Label
    {

    }
}
