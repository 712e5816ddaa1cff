/*
 * Row holder pairing a parameter info number with its id.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class Vparam_map_srgkey
	{
		public string param_info_no { get; set;}

		public string param_info_id { get; set;}

}
}
