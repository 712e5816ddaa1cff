/*
 * Picks the row template for a settings list. Rows whose SettingLineData has IsVisibleSwitch set
 * get SwitchVisibleDataTemplate, and all others get SwitchDisabledDataTemplate.
 */
using DriveWizard.Base;
using DriveWizard.Component;
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.Settings
{
    public class SettingItemSelector : DataTemplateSelector
    {
        public DataTemplate SwitchVisibleDataTemplate
        {
            get;
            set;
        }
        public DataTemplate SwitchDisabledDataTemplate
        {
            get;
            set;
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items must be SettingLineData, because the as-cast gives null otherwise and reading
            // IsVisibleSwitch then throws.
            if (!(item as SettingLineData).IsVisibleSwitch)
            {
                return SwitchDisabledDataTemplate;
            }
            else
            {
                return SwitchVisibleDataTemplate;
            }
        }
    }
}
