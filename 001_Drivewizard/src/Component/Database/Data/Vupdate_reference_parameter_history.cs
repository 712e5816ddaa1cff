/*
 * Row holder for a parameter reference update: version, list and sub-list key strings, category id
 * and document type.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class Vupdate_reference_parameter_history
	{
		public string referenceDocumentVersionManagerSrgkey { get; set;}

		public string referenceDocumentListManagerSrgKey { get; set;}

		public string referenceDocumentSubListManagerSrgKey { get; set;}

		public string categoryId { get; set;}

		public string documentType { get; set;}

}
}
