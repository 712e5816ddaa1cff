/*
 * Entry subclass with a select-all flag and a SelectAll method that broadcasts a message instead
 * of changing the text itself.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Control
{
    /// <summary>
    /// 共通のEntry.
    /// </summary>
    public class DwEntry : Entry
    {
        /// <summary>
        /// 全選択可能フラグのパブリックビュー.
        /// </summary>
        public static readonly BindableProperty EnabledSelectAllProperty =
            BindableProperty.CreateAttached("EnabledSelectAll", typeof(bool), typeof(DwEntry), false, BindingMode.OneWay, null, null, null, null);

        /// <summary>
        /// 全選択可能フラグ.
        /// </summary>
        /// <value><c>true</c> if enabled select all; otherwise, <c>false</c>.</value>
        public bool EnabledSelectAll
        {
            get
            {
                // The property is registered as attached, yet this wrapper reads it from the entry
                // itself, which works because attached properties can be stored on any bindable
                // object.
                return (bool)GetValue(EnabledSelectAllProperty);
            }
            set
            {
                SetValue(EnabledSelectAllProperty, value);
            }
        }

        
        /// <summary>
        /// 全選択の処理
        /// </summary>
        public void SelectAll()
        {
            // SelectAll does not check EnabledSelectAll, so the message goes out with this entry
            // as sender whatever the flag holds.
            MessagingCenter.Send(this, "RendererSelectAll");
        }
	}
}
