/*
 * Picks the Xamarin.Forms row template for a monitor list from the DataType of each
 * ParameterMonitorData item. It has templates for the Monitoring placeholder, monitor-data rows
 * and the Empty row, and sends every other type, including verify and history rows, to the space
 * template.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    public class MonitorDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate MonitoringTemplate
        {
            get;
            set;
        }

        public DataTemplate ParameterDataTemplate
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
                // Items that are not ParameterMonitorData get no template.
                return null;
            }
            switch (data.DataType)
            {
                case ParameterMonitorData.MonitorDataType.Monitoring:
                    return MonitoringTemplate;

                case ParameterMonitorData.MonitorDataType.MonitorData:
                    return ParameterDataTemplate;

                case ParameterMonitorData.MonitorDataType.Empty:
                    return EmptyDataTemplate;

                default:
                    // Spacer rows and any DataType without its own case use the space template.
                    return SpaceDataTemplate;
            }
        }
    }
}
