/*
 * Compiled XAML view that calls Loaded on its view model, cast to OperationHistoryViewModel,
 * whenever its layout changes.
 */
using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperationHistory : ContentBase
    {
        /// <summary>
        /// Nothing limits Loaded to the first layout; every LayoutChanged event calls it again.
        /// </summary>
        public OperationHistory()
        {
            InitializeComponent();

            //実行イベント
            LayoutChanged += delegate {
                (GetViewModel() as OperationHistoryViewModel).Loaded();
            };
        }
    }
}
