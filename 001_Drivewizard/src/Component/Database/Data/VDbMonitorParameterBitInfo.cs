/*
 * Row holder for a bit position, its language text and parameter number.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbMonitorParameterBitInfo
	{
		public string bit_position { get; set;}

		public string language { get; set;}

		public string parameter_no { get; set;}

}
}
