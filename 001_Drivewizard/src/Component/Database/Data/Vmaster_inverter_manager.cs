/*
 * Row holder for an inverter master row: _id, inverter id and name, manual URL, user region and
 * product model, all strings.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class Vmaster_inverter_manager
	{
		public string _id { get; set;}

		public string inverter_id { get; set;}

		public string manual_url { get; set;}

		public string inverter_name { get; set;}

		public string userregion { get; set;}

		public string product_model { get; set;}
	}
}
