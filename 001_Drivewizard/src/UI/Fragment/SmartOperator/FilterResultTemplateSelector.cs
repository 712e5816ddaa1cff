/*
 * Picks the Xamarin.Forms row template for each entry of the filter-result list from the DataType
 * of a ParameterMonitorData item, so one list can mix placeholder, monitor, verify, history, empty
 * and spacer rows. The six template properties are assigned from outside and returned exactly as
 * set.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    public class FilterResultTemplateSelector : DataTemplateSelector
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

        public DataTemplate VerifyParameterDataTemplate
        {
            get;
            set;
        }

        public DataTemplate HistoryParameterDataTemplate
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
            // Items that are not ParameterMonitorData get a null template instead of an exception.
            ParameterMonitorData data = item as ParameterMonitorData;
            if (data == null)
            {
                return null;
            }
            switch (data.DataType)
            {
                case ParameterMonitorData.MonitorDataType.Monitoring:
                    return MonitoringTemplate;

                case ParameterMonitorData.MonitorDataType.MonitorData:
                    return ParameterDataTemplate;

                case ParameterMonitorData.MonitorDataType.VerifyData:
                    return VerifyParameterDataTemplate;

                case ParameterMonitorData.MonitorDataType.HistoryData:
                    return HistoryParameterDataTemplate;

                case ParameterMonitorData.MonitorDataType.Empty:
                    return EmptyDataTemplate;

                // Any other DataType, such as the SpaceRow spacer kept at the end of the list,
                // falls through to the space template.
                default:
                    return SpaceDataTemplate;
            }
        }
    }
}
