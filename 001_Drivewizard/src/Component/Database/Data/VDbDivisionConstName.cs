/*
 * Row holder pairing a division constant value with its name.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbDivisionConstName
	{
		public string value { get; set;}

		public string name { get; set;}

}
}
