/*
 * View model and page for a progress dialog. The view model reads a title, a message and a cancel
 * flag from the initialization dictionary. The message text decides whether the message is shown,
 * and the cancel flag decides whether a cancel command is created that closes the dialog with
 * false. The page class only loads its compiled XAML.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.UI.Control;
using Prism.Commands;
using DriveWizard.Utils;

namespace DriveWizard.UI.Dialog
{
    public class ProgressDialogViewModel : DialogViewModelBase
    {
        public const string ParamKey_Title = "Title";
        public const string ParamKey_Message = "Message";
        public const string ParamKey_Cancel = "Cancel";

        public string Message {
            get;
            set;
        }

        public bool IsVisibleMessage
        {
            get
            {
                // A whitespace-only message counts as empty, so "  " hides it.
                return string.IsNullOrWhiteSpace (Message) == false;
            }
        }

        public bool IsVisibleNegativeButton {
            get;
            set;
        }

        public ProgressDialogViewModel ()
        {
        }

        public override void Initialize (Dictionary<string, object> param)
        {
            // With a null dictionary nothing is assigned, so Message stays null and the cancel
            // button stays hidden.
            if (param != null) {
				Title = param.ContainsKey (ParamKey_Title) ? param [ParamKey_Title].ToString () : string.Empty;
                Message = param.ContainsKey(ParamKey_Message) ? param[ParamKey_Message].ToString() : string.Empty;
				// A present, non-null Cancel entry must hold a boxed bool; an absent or null entry
				// hides the button.
				IsVisibleNegativeButton = param.ContainsKey (ParamKey_Cancel) && param[ParamKey_Cancel] != null ? (bool)param [ParamKey_Cancel] : false;
                NegativeButtonText = ResourceUtil.GetString (Strings.dialog_button_cancel);

                // When the button is hidden, NegativeCommand is left untouched here.
                if (IsVisibleNegativeButton)
                {
                    NegativeCommand = new DelegateCommand(() =>
                    {
                        CloseDialog(false);
                    });
                }
            }
        }
    }

    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ProgressDialog : DialogBase
    {
        public ProgressDialog ()
        {
            InitializeComponent ();
        }
    }
}
