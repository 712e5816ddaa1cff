/*
 * Row holder carrying only an inverter_id string.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbMasterInverterManager
	{
		public string inverter_id { get; set;}

	}
}
