/*
 * Code-behind for a XAML page that, whenever its binding context becomes the parameter-setting
 * view model, hands that model a callback that scrolls the page's parameter list to a given item.
 */
using DriveWizard.UI.Effect;
using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParameterSettingPage : ContentBase
    {
        public ParameterSettingPage()
        {
            InitializeComponent();
        }
        
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is ParameterSettingPageViewModel viewModel)
            {
                viewModel.ScrollToExpandSubCategoryAction = data =>
                {
                    // Jumps without animation so the given item sits at the top of the visible
                    // list.
                    ParameterListView.ScrollTo(data, ScrollToPosition.Start, false);
                };
            }
        }
    }
}
