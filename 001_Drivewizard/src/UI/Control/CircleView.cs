/*
 * Defines a BoxView subclass that registers three attached bindable properties: border color,
 * border width as an int and radius as a float. Each property has a static Set/Get pair. Because
 * the properties are attached, the accessors accept any BindableObject, not only a CircleView, and
 * the values are kept in that object's own property store. The class adds no drawing or layout
 * logic of its own and only carries these values for whatever reads them.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Control
{
    /// <summary>サークル用のボックスビュー.
    /// </summary>
    public class CircleView : BoxView
    {
        /// <summary>
        /// 枠線色のパブリックビュー.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.CreateAttached("BorderColor", typeof(Color), typeof(CircleView), default(Color), BindingMode.OneWay, null, null, null, null);

        /// <summary>枠線色を設定する.
        /// </summary>
        /// <param name="view">設定対象のビュー</param>
        /// <param name="value">枠線色情報</param>
        public static void SetBorderColor(BindableObject view, Color value)
        {
            // Goes through the bindable property system, so bindings and property-changed
            // notifications on the target view see the new color.
            view.SetValue(BorderColorProperty, value);
        }

        /// <summary>枠線色を取得する.
        /// </summary>
        /// <returns>枠線色情報</returns>
        /// <param name="view">枠線色を取得するビュー</param>
        public static Color GetBorderColor(BindableObject view)
        {
            // Unboxes the stored object, and if nothing was set, the default(Color) given at
            // registration comes back.
            return (Color)view.GetValue(BorderColorProperty);
        }

        /// <summary>
        /// 枠線幅のパブリックビュー.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.CreateAttached("BorderWidth", typeof(int), typeof(CircleView), 0, BindingMode.OneWay, null, null, null, null);

        /// <summary>枠線幅を設定する.
        /// </summary>
        /// <param name="view">設定対象のビュー</param>
        /// <param name="value">枠線幅情報</param>
        public static void SetBorderWidth(BindableObject view, int value)
        {
            view.SetValue(BorderWidthProperty, value);
        }

        /// <summary>枠線幅を取得する.
        /// </summary>
        /// <returns>枠線幅情報</returns>
        /// <param name="view">枠線幅を取得するビュー</param>
        public static int GetBorderWidth(BindableObject view)
        {
            // The cast only succeeds on a boxed int, which the int default 0 and the int-typed
            // setter keep in place.
            return (int)view.GetValue(BorderWidthProperty);
        }

        /// <summary>
        /// 半径のパブリックビュー.
        /// </summary>
        public static readonly BindableProperty RadiusProperty =
            BindableProperty.CreateAttached("Radius", typeof(float), typeof(CircleView), 0.0f, BindingMode.OneWay, null, null, null, null);

        /// <summary>半径を設定する.
        /// </summary>
        /// <param name="view">設定対象のビュー</param>
        /// <param name="value">半径情報</param>
        public static void SetRadius(BindableObject view, float value)
        {
            view.SetValue(RadiusProperty, value);
        }

        /// <summary>半径を取得する.
        /// </summary>
        /// <returns>半径情報</returns>
        /// <param name="view">半径を取得するビュー</param>
        public static float GetRadius(BindableObject view)
        {
            // Returns 0.0f when no radius has been set, and the float literal registered as the
            // default lets this unboxing cast succeed.
            return (float)view.GetValue(RadiusProperty);
        }
    }
}
