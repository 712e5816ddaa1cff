/*
 * Row holder carrying only an inverter name string.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbBackupParamInfo
	{
		public string inverter_name { get; set;}

	}
}
