/*
 * Row holder pairing a product model and document type with content and base URL strings.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class VDbRegisterPath
	{
		public string product_model { get; set;}

		public string document_type { get; set;}

		public string content_url { get; set;}

		public string base_url { get; set;}

	}
}
