/*
 * Declares an attached Color property "BarColor" for progress bars, with get and set helpers; it
 * has no change callback, so setting it only stores the value for readers of GetBarColor.
 */
using Xamarin.Forms;

namespace Ixbeza.Xamarin.Framework.Effect
{
    public class ProgressBarStyle
    {
        public static readonly BindableProperty BarColorProperty =
            BindableProperty.CreateAttached("BarColor", typeof(Color), typeof(ProgressBar),
                default(Color), propertyChanged: null);

        public static void SetBarColor(BindableObject view, Color value)
        {
            view.SetValue(BarColorProperty, value);
        }

        public static Color GetBarColor(BindableObject view)
        {
            return (Color)view.GetValue(BarColorProperty);
        }
    }
}
