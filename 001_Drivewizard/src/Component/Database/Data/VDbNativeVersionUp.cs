/*
 * Row holder joining integer ids for the row, inverter manager, inverter supplement and locale
 * with inverter id, language, locale name, serial number and password strings.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class VDbNativeVersionUp
	{
		public int _id { get; set;}

		public int master_inverter_manager_id { get; set;}

		public string inverter_id { get; set;}

		public string language { get; set;}

		public int inverter_supplementary_id { get; set;}

		public int locale_id { get; set;}

		public string locale_name { get; set;}

		public string serial_no { get; set;}

		public string password { get; set;}

}
}
