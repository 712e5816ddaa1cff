using System;
using System.Globalization;
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    /// <summary>
    /// Chooses the favorite list layout: IsMultiListView true gives the two-list view, false the
    /// single list.
    /// </summary>
    public class FavoriteListViewConverter : IValueConverter
    {
        public View FavoriteListViewSingle { get; set; }

        public View FavoriteListViewMulti { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Requires a bool; a null value throws on the cast.
            bool isMulti = (bool)value;
            return isMulti ? FavoriteListViewMulti : FavoriteListViewSingle;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
