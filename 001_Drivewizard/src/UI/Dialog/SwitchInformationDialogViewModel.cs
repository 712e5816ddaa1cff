/*
 * Backs a yes/no dialog that carries a toggle switch. Initialize fills the title and message from
 * the parameter dictionary and sets the button texts. The switch command flips IsSwitch, and each
 * change of IsSwitch also swaps the icon image. The positive button closes the dialog with the
 * current switch state as a bool, while the negative button closes it with null, so callers can
 * tell a cancel from a switch left off.
 */
using System.Collections.Generic;

using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Utils;

using Prism.Commands;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    public class SwitchInformationDialogViewModel : DialogViewModelBase
    {
        #region Field

        private bool isSwitch;
        private string switchIcon;

        #endregion Field


        #region Property

        public string Message { get; set; }
        
        public bool IsSwitch
        {
            get { return isSwitch; }
            set
            {
                SetProperty(ref isSwitch, value);
                // Setting SwitchIcon here keeps the image in step with every path that changes
                // IsSwitch, including the constructor's initial false.
                SwitchIcon = value ? "btn_radio_slide_press.png" : "btn_radio_slide.png";
            }
        }

        public string SwitchIcon
        {
            get { return switchIcon; }
            set { SetProperty(ref switchIcon, value); }
        }
         
        public DelegateCommand SwitchButtonCommand { get; set; }
        #endregion Property


        public SwitchInformationDialogViewModel()
        {
            IsSwitch = false;
            SwitchButtonCommand = new DelegateCommand(() =>
            {
                IsSwitch = !IsSwitch;
            });

            NegativeCommand = new DelegateCommand(() =>
            {
                CloseDialog(null);
            });
             
            PositiveCommand = new DelegateCommand(() =>
            {
                CloseDialog(IsSwitch);
            });
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            // An absent key falls back to an empty string instead of failing.
            var title = param.ContainsKey("Title") ? param["Title"].ToString() : string.Empty;
            var message = param.ContainsKey("Message") ? param["Message"].ToString() : string.Empty;

            Title = title;
            Message = message;

            NegativeButtonText = ResourceUtil.GetString(Strings.dialog_button_no);
            PositiveButtonText = ResourceUtil.GetString(Strings.dialog_button_yes);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                SwitchButtonCommand = null;
            }
            base.Dispose(disposing);
        }
    }
}
