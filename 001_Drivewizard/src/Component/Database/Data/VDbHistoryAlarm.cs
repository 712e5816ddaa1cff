/*
 * Row holder for an alarm history entry: inverter name, document version and list ids, alarm code,
 * language and history time.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbHistoryAlarm
	{
		public string inverterName { get; set;}

		public string docVer_id { get; set;}

		public string docList_id { get; set;}

		public string alarm_code { get; set;}

		public string language { get; set;}

		public string operation_history_time { get; set;}

}
}
