/*
 * Maps a favorite flag to an image file name, favorite_on.png for true and favorite_off.png for
 * false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DriveWizard.UI.Converter
{
	public class FavoriteImageConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Throws if the value is null or not a bool.
			bool flag = (bool)value;

			if (!flag)
			{
				return "favorite_off.png";
			}

			return "favorite_on.png";
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
