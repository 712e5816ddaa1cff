/*
 * Editor subclass that asks for the keyboard to close by broadcasting a message.
 */
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Control
{
    /// <summary>
    /// 共通のEditor.
    /// </summary>
    public class DwEditor : Editor
    {
        /// <summary>
        /// キーボードを閉じる処理.
        /// </summary>
        public void CloseKeyboard()
        {
            // Only subscribers to this message name with a DwEditor sender react, and with none,
            // nothing happens.
            MessagingCenter.Send(this, "RendererCloseKeyboard");
        }
    }
}
