/*
 * Row holder pairing a sub-list _id with its name id.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class Vreference_docsublist_srgkey
	{
		public string _id { get; set;}

		public string sub_list_name_id { get; set;}

}
}
