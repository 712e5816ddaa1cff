/*
 * Picks the row template for a parameter list entry by its DataType: SubCategory, Monitoring,
 * MonitorData and Empty each have their own template property, set from outside. Items that are
 * not ParameterMonitorData get null, and any other data type, SpaceRow included, falls to
 * SpaceDataTemplate.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    public class ParameterTemplateSelector : DataTemplateSelector
    {
        #region Properties

        #region DataTemplate Public

        public DataTemplate SubCategoryTemplate { get; set; }
        public DataTemplate MonitoringTemplate { get; set; }
        public DataTemplate ParameterDataTemplate { get; set; }
        public DataTemplate EmptyDataTemplate { get; set; }
        public DataTemplate SpaceDataTemplate { get; set; }

        #endregion
        #endregion

        #region Methods

        #region Protected

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            ParameterMonitorData monitorData = item as ParameterMonitorData;
            if (monitorData == null) { return null; }
            switch (monitorData.DataType)
            {
                case ParameterMonitorData.MonitorDataType.SubCategory:
                    return SubCategoryTemplate;
                case ParameterMonitorData.MonitorDataType.Monitoring:
                    return MonitoringTemplate;
                case ParameterMonitorData.MonitorDataType.MonitorData:
                    return ParameterDataTemplate;
                case ParameterMonitorData.MonitorDataType.Empty:
                    return EmptyDataTemplate;
                default:
                    // An unset property returns null for its row type, since the properties have
                    // no default value.
                    return SpaceDataTemplate;
            }
        }

        #endregion
        #endregion

    }
}
