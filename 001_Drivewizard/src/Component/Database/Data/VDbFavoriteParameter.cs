/*
 * Row holder pairing an address string with favoriteLang.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbFavoriteParameter
	{
		public string address { get; set;}

		public string favoriteLang { get; set;}

}
}
