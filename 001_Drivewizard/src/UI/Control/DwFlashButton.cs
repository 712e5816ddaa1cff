/*
 * Extends the platform Button with bindable state that the class stores but never acts on: two
 * touch flags, a highlight flag and five image paths for flash on, flash on highlighted, flash
 * off, flash off highlighted and disabled. Each CLR property is a thin wrapper over GetValue and
 * SetValue on its static BindableProperty, so XAML bindings, styles and code all read and write
 * the same stored value. No property has a changed-handler or validator, so setting one has no
 * effect inside this class.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Control
{
    public class DwFlashButton : Button
    {
        #region "DependencyProperty"

        /// <summary>
        /// Registered under the name "HasTouch" through nameof, the string that bindings and styles
        /// use; the default false applies until a value is set.
        /// </summary>
        public static readonly BindableProperty HasTouchProperty = BindableProperty.Create(nameof(HasTouch), typeof(bool), typeof(DwFlashButton), false);

        public bool HasTouch
        {
            set { SetValue(HasTouchProperty, value); }
            get { return (bool)GetValue(HasTouchProperty); }
        }

        public static readonly BindableProperty IsTouchProperty = BindableProperty.Create(nameof(IsTouch), typeof(bool), typeof(DwFlashButton), false);

        public bool IsTouch
        {
            set { SetValue(IsTouchProperty, value); }
            get { return (bool)GetValue(IsTouchProperty); }
        }

        #region "ボタンの状態"

        /// <summary>
        /// The two touch flags and this one all start false and are independent of each other;
        /// nothing here keeps them consistent.
        /// </summary>
        public static readonly BindableProperty HighlightedProperty = BindableProperty.Create(nameof(Highlighted), typeof(bool), typeof(DwFlashButton), false);

        /// <summary>
        /// ボタンの状態(ハイライト選択)
        /// </summary>
        public bool Highlighted
        {
            set { SetValue(HighlightedProperty, value); }
            get { return (bool)GetValue(HighlightedProperty); }
        }

        #endregion

        #region "フラッシュボタンの画像"

        /// <summary>
        /// The image properties are registered with type FileImageSource and no default, so each
        /// reads as null until set, while their wrappers expose string.
        /// </summary>
        public static readonly BindableProperty FlashOnImageProperty = BindableProperty.Create(nameof(FlashOnImage),
            typeof(FileImageSource), typeof(DwFlashButton));

        /// <summary>
        /// フラッシュボタンのオン画像
        /// </summary>
        public string FlashOnImage
        {
            set { SetValue(FlashOnImageProperty, value); }
            // The getter turns the stored FileImageSource into a string through the library's
            // implicit conversion; the same pattern repeats in the four image wrappers below.
            get { return (FileImageSource)GetValue(FlashOnImageProperty); }
        }

        public static readonly BindableProperty FlashOnHighlightedImageProperty = BindableProperty.Create(nameof(FlashOnHighlightedImage),
            typeof(FileImageSource), typeof(DwFlashButton));

        /// <summary>
        /// フラッシュボタンのオンのハイライト画像
        /// </summary>
        public string FlashOnHighlightedImage
        {
            set { SetValue(FlashOnHighlightedImageProperty, value); }
            get { return (FileImageSource)GetValue(FlashOnHighlightedImageProperty); }
        }

        public static readonly BindableProperty FlashOffImageProperty = BindableProperty.Create(nameof(FlashOffImage),
            typeof(FileImageSource), typeof(DwFlashButton));

        /// <summary>
        /// フラッシュボタンのオフ画像
        /// </summary>
        public string FlashOffImage
        {
            set { SetValue(FlashOffImageProperty, value); }
            get { return (FileImageSource)GetValue(FlashOffImageProperty); }
        }

        public static readonly BindableProperty FlashOffHighlightedImageProperty = BindableProperty.Create(nameof(FlashOffHighlightedImage),
            typeof(FileImageSource), typeof(DwFlashButton));

        /// <summary>
        /// フラッシュボタンのオフのハイライト画像
        /// </summary>
        public string FlashOffHighlightedImage
        {
            set { SetValue(FlashOffHighlightedImageProperty, value); }
            get { return (FileImageSource)GetValue(FlashOffHighlightedImageProperty); }
        }

        public static readonly BindableProperty FlashDisabledImageProperty = BindableProperty.Create(nameof(FlashDisabledImage),
            typeof(FileImageSource), typeof(DwFlashButton));

        /// <summary>
        /// フラッシュボタンの無効な場合の画像
        /// </summary>
        public string FlashDisabledImage
        {
            set { SetValue(FlashDisabledImageProperty, value); }
            get { return (FileImageSource)GetValue(FlashDisabledImageProperty); }
        }

        #endregion

        #endregion
    }
}
