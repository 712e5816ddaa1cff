/*
 * Row holder for a parameter number, its language text and a favorite parameter number.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbAllParameterName
	{
		public string parameter_no { get; set;}

		public string language { get; set;}

		public string favorite_parameter_no { get; set;}

}
}
