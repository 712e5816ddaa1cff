/*
 * Binding converter that turns a bool into a menu color, white for true and gray for false.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Control
{
    public class ContextMenuColorConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing throws if the bound value is null or not a bool.
            var bVal = (bool)value;
            if (bVal)
            {
                return Color.White;
            }

            return Color.Gray;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A two-way binding would push null back through this.
            return null;
        }
    }
}
