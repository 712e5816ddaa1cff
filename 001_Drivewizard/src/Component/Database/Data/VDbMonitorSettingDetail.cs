/*
 * Row holder for a monitor setting's detail: inverter id, category and sub-category, parameter
 * number and language text, unit, language, setting range, division-const manager id, address and
 * expert_mode, all strings.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbMonitorSettingDetail
	{
		public string inverterId { get; set;}

		public string sub_category_id { get; set;}

		public string category { get; set;}

		public string parameter_no { get; set;}

		public string parameterLang { get; set;}

		public string unit { get; set;}

		public string language { get; set;}

		public string settingRange { get; set;}

		public string master_division_const_manager_id { get; set;}

		public string address { get; set;}

		public string expert_mode { get; set;}
}
}
