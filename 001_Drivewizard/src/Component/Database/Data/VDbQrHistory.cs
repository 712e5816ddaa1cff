/*
 * Row holder for one stored QR reading: id, code and read time, product id, serial, model, series,
 * voltage class, capacity, shipped and current firmware, update time and user, product name,
 * comment and application name and code.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbQrHistory
	{
		public string _id { get; set;}

		public string qr_code { get; set;}

		public string read_time_stamp { get; set;}

		public string product_id { get; set;}

		public string serial_no { get; set;}

		public string product_model { get; set;}

		public string product_series { get; set;}

		public string voltage_class { get; set;}

		public string capacity { get; set;}

		public string shipped_firm_version { get; set;}

		public string current_firm_version { get; set;}

		public string update_time { get; set;}

		public string update_user { get; set;}

		public string product_name { get; set;}

		public string comment { get; set;}

		public string application_name { get; set;}

		public string application_code { get; set;}

}
}
