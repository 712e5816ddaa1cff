// Stand-in for OxyPlot.Xamarin.Forms' conversion of Xamarin.Forms colours to OxyPlot colours.
using OxyPlot;
using XForms = Xamarin.Forms;

namespace OxyPlot.Xamarin.Forms
{
    public static class ColorExtensions
    {
        /// <summary>The same colour as an OxyColor; Color.Default (no colour set) becomes OxyColors.Automatic.</summary>
        public static OxyColor ToOxyColor(this XForms.Color color)
        {
            if (color == XForms.Color.Default) return OxyColors.Automatic;
            return OxyColor.FromArgb(ToByte(color.A), ToByte(color.R), ToByte(color.G), ToByte(color.B));
        }

        private static byte ToByte(double component) => (byte)System.Math.Round(System.Math.Max(0, System.Math.Min(1, component)) * 255);
    }
}
