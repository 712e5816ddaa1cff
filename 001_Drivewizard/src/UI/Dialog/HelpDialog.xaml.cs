/*
 * Hosts the help dialog view. On each size change, it sets the action bar's side margins from the
 * screen's non-safe insets in landscape and clears them in portrait.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;
using Ixbeza.Xamarin.Framework.DependencyServices;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// ヘルプ画面ダイアログクラス
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpDialog : DialogBase
    {
        public HelpDialog()
        {
            InitializeComponent();
        }

        public override void OnLotate(double width, double height)
        {
            base.OnLotate(width, height);
            // Width greater than height counts as landscape; a square size takes the portrait
            // branch and gets zero margin.
            if (width > height)
            {
                //横
                IScreen screen = DependencyService.Get<IScreen>();
                int left = screen.GetNonSafeAreaLeft();
                int right = screen.GetNonSafeAreaRight();
                actionBar.Margin = new Thickness(left, 0, right, 0);
            }
            else
            {
                // The reset is needed because margins set in landscape would otherwise stay after
                // rotating back.
                actionBar.Margin = new Thickness(0);
            }
        }
    }
}
