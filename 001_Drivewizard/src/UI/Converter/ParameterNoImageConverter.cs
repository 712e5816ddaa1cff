using System;
using System.Globalization;
using Xamarin.Forms;

namespace DriveWizard.UI.Converter
{
    /// <summary>
    /// Parameter number image converter.
    /// </summary>
    public class ParameterNoImageConverter : IValueConverter
    {
        /// <summary>
        /// Gets or sets the monitoring image.
        /// </summary>
        public string MonitorImage { get; set; }

        /// <summary>
        /// Gets or sets the parameter image.
        /// </summary>
        public string ParameterImage { get; set; }

        /// <summary>
        /// Convert the specified value, targetType, parameter and culture.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Same rule as the circle color converter: a leading "U" selects the monitor image,
            // anything else, including null, the parameter image.
            var val = value != null ? value.ToString() : null;
            // Unlike the color converter, an empty string reaches StartsWith here, which returns
            // false, giving the parameter image.
            if (val != null && val.StartsWith("U"))
            {
                return MonitorImage;
            }

            return ParameterImage;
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
