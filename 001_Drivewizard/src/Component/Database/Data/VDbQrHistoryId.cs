/*
 * Row holder carrying only an _id string.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbQrHistoryId
	{
		public string _id { get; set;}

}
}
