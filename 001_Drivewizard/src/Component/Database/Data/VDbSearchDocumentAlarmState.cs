/*
 * Row holder for a document search result: inverter id, row id, document type, list language text,
 * list and version manager ids, and language.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbSearchDocumentAlarmState
	{
		public string InverterId { get; set;}

		public string _id { get; set;}

		public string document_type { get; set;}

		public string mstLangRefDocListMngLang { get; set;}

		public string refDocListMng_id { get; set;}

		public string refDocVerMng_id { get; set;}

		public string language { get; set;}

}
}
