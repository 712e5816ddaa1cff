/*
 * Row holder pairing an alarm type with a language string.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbAlarmCategory
	{
		public string alarm_type { get; set;}

		public string language { get; set;}

}
}
