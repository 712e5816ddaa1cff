/*
 * Attached property that turns an underline on a Label on or off by adding or removing
 * UnderlineEffect in its Effects collection. SetOn and GetOn are the static accessor pair
 * Xamarin.Forms uses for attached properties.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Ixbeza.Xamarin.Framework.Effect
{
    public static class Underline
    {
        public static readonly BindableProperty OnProperty =
            BindableProperty.CreateAttached("On",
                typeof(bool),
                typeof(Underline),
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

        /// <summary>
        /// The callback fires only when the stored value actually changes, so setting true twice
        /// does not add a second effect. Targets that are not Labels are ignored, and their value
        /// is still stored.
        /// </summary>
        static void OnOffChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as View;
            if (view == null)
            {
                return;
            }

            if (!(view is Label))
            {
                return;
            }

            if ((bool)newValue)
            {
                view.Effects.Add(new UnderlineEffect());
            }
            else
            {
                // Only the first UnderlineEffect found is removed.
                var toRemove = view.Effects.FirstOrDefault(e => e is UnderlineEffect);
                if (toRemove != null)
                {
                    view.Effects.Remove(toRemove);
                }
            }
        }
    }
}
