/*
 * Flick menu view model for the smart operator screens. It stops a running trace before navigating
 * away and sends FM006 to the parameter manager app home.
 */
using System.Threading.Tasks;
using DriveWizard.Application;
using DriveWizard.UI.FlickMenu.Base;
using DriveWizard.UI.Fragment.SmartOperator;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.FlickMenu
{
    public class SmartOperatorFlickMenuViewModel : FlickMenuViewModelBase
    {
        /// <summary>
        /// Id of the last tapped item. It is set before the base action runs, so
        /// PreviewFlickMenuAction can read it.
        /// </summary>
        private string mSelectedMenuId;

        public TracebackViewModel TracebackViewModel
        {
            get;
            set;
        }

        public SmartOperatorFlickMenuViewModel()
        {
        }

        public override void RefreshFlickMenuStyle(FlickMenuStyleBase style)
        {
            // Takes the TracebackViewModel from the style before the base copies the items, so the
            // hook can reach it.
            TracebackViewModel = (style as SmartOperetorMenuStyle).TracebackViewModel;
            base.RefreshFlickMenuStyle(style);
        }
        
        protected async override Task PreviewFlickMenuAction()
        {
            if (TracebackViewModel != null)
            {
                // Choosing FM008 keeps the trace running. Any other item awaits
                // RequestStopTraceAsync first.
                if (mSelectedMenuId != "FM008")
                {
                    await TracebackViewModel.RequestStopTraceAsync();
                }
            }
        }

        protected override void FlickMenuAction(FlickMenuItemBase menuItem)
        {
            mSelectedMenuId = menuItem.Id;
            if (mSelectedMenuId == "FM006")
            {
                CloseOperationPanel();
                CloseFlickMenu();
                GoBackAppHome(ApplicationEnum.GoBackAppHomeResponse.ParameterManager);
            }
            else
            {
                base.FlickMenuAction(menuItem);
            }
        }
    }
}
