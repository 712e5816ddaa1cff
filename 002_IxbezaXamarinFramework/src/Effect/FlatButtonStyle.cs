/*
 * Attached boolean property that puts a FlatButton effect on a Button while it is true and takes
 * it off when it turns false. Xamarin.Forms calls OnOffChanged only when the stored value changes,
 * so setting true twice adds one effect.
 */
using System.Linq;
using Xamarin.Forms;

namespace Ixbeza.Xamarin.Framework.Effect
{
    /// <summary>
    /// Attached property (XAML: FlatButtonStyle.On="True") that adds or removes a FlatButton
    /// effect on a Button; any other element is ignored.
    /// </summary>
    public static class FlatButtonStyle
    {
        public static readonly BindableProperty OnProperty =
            BindableProperty.CreateAttached("On",
                typeof(bool),
                typeof(FlatButtonStyle),
                false,
                propertyChanged: OnOffChanged);

        public static void SetOn(BindableObject view, bool value)
        {
            view.SetValue(OnProperty, value);
        }

        public static bool GetOn(BindableObject view)
        {
            return (bool)view.GetValue(OnProperty);
        }

        static void OnOffChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = bindable as Button;
            // The property can be set on any element, but only a Button gets the effect; other
            // elements keep the value and nothing else happens.
            if (button == null)
            {
                return;
            }

            if ((bool)newValue)
            {
                button.Effects.Add(new FlatButton());
            }
            else
            {
                // Only the first FlatButton in the Effects list is removed; if none is present,
                // turning the property off does nothing.
                var toRemove = button.Effects.FirstOrDefault(e => e is FlatButton);
                if (toRemove != null)
                {
                    button.Effects.Remove(toRemove);
                }
            }
        }
    }
}
