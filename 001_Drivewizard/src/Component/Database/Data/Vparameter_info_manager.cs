/*
 * Row holder of parameter-info ids for name, units, division-const manager, description, default
 * value and range, all strings.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class Vparameter_info_manager
	{
		public string parameter_name_id { get; set;}

		public string units_id { get; set;}

		public string master_division_const_manager_id { get; set;}

		public string description_id { get; set;}

		public string default_value_id { get; set;}

		public string range_id { get; set;}

}
}
