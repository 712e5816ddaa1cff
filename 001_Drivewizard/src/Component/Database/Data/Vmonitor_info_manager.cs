/*
 * Row holder of monitor-info ids for parameter name, units, division-const manager, description
 * and aol_id, all strings.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class Vmonitor_info_manager
	{
		public string parameter_name_id { get; set;}

		public string units_id { get; set;}

		public string master_division_const_manager_id { get; set;}

		public string description_id { get; set;}
		
		public string aol_id { get; set;}

}
}
