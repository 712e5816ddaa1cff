/*
 * Picks which footer button layout view to show from a bound button count, as a one-way
 * Xamarin.Forms converter whose six candidate views are set as properties.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.Footer
{
    public class OperationFooterConverter : IValueConverter
    {
        public ContentView NativeButtonStyle { get; set; }
        public ContentView Button1Style { get; set; }
        public ContentView Button2Style { get; set; }
        public ContentView Button3Style { get; set; }
        public ContentView Button4Style { get; set; }
        public ContentView Button5Style { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is a direct cast, so a null or non-int binding value throws instead of falling
            // back to a view.
            int val = (int)value;
            ContentView view = null;
            if (val == 5)
            {
                view = Button5Style;
            }
            else if (val == 4)
            {
                view = Button4Style;
            }
            else if (val == 3)
            {
                view = Button3Style;

            }
            else if (val == 2)
            {
                view = Button2Style;
            }
            else if (val == 1)
            {
                view = Button1Style;
            }
            else
            {
                // Any value outside 1 to 5 lands here, such as the 0 that the footer view model
                // reports for native-style buttons.
                view = NativeButtonStyle;
            }
            return view;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returning null means the binding only works one way.
            return null;
        }
    }
}
