/*
 * Picks the list row template from each item's ParameterMonitorData type: monitoring, history and
 * empty rows each have their own template. Any other item gets null.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.SmartOperator {
	public class OperationHistoryTemplateSelector : DataTemplateSelector {
		public DataTemplate MonitoringTemplate { get; set; }
		public DataTemplate HistoryParameterDataTemplate { get; set; }
		public DataTemplate EmptyDataTemplate { get; set; }
		public DataTemplate SpaceDataTemplate { get; set; }

		protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
			var historyData = item as ParameterMonitorData;
			if (historyData == null) {
				return null;
			}

			if (historyData.DataType == ParameterMonitorData.MonitorDataType.Monitoring) {
				return MonitoringTemplate;
			} else if (historyData.DataType == ParameterMonitorData.MonitorDataType.HistoryData) {
				return HistoryParameterDataTemplate;
			} else if (historyData.DataType == ParameterMonitorData.MonitorDataType.Empty) {
				return EmptyDataTemplate;
			} else {
				// Every remaining type value, SpaceRow included, falls through to this template.
				return SpaceDataTemplate;
			}
		}
	}
}
