/*
 * Extends Label with bindable settings for underlining, two-line wrapping with middle truncation,
 * a line limit and a border of width, corner radius and colour. All are registered with
 * BindingMode.OneWay, so a binding without an explicit mode only carries values from the source
 * into the label. The class only stores these values; nothing here draws or measures with them.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Control
{
    /// <summary>
    /// Labelクラス拡張
    /// </summary>
    public class DwLabel : Label
    {
        /// <summary>
        /// 下線表示
        /// </summary>
        public static readonly BindableProperty IsUnderLineProperty =
         BindableProperty.Create(nameof(IsUnderLine), typeof(bool), typeof(DwLabel), false, BindingMode.OneWay);

        public bool IsUnderLine
        {
            get { return (bool)GetValue(IsUnderLineProperty); }
            set { SetValue(IsUnderLineProperty, value); }
        }

        /// <summary>
        /// ワードラップ＋中間文字省略
        /// ※最大行数２固定
        /// </summary>
        public static readonly BindableProperty IsWrapAndMiddleTruncationProperty =
            BindableProperty.Create(nameof(IsWrapAndMiddleTruncation), typeof(bool), typeof(DwLabel), false, BindingMode.OneWay);

        public bool IsWrapAndMiddleTruncation
        {
            get { return (bool)GetValue(IsWrapAndMiddleTruncationProperty); }
            set { SetValue(IsWrapAndMiddleTruncationProperty, value); }
        }

        /// <summary>
        /// 最大行数
        /// </summary>
        public static readonly BindableProperty MaxLinesProperty =
            BindableProperty.Create(nameof(MaxLines), typeof(int), typeof(DwLabel), 2, BindingMode.OneWay);

        /// <summary>
        /// Defaults to 2, the same count the wrap-and-truncate mode names as its fixed limit; there
        /// is no validator, so zero or negative values are accepted.
        /// </summary>
        public int MaxLines
        {
            get { return (int)GetValue(MaxLinesProperty); }
            set { SetValue(MaxLinesProperty, value); }
        }

        /// <summary>
        /// 枠線太さ
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(int), typeof(DwLabel), 0, BindingMode.OneWay);

        /// <summary>
        /// Width and radius are int with default 0, so fractional values cannot be stored.
        /// </summary>
        public int BorderWidth
        {
            get { return (int)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        /// <summary>
        /// 枠線角丸
        /// </summary>
        public static readonly BindableProperty BorderRadiusProperty =
            BindableProperty.Create(nameof(BorderRadius), typeof(int), typeof(DwLabel), 0, BindingMode.OneWay);

        public int BorderRadius
        {
            get { return (int)GetValue(BorderRadiusProperty); }
            set { SetValue(BorderRadiusProperty, value); }
        }

        /// <summary>
        /// The default is new Color(), the zero-filled struct value, rather than a named colour.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(DwLabel), new Color(), BindingMode.OneWay);

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }
    }
}
