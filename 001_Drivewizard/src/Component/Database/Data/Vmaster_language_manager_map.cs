/*
 * Row holder pairing an _id with its language text.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class Vmaster_language_manager_map
	{
		public string _id { get; set;}

		public string language { get; set;}

}
}
