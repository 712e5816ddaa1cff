/*
 * Row holder linking document version id, type and list id to a sub-category and language.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbMonitorParameterList
	{
		public string docVer_id { get; set;}

		public string document_type { get; set;}

		public string docList_id { get; set;}

		public string sub_category_id { get; set;}

		public string language { get; set;}
}
}
