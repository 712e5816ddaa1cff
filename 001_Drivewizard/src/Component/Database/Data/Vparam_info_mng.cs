/*
 * Row holder for a parameter info id, number and address, all strings.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class Vparam_info_mng
	{
		public string param_info_id { get; set;}

		public string param_info_no { get; set;}

		public string param_info_address { get; set;}

}
}
