/*
 * Row holder for a parameter or monitor document search result: inverter name and manager id,
 * document type, parameter number and name, list, version and sub-list manager ids, and inverter
 * description.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbSearchDocumentParameterMonitor
	{
		public string inverterName { get; set;}

		public string master_inverter_manager_id { get; set;}

		public string document_type { get; set;}

		public string parameter_no { get; set;}

		public string parameter_name { get; set;}

		public string refDocListMng_id { get; set;}

		public string refDocVerMng_id { get; set;}

		public string refDocSubListMng_id { get; set;}

		public string inverterDesc { get; set;}

}
}
