/*
 * Row holder for a software version, integer units id and units name.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbUnits
	{
		public string softVer { get; set;}

		public int unitsId { get; set;}

		public string unitsName { get; set;}

}
}
