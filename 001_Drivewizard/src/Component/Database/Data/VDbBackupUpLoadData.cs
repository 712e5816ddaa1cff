/*
 * Row holder for a backup record with an Int32 _id: model, serial, software version, format,
 * selected unit, control and initialize modes, inverter name and id, comment, attachments and
 * backup data, all as strings.
 */
using System;
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbBackupUpLoadData
	{
		public Int32 _id { get; set;}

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

		public string inverter_id { get; set;}
}
}
