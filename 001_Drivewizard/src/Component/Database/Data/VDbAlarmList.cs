/*
 * Row holder linking document version, type and list ids to an alarm code and language.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbAlarmList
	{
		public string docVer_id { get; set;}

		public string document_type { get; set;}

		public string docList_id { get; set;}

		public string alarm_code { get; set;}

		public string language { get; set;}

}
}
