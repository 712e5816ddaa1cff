/*
 * Row holder for division name and description ids plus a sub-division-const manager id.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class Vdivision_const_language_srgkey
	{
		public string division_name_id { get; set;}

		public string description_id { get; set;}

		public string master_sub_division_const_manager_id { get; set;}

}
}
