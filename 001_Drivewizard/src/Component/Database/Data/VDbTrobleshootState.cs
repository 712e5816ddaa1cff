/*
 * Row holder for an integer locale-manager id and update status.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbTrobleshootState
	{
		public int master_locale_manager_id { get; set;}

		public int update_status { get; set;}

}
}
