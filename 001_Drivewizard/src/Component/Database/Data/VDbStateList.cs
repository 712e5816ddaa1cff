/*
 * Row holder for a document version id, document type, list id and language.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbStateList
	{
		public string docVer_id { get; set;}

		public string document_type { get; set;}

		public string docList_id { get; set;}

		public string language { get; set;}

}
}
