/*
 * Binding converter that maps a boolean difference flag to a color, orange for true and white for
 * false. The value must be a bool, and converting back throws NotImplementedException.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.ParameterManager
{
    public class BackupDifferenceColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((bool)value) ? Color.Orange : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
