/*
 * Maps a trace index from 0 to 7 onto GraphColor1 to GraphColor8 for a title binding. Any other
 * index returns "#FFFFFF", and ConvertBack always returns null.
 */
namespace DriveWizard.UI.Fragment.SmartOperator
{
	using System;
	using System.Globalization;
	using Xamarin.Forms;

	/// <summary>
	/// <see cref="IValueConverter"/> implementation.
	/// Convert <see cref="int"/> to a color string.
	/// </summary>
	public class TraceTitleColorConverter : IValueConverter
	{
		public string GraphColor1
		{ get; set; }

		public string GraphColor2
		{ get; set; }

		public string GraphColor3
		{ get; set; }

		public string GraphColor4
		{ get; set; }

		public string GraphColor5
		{ get; set; }

		public string GraphColor6
		{ get; set; }

		public string GraphColor7
		{ get; set; }

		public string GraphColor8
		{ get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var num = "#FFFFFF";
			// value must be a boxed int, or the cast throws. An index outside 0 to 7 keeps the
			// white default, while a matched but unset color property returns null.
			switch ((int)value)
			{
				case 0:
					num = GraphColor1;
					break;
				case 1:
					num = GraphColor2;
					break;
				case 2:
					num = GraphColor3;
					break;
				case 3:
					num = GraphColor4;
					break;
				case 4:
					num = GraphColor5;
					break;
				case 5:
					num = GraphColor6;
					break;
				case 6:
					num = GraphColor7;
					break;
				case 7:
					num = GraphColor8;
					break;
			}
			return num;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
