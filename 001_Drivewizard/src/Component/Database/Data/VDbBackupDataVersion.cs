/*
 * Row holder giving an inverter id with its software version and selected inverter unit.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbBackupDataVersion
	{
		public string inverter_id { get; set;}

		public string soft_version { get; set;}

		public string select_inverter_unit { get; set;}

}
}
