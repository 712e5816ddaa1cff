/*
 * Picks the row template for each auto-tuning list item from its ParameterMonitorData.DataType.
 * The five templates are properties set from outside the class, and whatever is stored in them is
 * returned unchanged, even null.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    /// <summary>
    /// Like MonitorDataTemplateSelector, for the auto-tuning lists: tuning mode rows get the mode
    /// template and parameter rows the auto-tuning parameter template.
    /// </summary>
    public class AutoTuningTemplateSelector : DataTemplateSelector
    {
        public DataTemplate MonitoringTemplate
        {
            get;
            set;
        }

        public DataTemplate AutoTuningModeTemplate
        {
            get;
            set;
        }

        public DataTemplate AutoTuningParameterTemplate
        {
            get;
            set;
        }

        public DataTemplate EmptyDataTemplate
        {
            get;
            set;
        }

        public DataTemplate SpaceDataTemplate
        {
            get;
            set;
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            ParameterMonitorData data = item as ParameterMonitorData;
            if (data == null)
            {
                // Items that are not ParameterMonitorData, including null, get no template.
                return null;
            }
            switch (data.DataType)
            {
                case ParameterMonitorData.MonitorDataType.Monitoring:
                    return MonitoringTemplate;

                case ParameterMonitorData.MonitorDataType.AutoTuningModeData:
                    return AutoTuningModeTemplate;

                // Plain MonitorData rows get the auto-tuning parameter template; only Monitoring
                // rows get MonitoringTemplate.
                case ParameterMonitorData.MonitorDataType.MonitorData:
                    return AutoTuningParameterTemplate;

                case ParameterMonitorData.MonitorDataType.Empty:
                    return EmptyDataTemplate;

                // Any DataType not named above falls back to SpaceDataTemplate, so a new
                // MonitorDataType member shows as a space row until a case is added.
                default:
                    return SpaceDataTemplate;
            }
        }
    }
}
