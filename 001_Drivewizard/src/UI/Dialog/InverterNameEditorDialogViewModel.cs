/*
 * View model for a dialog that edits an inverter name. Initialize fills the title, button texts
 * and the starting name from the parameters. The two commands close the dialog with true for OK or
 * false for cancel, while InverterName holds whatever the user typed.
 */
using System.Collections.Generic;
using DriveWizard.Utils;
using Prism.Commands;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    public class InverterNameEditorDialogViewModel : DialogViewModelBase
    {
        private string invarterName;
        public string InverterName
        {
            get { return invarterName; }
            set { 
                // SetProperty stores the value and notifies the bound view, so the entry field and
                // this property stay in step in both directions.
                SetProperty(ref invarterName, value); 
            }
        }

        public InverterNameEditorDialogViewModel()
        {
            // Cancel closes with false so the caller can tell it apart from OK.
            NegativeCommand = new DelegateCommand(() => { CloseDialog(false); });
            PositiveCommand = new DelegateCommand(() => { 
                CloseDialog(true); 
            });
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            Title = ResourceUtil.GetString(Application.ResourceDefine.Strings.dialog_title_edit_inverter_name);
            // A missing dictionary, a missing key or a null value all give an empty string, so the
            // field never starts as null; a value of 42 becomes "42".
            InverterName = param != null && param.ContainsKey("InverterName") ? param["InverterName"]?.ToString() ?? string.Empty : string.Empty;
            NegativeButtonText = ResourceUtil.GetString(Application.ResourceDefine.Strings.dialog_button_cancel);
            PositiveButtonText = ResourceUtil.GetString(Application.ResourceDefine.Strings.dialog_button_ok);
        }
    }
}
