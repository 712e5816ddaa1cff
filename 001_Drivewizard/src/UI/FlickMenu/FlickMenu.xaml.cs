namespace DriveWizard.UI.FlickMenu
{
  using Xamarin.Forms;
  using Xamarin.Forms.Xaml;
  using Ixbeza.Xamarin.Framework.Base;

  /// <summary>
  /// Flick menu.
  /// </summary>
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class FlickMenu : FlickMenuBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="T:DriveWizard.UI.FlickMenu.FlickMenu" /> class.
    /// </summary>
    public FlickMenu()
    {
      // Loads the XAML layout; the item template references FlickMenuList by name, so the list
      // exists only after this call.
      this.InitializeComponent();
    }
  }
}
