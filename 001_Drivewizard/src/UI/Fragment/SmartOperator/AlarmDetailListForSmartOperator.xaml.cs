/*
 * Code-behind for a view whose layout is declared in XAML and compiled at build time; its
 * constructor only loads that markup.
 */
using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DriveWizard.UI.Fragment.Document;

using DriveWizard.UI.Control;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlarmDetailListForSmartOperator : ContentBase
    {
        public AlarmDetailListForSmartOperator()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
