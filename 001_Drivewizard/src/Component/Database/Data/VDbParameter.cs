/*
 * Row holder for a parameter listing: category and sub-category, integer info-manager id,
 * convertUx and address, number, name and favorite number.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbParameter
	{
		public string category_id { get; set;}

		public string subCategoryId { get; set;}

		public int parameterInfoMng_id { get; set;}

		public int convertUx { get; set;}

		public string parameterNo { get; set;}

		public string parameterName { get; set;}

		public int address { get; set;}

		public string favoriteParameterNo { get; set;}

}
}
