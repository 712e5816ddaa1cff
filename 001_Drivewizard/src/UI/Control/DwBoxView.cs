/*
 * BoxView subclass holding border color, border width and radius as ordinary bindable properties,
 * each wrapped by an instance CLR property over GetValue/SetValue. Unlike the attached versions in
 * CircleView, these belong only to DwBoxView instances. The defaults are default(Color), 0 and
 * 0.0f, and nothing in this class draws with them.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Control
{
    /// <summary>
    /// ボックスビュー.
    /// </summary>
    public class DwBoxView : BoxView
    {
        /// <summary>
        /// 枠線色のパブリックビュー.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create("BorderColor", typeof(Color), typeof(DwBoxView), default(Color), BindingMode.OneWay, null, null, null, null);

        /// <summary>
        /// 線色.
        /// </summary>
        /// <value>枠線色.</value>
        public Color BorderColor
        {
            get
            {
                return (Color)GetValue(BorderColorProperty);
            }
            set
            {
                // Bindings set the value through SetValue directly and bypass this setter, so any
                // logic added here would not run for bound values.
                SetValue(BorderColorProperty, value);
            }
        }

        /// <summary>
        /// 枠線幅のパブリックビュー.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create("BorderWidth", typeof(int), typeof(DwBoxView), 0, BindingMode.OneWay, null, null, null, null);

        /// <summary>
        /// 枠線幅.
        /// </summary>
        /// <value>枠線幅.</value>
        public int BorderWidth
        {
            get
            {
                return (int)GetValue(BorderWidthProperty);
            }
            set
            {
                SetValue(BorderWidthProperty, value);
            }
        }

        /// <summary>
        /// 半径のパブリックビュー.
        /// </summary>
        public static readonly BindableProperty RadiusProperty =
            BindableProperty.Create("Radius", typeof(float), typeof(DwBoxView), 0.0f, BindingMode.OneWay, null, null, null, null);

        /// <summary>
        /// 半径.
        /// </summary>
        /// <value>半径.</value>
        public float Radius
        {
            get
            {
                // Radius is stored as a float, so this unboxing cast relies on the float default
                // 0.0f registered above.
                return (float)GetValue(RadiusProperty);
            }
            set
            {
                SetValue(RadiusProperty, value);
            }
        }
    }
}
