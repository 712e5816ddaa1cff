/*
 * Row holder pairing a parameter number with an _id.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class Vparameter_map
	{
		public string parameter_no { get; set;}

		public string _id { get; set;}

}
}
