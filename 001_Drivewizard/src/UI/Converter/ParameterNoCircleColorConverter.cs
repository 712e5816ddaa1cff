using System;
using System.Globalization;
using Xamarin.Forms;

namespace DriveWizard.UI.Converter
{
    /// <summary>
    /// Parameter number circle color converter.
    /// </summary>
    public class ParameterNoCircleColorConverter : IValueConverter
    {
        /// <summary>
        /// Gets or sets the color of the monitoring background.
        /// </summary>
        /// <value>The color of the monitor background.</value>
        public string MonitorBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the parameter background.
        /// </summary>
        /// <value>The color of the parameter background.</value>
        public string ParameterBackgroundColor { get; set; }

        /// <summary>
        /// Convert the specified value, targetType, parameter and culture.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any bound value is compared by its string form, so numbers and strings both work.
            string val = value != null ? value.ToString() : null;
            // Null, empty and whitespace-only values get the parameter color, the same as any
            // non-monitor number.
            if (string.IsNullOrWhiteSpace(val))
            {
                return ParameterBackgroundColor;
            }

            // Numbers starting with an upper-case "U" are monitor items; the check is ordinal and
            // case sensitive under current culture rules, so "u1" gets the parameter color.
            if (val.StartsWith("U"))
            {
                return MonitorBackgroundColor;
            }

            return ParameterBackgroundColor;
        }

        /// <summary>
        /// Convert the back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
