/*
 * Wraps an EditParameterData as one selectable entry for binding, exposing its display value and a
 * selection flag with a matching icon.
 */
using DriveWizard.Utils.DataItem;
using Prism.Mvvm;

namespace DriveWizard.UI.Dialog
{
    public class ParameterSelectData : BindableBase
    {
        public EditParameterData ParameterData { get; set; }
        public string DisplayParameterValue
        {
            get { return ParameterData.GetDisplayValue(); }
        }
        public bool IsDefaultValue { get; set; }

        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                SetProperty(ref isSelected, value);
                // Setting IsSelected also swaps SelectIcon, which has a private setter, so the
                // icon follows each change of selection.
                SelectIcon = value ? "bit_on.png" : "bit_off.png";
            }
        }

        private string selectIcon;
        public string SelectIcon
        {
            get { return selectIcon; }
            private set
            {
                SetProperty(ref selectIcon, value);
            }
        }
    }
}
