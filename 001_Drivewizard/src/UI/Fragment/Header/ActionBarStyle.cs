using System;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Header
{
  /// <summary>
  /// Describes what the header bar shows for its two optional function buttons: an icon, a tap
  /// action and a visibility flag each.
  /// </summary>
  public class ActionBarStyle : HeaderStyleBase
  {
    /// <summary>
    /// Both function buttons start visible, so a caller has to switch off the ones it does not
    /// want.
    /// </summary>
    public ActionBarStyle()
    {
      Id = "H0001";
      IsVisibleFunction1 = true;
      IsVisibleFunction2 = true;
    }

    /// <summary>
    /// set/get the icon of the function1
    /// </summary>
    public string Function1Icon { get; set; }

    /// <summary>
    /// set/get the action as the user tap the function1's icon
    /// </summary>
    public Action Function1Action { get; set; }

    /// <summary>
    /// 是否显示功能1
    /// </summary>
    public bool IsVisibleFunction1 { get; set; }

    /// <summary>
    /// set/get the icon of the function2
    /// </summary>
    public string Function2Icon { get; set; }

    /// <summary>
    /// set/get the action as the user tap the function2's icon
    /// </summary>
    public Action Function2Action { get; set; }

    /// <summary>
    /// 是否显示功能2
    /// </summary>
    public bool IsVisibleFunction2 { get; set; }
  }
}
