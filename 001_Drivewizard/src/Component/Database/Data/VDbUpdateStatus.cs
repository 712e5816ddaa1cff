/*
 * Row holder for a timestamp and update status string.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbUpdateStatus
	{
		public string time_stamp { get; set;}

		public string update_status { get; set;}

}
}
