/*
 * Row holder for the two backup data strings, backup_data and dwez_backup_data.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbBackupE2pRomData
	{
		public string backup_data { get; set;}

		public string dwez_backup_data { get; set;}

}
}
