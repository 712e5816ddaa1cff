/*
 * Row holder for one alarm's detail: code, alarm text, cause, confirmation, info and note, all as
 * strings.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbAlarmDetail
	{
		public string alarm_code { get; set;}

		public string alarm { get; set;}

		public string cause { get; set;}

		public string confirmation { get; set;}

		public string alarmInfo { get; set;}

		public string note { get; set;}

}
}
