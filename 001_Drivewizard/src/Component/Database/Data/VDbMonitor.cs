/*
 * Row holder for a monitor item: category, sub-category, number, name, units and favorite number
 * as strings, with integer address and bit count.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbMonitor
	{
		public string categoryId { get; set;}

		public string subCategoryId { get; set;}

		public string parameterNo { get; set;}

		public string parameterName { get; set;}

		public int address { get; set;}

		public string units { get; set;}

		public int bitCount { get; set;}

		public string favoriteParameterNo { get; set;}

}
}
