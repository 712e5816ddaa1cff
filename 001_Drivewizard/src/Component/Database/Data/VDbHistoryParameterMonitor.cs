/*
 * Row holder for a parameter or monitor history entry: inverter name, document version id and
 * type, list and sub-list manager ids, sub-category, parameter number, language and operation
 * time, all strings.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbHistoryParameterMonitor
	{
		public string inverterName { get; set;}

		public string docVer_id { get; set;}

		public string document_type { get; set;}

		public string reference_document_list_manager_id { get; set;}

		public string reference_document_sub_list_manager_id { get; set;}

		public string sub_category_id { get; set;}

		public string parameter_no { get; set;}

		public string language { get; set;}

		public string operation_history_time { get; set;}

}
}
