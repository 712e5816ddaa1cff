/*
 * Holds a row of SQLite's sqlite_sequence: a table name and its AUTOINCREMENT counter.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class Tsqlite_sequence
	{
		[Column("name")]
		public string name { get; set;}

		[Column("seq")]
		public int seq { get; set;}

	}
}
