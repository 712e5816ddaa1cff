/*
 * Row holder carrying one integer parameter_info_manager_id.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class Vparameter_history_srgkey
	{
		public int parameter_info_manager_id { get; set;}

	}
}
