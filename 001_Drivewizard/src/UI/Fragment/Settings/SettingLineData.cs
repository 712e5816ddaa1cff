/*
 * Holds one row of a settings list: an id, a label, whether a switch is shown, and a switch state
 * whose icon image follows it through change notifications.
 */
using Prism.Mvvm;

namespace DriveWizard.UI.Fragment.Settings
{
    public class SettingLineData : BindableBase
    {
        public int SettingId { get; set; }
        public string Text { get; set; }
        public bool IsVisibleSwitch { get; set; }

        private bool isSelectedSwitch;

        public bool IsSelectedSwitch
        {
            get
            {
                return isSelectedSwitch;
            }
            set
            {
                SetProperty(ref isSelectedSwitch, value);
                // The icon is rewritten on every set, so bound views get a change for both
                // properties.
                SwitchIcon = value ? "btn_radio_slide_press.png" : "btn_radio_slide.png";
            }
        }

        private string switchIcon;

        public string SwitchIcon
        {
            get
            {
                return switchIcon;
            }
            set
            {
                SetProperty(ref switchIcon, value);
            }
        }

        public SettingLineData()
        {
            // Assigning through the property rather than the field gives SwitchIcon its initial
            // unpressed image.
            IsSelectedSwitch = false;
        }
    }
}
