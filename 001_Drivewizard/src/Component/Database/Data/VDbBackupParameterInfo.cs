/*
 * Row holder for one backed-up parameter: number, name, raw and display values and units as
 * strings, with an integer type.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbBackupParameterInfo
	{
		public string parameter_no { get; set;}

		public string parameter_name { get; set;}

		public string value { get; set;}

		public string display_value { get; set;}

		public string units_name { get; set;}

		public int parameter_type { get; set;}

}
}
