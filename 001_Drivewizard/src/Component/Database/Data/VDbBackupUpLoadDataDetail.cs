/*
 * Row holder for one parameter in a backup upload: number, name, raw and display values, units and
 * type as strings, plus an Int32 select_setting.
 */
using System;
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbBackupUpLoadDataDetail
	{
		public string parameter_no { get; set;}

		public string parameter_name { get; set;}

		public string value { get; set;}

		public string display_value { get; set;}

		public string units_name { get; set;}

		public Int32 select_setting { get; set;}

		public string parameter_type { get; set;}

}
}
