/*
 * Row holder carrying only a category_id string.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbCategoryId
	{
		public string category_id { get; set;}

}
}
