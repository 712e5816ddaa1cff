/*
 * Row holder pairing a reference list id with an alarm name id.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class Valarm_name_srgkey
	{
		public string refDocListMng_id { get; set;}

		public string mstAlarmInfoMng_alarm_name_id { get; set;}
}
}
