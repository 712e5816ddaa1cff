/*
 * Row holder pairing a reference list id with an alarm note id.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class Valarm_note_srgkey
	{
		public string refDocListMng_id { get; set;}

		public string mstAlarmInfoMng_alarm_note_id { get; set;}
}
}
