/*
 * Row holder for a sub-category id and its language text.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbParameterSubCategory
	{
		public string sub_category_id { get; set;}

		public string language { get; set;}

}
}
