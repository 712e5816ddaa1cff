/*
 * Row holder pairing category and sub-category ids, each with its language text.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbSubCategory
	{
		public string category_id { get; set;}

		public string category_lang { get; set;}

		public string sub_category_id { get; set;}

		public string subcategory_lang { get; set;}

}
}
