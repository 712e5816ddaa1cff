/*
 * Row holder for an alarm entry: its number, code, type and text, all strings.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbAlarmInfo
	{
		public string alarm_no { get; set;}

		public string alarm_code { get; set;}

		public string alarm_type { get; set;}

		public string alarm_text { get; set;}

}
}
