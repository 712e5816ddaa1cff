/*
 * Row holder for a division name id and a description id.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class Vsub_division_const_language_srgkey
	{
		public string division_name_id { get; set;}

		public string description_id { get; set;}

}
}
