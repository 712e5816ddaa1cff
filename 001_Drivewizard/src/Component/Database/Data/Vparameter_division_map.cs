/*
 * Row holder linking a parameter number to parameterDDiv and its display value.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class Vparameter_division_map
	{
		public string parameterNo { get; set;}

		public string parameterDDiv { get; set;}

		public string parameterDisplayValue { get; set;}

}
}
