/*
 * Lets markup turn a platform border effect on or off for each view through an attached bool
 * property "HasBorder" (default false). Turning it on adds a BorderEntryEffect, which resolves by
 * the name "DriveWizard.BorderEntryEffect", and turning it off removes one.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework;
namespace Ixbeza.Xamarin.Framework.Effect
{
    public class BorderEntryEffect : RoutingEffect
    {
        public BorderEntryEffect() : base("DriveWizard.BorderEntryEffect")
        {
        }
    }

    public static class BorderEntry
    {
        public static readonly BindableProperty HasBorderProperty =
                BindableProperty.CreateAttached("HasBorder",
                    typeof(bool),
                    typeof(Entry),
                    false,
                    propertyChanged: HasBorderChanged
                );

        public static void SetHasBorder(BindableObject view, bool value)
        {
            view.SetValue(HasBorderProperty, value);
        }

        public static bool GetHasBorder(BindableObject view)
        {
            return (bool)view.GetValue(HasBorderProperty);
        }

        static void HasBorderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            View view = bindable as View;
            // A bindable that is not a View has no Effects collection, so the value is stored but
            // does nothing.
            if (view == null)
            {
                return;
            }

            bool hasBorder = (bool)newValue;

            // Execute platform-specific functionality
            if (hasBorder)
            {
                view.Effects.Add(new BorderEntryEffect());
            }
            else
            {
                // Only the first matching effect is removed; any other BorderEntryEffect instances
                // on the view stay.
                var toRemove = view.Effects.FirstOrDefault(e => e is BorderEntryEffect);
                if (toRemove != null)
                {
                    view.Effects.Remove(toRemove);
                }
            }
        }
    }
}
