/*
 * Binding converter that returns the assigned View when the bound value is true and null when it
 * is false, so the view appears only on true.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.ParameterManager
{
    public class AttachedDocumentConverter : IValueConverter
    {
        public ContentView View { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed straight to bool.
            if (!(bool)value)
            {
                return null;
            }

            return View;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
