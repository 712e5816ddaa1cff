/*
 * Row holder with a single parameterName string.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
		internal class VDbBackupParameterName
	{
		public string parameterName { get; set;}

		}
}
