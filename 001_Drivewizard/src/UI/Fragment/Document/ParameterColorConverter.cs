using System;
using System.Globalization;
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.Document
{
    /// <summary>
    /// パラメータの種別から色情報を変換するクラスです。
    /// </summary>
    public class ParameterColorConverter : IValueConverter
    {
        /// <summary>
        /// Maps a document type to a hex colour string: a monitor (U) parameter gets one colour, any
        /// other type the other. The value must be a boxed int, or the cast throws.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((int)value != Application.ApplicationDefine.DocumentType.Monitor)
            {
                return "#4BBBBA";
            }
            else
            {
                return "#0073C8";
            }
        }

        /// <summary>
        /// One-way converter; converting back always yields null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
