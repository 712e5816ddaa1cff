/*
 * Maps a button count to one of five preset ContentView layouts, so a binding can choose the
 * panel's view from how many function buttons it shows. The five views are set from outside
 * through the properties. Convert only picks among them, and ConvertBack hands back nothing.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.Panel
{
  public class OperationPanelConverter : IValueConverter
  {
    public ContentView Button1Style
    {
      get;
      set;
    }

    public ContentView Button2Style
    {
      get;
      set;
    }

    public ContentView Button3Style
    {
      get;
      set;
    }

    public ContentView Button4Style
    {
      get;
      set;
    }

    public ContentView Button5Style
    {
      get;
      set;
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // A null or non-int value throws on this cast. Counts other than 2 to 5, such as 0 or 6,
      // fall through to Button1Style.
      int buttonCount = (int)value;

      ContentView result = null;
      if (buttonCount == 5)
      {
        result = Button5Style;
      }
      else if (buttonCount == 4)
      {
        result = Button4Style;
      }
      else if (buttonCount == 3)
      {
        result = Button3Style;
      }
      else if (buttonCount == 2)
      {
        result = Button2Style;
      }
      else
      {
        result = Button1Style;
      }
      return result;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return null;
    }
  }
}
