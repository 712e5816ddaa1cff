/*
 * Row holder for one parameter's setting detail: category id and name, number and address, nine
 * control_mode_ columns, change and expert flags, name, description, range, default, unit and
 * division-const manager id, all as strings.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbParameterSettingDetail
	{
		public string category_id { get; set;}

		public string categoryName { get; set;}

		public string parameter_no { get; set;}

		public string address { get; set;}

		/// <summary>
		/// The nine control_mode_ properties sit side by side, one per mode suffix, each as its own
		/// string.
		/// </summary>
		public string control_mode_vf { get; set;}

		public string control_mode_clvf { get; set;}

		public string control_mode_olv { get; set;}

		public string control_mode_clv { get; set;}

		public string control_mode_aolv { get; set;}

		public string control_mode_olvpm { get; set;}

		public string control_mode_aolvpm { get; set;}

		public string control_mode_clvpm { get; set;}

		public string control_mode_ezolv { get; set;}

		public string change_operation_flg { get; set;}

		public string expert_mode { get; set;}

		public string parameterName { get; set;}

		public string description { get; set;}

		public string range { get; set;}

		public string defaultValue { get; set;}

		public string unit { get; set;}

		public string masDivConstMng_id { get; set;}

}
}
