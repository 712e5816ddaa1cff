/*
 * Row holder for a category id, sub-category id and language text.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbCategory
	{
		public string category_id { get; set;}

		public string sub_category_id { get; set;}

		public string language { get; set;}

}
}
