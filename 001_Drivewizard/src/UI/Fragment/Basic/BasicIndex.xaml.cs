/*
 * Code-behind for a compiled XAML page based on ContentBase, plus a plain data class for one menu
 * entry: image, text, integer and string options, and a text color.
 */
using DriveWizard.UI.Control;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;
using Ixbeza.Xamarin.Framework.Behavior;


namespace DriveWizard.UI.Fragment.Basic
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasicIndex : ContentBase
    {
        public BasicIndex()
        {
            InitializeComponent();
        }
    }

    public class BasicIndexMenuItem
    {
        public string Image { get; set; }
        public string Text { get; set; }
        public int Option { get; set; }
        public string StringOption { get; set; }

        /// <summary>
        /// Defaults to black, so entries that never set a color get that value.
        /// </summary>
        public Color TextColor { get; set; } = Color.FromHex("#000000");
    }
}
