/*
 * Row holder for one division constant: its value, two language strings and its sub-division-const
 * manager id.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbDivisionConstDetail
	{
		public string value { get; set;}

		public string mstLangDivisionName { get; set;}

		public string mstLangDescriptionName { get; set;}

		public string master_sub_division_const_manager_id { get; set;}

}
}
