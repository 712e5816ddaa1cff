/*
 * Row holder carrying only a parameter_no string.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbFavoriteAll
	{
		public string parameter_no { get; set;}

}
}
