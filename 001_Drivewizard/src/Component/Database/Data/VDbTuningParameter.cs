/*
 * Row holder for a tuning parameter: category and sub-category ids, info-manager id, number, name,
 * address and convertUx, all as strings.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class VDbTuningParameter
	{
		public string category_id { get; set;}

		public string subCategoryId { get; set;}

		public string parameterInfoMng_id { get; set;}

		public string parameterNo { get; set;}

		public string parameterName { get; set;}

		public string address { get; set;}

		public string convertUx { get; set;}

	}
}
