/*
 * Row holder pairing a category with its firstSubcategory string.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbCategoryFirstSubCategory
	{
		public string category { get; set;}

		public string firstSubcategory { get; set;}

}
}
