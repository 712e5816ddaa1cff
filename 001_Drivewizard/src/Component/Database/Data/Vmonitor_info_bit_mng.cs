/*
 * Row holder pairing a monitor bit position with a language id.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class Vmonitor_info_bit_mng
	{
		public string monitor_bit_position { get; set;}

		public string monitor_language_id { get; set;}

}
}
