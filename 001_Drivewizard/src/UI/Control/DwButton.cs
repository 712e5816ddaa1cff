/*
 * Button subclass adding three bindable properties: a pressed-state flag and two file images, one
 * for the pressed state and one for the disabled state. Highlighted defaults to false and both
 * images default to null, meaning no alternate image is set. The class itself never changes
 * Highlighted or swaps images. It only stores these values through GetValue and SetValue, so XAML
 * bindings and other code can read and set them.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Control
{
    /// <summary>
    /// 共通のButton.
    /// </summary>
    public class DwButton : Button
    {
        /// <summary>
        /// ボタンが押下しているかのパブリックビュー.
        /// </summary>
        public static readonly BindableProperty HighlightedProperty =
            BindableProperty.Create("Highlighted", typeof(bool), typeof(DwButton), false, BindingMode.OneWay, null, null, null, null);

        /// <summary>
        /// ボタンが押下しているかを返す.
        /// </summary>
        /// <value>ボタンが押下しているかを返す.</value>
        public bool Highlighted
        {
            get
            {
                return (bool)GetValue(HighlightedProperty);
            }
            set
            {
                // Setting the same value again raises no property change, since the bindable
                // property system compares it with the stored value.
                SetValue(HighlightedProperty, value);
            }
        }

        /// <summary>
        /// ボタン押下時の画像のパブリックビュー.
        /// </summary>
        public static readonly BindableProperty HighlightImageProperty =
            BindableProperty.Create("HighlightImage", typeof(FileImageSource), typeof(DwButton), null);

        /// <summary>
        /// ボタン押下時の画像.
        /// </summary>
        /// <value>ボタン押下時の画像.</value>
        public FileImageSource HighlightImage
        {
            get
            {
                // Returns null until an image is assigned, so readers must handle that case.
                return (FileImageSource)GetValue(HighlightImageProperty);
            }
            set
            {
                SetValue(HighlightImageProperty, value);
            }
        }

        /// <summary>
        /// 使用不可時の画像のパブリックビュー.
        /// </summary>
        public static readonly BindableProperty DisableImageProperty =
            BindableProperty.Create("DisableImage", typeof(FileImageSource), typeof(DwButton), null);

        /// <summary>
        /// 使用不可時の画像.
        /// </summary>
        /// <value>使用不可時の画像.</value>
        public FileImageSource DisableImage
        {
            get
            {
                // Also null until set, in which case there is no separate disabled image.
                return (FileImageSource)GetValue(DisableImageProperty);
            }
            set
            {
                SetValue(DisableImageProperty, value);
            }
        }
    }
}
