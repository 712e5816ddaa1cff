/*
 * Builds the text for a dialog that explains a permission request, filling localized templates
 * once in the constructor. OK closes with true and Cancel with false.
 */
using System;
using System.Text;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Utils;
using Prism.Commands;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    public class PermissionDescriptionDialogViewModel : DialogViewModelBase
    {
        public string DescriptionText { get; set; }

        public string DialogImage { get; set; }

        public string AlertText { get; set; }

        public PermissionDescriptionDialogViewModel() : base()
        {
            Title = ResourceUtil.GetString(Strings.dialog_title_permission_explanation);
            DescriptionText = ResourceUtil.GetString(Strings.permission_explanation_text1);
            // Replace swaps every occurrence of the positional placeholder; a template without it
            // is left unchanged. The same insert string is reused for AlertText's %1$s below.
            DescriptionText = DescriptionText.Replace("%1$s",ResourceUtil.GetString(Strings.permission_explanation_text_bluetoothle));
            DescriptionText = DescriptionText.Replace("%2$s", ResourceUtil.GetString(Strings.permission_explanation_text_location_info));
            DialogImage = "request_permission_dialog.png";
            AlertText = ResourceUtil.GetString(Strings.permission_explanation_text3);
            // Only %1$s is filled in the alert text, so any other placeholder in that template
            // stays as literal text.
            AlertText = AlertText.Replace("%1$s",ResourceUtil.GetString(Strings.permission_explanation_text_bluetoothle));
            PositiveButtonText = ResourceUtil.GetString(Strings.permission_explanation_button_next);
            PositiveCommand = new DelegateCommand(() => { CloseDialog(true); });
            // A boolean result lets the caller branch on whether the user went on or backed out.
            NegativeCommand = new DelegateCommand(() => { CloseDialog(false); });
        }
    }
}
