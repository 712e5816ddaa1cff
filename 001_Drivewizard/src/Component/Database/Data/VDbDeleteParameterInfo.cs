/*
 * Row holder carrying one integer delId.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbDeleteParameterInfo
	{
		public int delId { get; set;}

}
}
