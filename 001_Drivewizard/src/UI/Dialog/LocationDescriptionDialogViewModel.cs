/*
 * View model for a dialog that explains why location permission is needed. The title, description,
 * image, warning and button text are fixed in the constructor from resource strings, and the two
 * commands close the dialog with true to go on or false to back out.
 */
using DriveWizard.Utils;
using Prism.Commands;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    public class LocationDescriptionDialogViewModel : DialogViewModelBase
    {
        public string DescriptionText { get; set; }

        public string DialogImage { get; set; }

        public string AlertText { get; set; }

        public LocationDescriptionDialogViewModel()
        {
            this.Title = ResourceUtil.GetString(Application.ResourceDefine.Strings.dialog_title_permission_explanation);
            this.DescriptionText = ResourceUtil.GetString(Application.ResourceDefine.Strings.location_explanation_text1);
            // A bare file name that the view resolves as a bundled image.
            this.DialogImage = "location_setting_activity.png";
            this.AlertText = ResourceUtil.GetString(Application.ResourceDefine.Strings.location_explanation_text3);
            this.PositiveButtonText = ResourceUtil.GetString(Application.ResourceDefine.Strings.permission_explanation_button_next);

            // True lets the caller continue to the permission request; the negative command below
            // returns false instead.
            this.PositiveCommand = new DelegateCommand(() => { CloseDialog(true); });
            this.NegativeCommand = new DelegateCommand(() => { CloseDialog(false); });
        }
    }
}
