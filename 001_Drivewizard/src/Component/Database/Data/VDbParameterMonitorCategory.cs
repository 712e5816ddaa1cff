/*
 * Row holder for a parameter or monitor category id and its language.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbParameterMonitorCategory
	{
		public string category_id { get; set;}

		public string language { get; set;}

}
}
