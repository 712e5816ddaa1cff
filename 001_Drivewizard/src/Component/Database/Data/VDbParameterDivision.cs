/*
 * Row holder pairing a division-const manager id with a parameter number.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbParameterDivision
	{
		public string master_division_const_manager_id { get; set;}

		public string parameter_no { get; set;}

}
}
