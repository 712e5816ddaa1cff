/*
 * Backs a dialog that shows a parameter's old and new value side by side. The constructor loads
 * the fixed titles and button labels from string resources. Initialize then fills in the two
 * values and the guide message from the caller's dictionary. Each button closes the dialog with
 * its own result.
 */
using System.Collections.Generic;

using Ixbeza.Xamarin.Framework.Base;

using Prism.Commands;
using DriveWizard.Utils;
using static DriveWizard.Application.ResourceDefine.Strings;

namespace DriveWizard.UI.Dialog
{
    public class ParameterWriteBackDialogViewModel : DialogViewModelBase
    {
        public string ParameterOldValueTitle { get; set; }
        public string ParameterOldValue { get; set; }
        public string ParameterNewValueTitle { get; set; }
        public string ParameterNewValue { get; set; }
        public string GuideMessage { get; set; }

        public ParameterWriteBackDialogViewModel()
        {
            Title = ResourceUtil.GetString(menu_long_tap_rollback);
            ParameterOldValueTitle = ResourceUtil.GetString(dialog_parameter_value_reverse_before_title);
            ParameterNewValueTitle = ResourceUtil.GetString(dialog_parameter_value_reverse_ago_title);
            PositiveButtonText = ResourceUtil.GetString(dialog_button_ok);
            NegativeButtonText = ResourceUtil.GetString(dialog_button_cancel);

            // OK closes the dialog with true and Cancel with false.
            PositiveCommand = new DelegateCommand(() =>
            {
                CloseDialog(true);
            });
            NegativeCommand = new DelegateCommand(() =>
            {
                CloseDialog(false);
            });
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            // Both keys must be present. If either is missing, the two values and the guide
            // message keep their previous contents, null on a fresh instance.
            if (param.ContainsKey("ParameterOldValue") && param.ContainsKey("ParameterNewValue"))
            {
                ParameterOldValue = param["ParameterOldValue"].ToString();
                ParameterNewValue = param["ParameterNewValue"].ToString();
                // Only the old value is passed into the guide message format, not the new one.
                GuideMessage = ResourceUtil.GetString(dialog_parameter_value_reverse_message, ParameterOldValue);
            }
        }
    }
}
