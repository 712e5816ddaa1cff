/*
 * Backs a XAML-compiled resource dictionary whose entries are defined in its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParameterDataTemplate : ResourceDictionary
    {
        public ParameterDataTemplate()
        {
            // Loads the markup's resources; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
