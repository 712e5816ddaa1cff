/*
 * Code-behind for a shared context-menu view whose layout comes from its compiled XAML.
 */
using DriveWizard.DependencyServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Control
{
    /// <summary>
    /// 共通コンテキストメニュー
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContextMenu : ContentView
    {
        public ContextMenu()
        {
            // Builds the XAML-defined content, and child elements don't exist before this call.
            InitializeComponent();
        }
    }    
}
