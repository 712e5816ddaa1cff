/*
 * Converter mapping a bool to one of two colors that are set as properties on the converter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DriveWizard.UI.Converter
{
	public class ColorConverter : IValueConverter
	{
        public Color PositiveColor { get; set; }

        public Color NegativeColor { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null or non-bool input makes this unboxing cast throw, and unset colors come back
			// as default(Color).
			bool flag = (bool)value;
			return flag ? PositiveColor : NegativeColor;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Back-conversion throws, so only one-way bindings can use this.
			throw new NotImplementedException();
		}
	}
}
