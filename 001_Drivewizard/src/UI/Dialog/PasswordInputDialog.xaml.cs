using Xamarin.Forms.Xaml;

using DriveWizard.Behavior;
using DriveWizard.UI.Control;

using Ixbeza.Xamarin.Framework.Base;
using Ixbeza.Xamarin.Framework.Effect;

namespace DriveWizard.UI.Dialog {
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class PasswordInputDialog : DialogBase {
    /// <summary>
    /// All text and both commands come from the bound view model; this class adds no logic.
    /// </summary>
    public PasswordInputDialog() {
      // Loads the compiled XAML layout, so it must run before any named elements are used.
      InitializeComponent();
    }
  }
}
