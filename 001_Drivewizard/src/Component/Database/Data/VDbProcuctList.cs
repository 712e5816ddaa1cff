/*
 * Row holder for a product list entry: id, inverter name and id, language, product model, manual
 * URL, user region and software version pattern.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbProcuctList
	{
		public string _id { get; set;}

		public string inverter_name { get; set;}

		public string inverter_id { get; set;}

		public string language { get; set;}

		public string product_model { get; set;}

		public string manual_url { get; set;}

		public string userregion { get; set;}

		public string software_version_ptn { get; set;}

}
}
