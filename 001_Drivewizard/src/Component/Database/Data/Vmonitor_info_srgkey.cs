/*
 * Row holder pairing a monitor info number with its id.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class Vmonitor_info_srgkey
	{
		public string monitor_info_no { get; set;}

		public string monitor_info_id { get; set;}

	}
}
