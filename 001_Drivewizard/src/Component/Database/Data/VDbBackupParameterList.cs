/*
 * Row holder describing one stored backup: its keys and time, the inverter's model, serial,
 * software version and format, the chosen unit, control and initialize modes, inverter name and
 * id, user comment, attachments and two backup data strings.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbBackupParameterList
	{
		public string backup_key { get; set;}

		public string cloud_backup_key { get; set;}

		public string backup_time { get; set;}

		public string model_no { get; set;}

		public string serial_no { get; set;}

		public string soft_version { get; set;}

		public string product_format { get; set;}

		public string select_inverter_unit { get; set;}

		public string inverter_name { get; set;}

		public string select_control_mode { get; set;}

		public string select_initialize_mode { get; set;}

		public string user_comment { get; set;}

		public string attached_documents { get; set;}

		public string backup_data { get; set;}

		public string dwez_backup_data { get; set;}

		public string inverter_id { get; set;}
}
}
