/*
 * Code-behind for a compiled XAML header bar; its constructor only loads the bar's markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Header
{
  /// <summary>
  /// 操作条
  /// </summary>
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ActionBar : HeaderBase
  {
    public ActionBar()
    {
      InitializeComponent();
    }
  }
}
