/*
 * Row holder for a state history entry: inverter name, document version and list ids, language and
 * operation time.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbHistoryState
	{
		public string inverterName { get; set;}

		public string docVer_id { get; set;}

		public string docList_id { get; set;}

		public string language { get; set;}

		public string operation_history_time { get; set;}

}
}
