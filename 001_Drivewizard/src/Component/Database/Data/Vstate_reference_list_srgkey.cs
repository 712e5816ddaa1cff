/*
 * Row holder pairing a reference list id with its list name id.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class Vstate_reference_list_srgkey
	{
		public string refDocListMng_id { get; set;}

		public string refDocListMng_list_name_id { get; set;}

}
}
