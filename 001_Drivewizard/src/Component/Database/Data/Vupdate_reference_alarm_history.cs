/*
 * Row holder for an alarm reference update: version, list and alarm key strings with alarm type
 * and code.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class Vupdate_reference_alarm_history
	{
		public string refVersionSrgKey { get; set;}

		public string refDocListSrgKey { get; set;}

		public string alarmSrgKey { get; set;}

		public string alarmType { get; set;}

		public string alarmCode { get; set;}

}
}
