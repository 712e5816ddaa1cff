/*
 * Row holder for a locale name with its major and minor version strings.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class Votherversion_language_info
	{
		public string mstLocaleMng_locale_name { get; set; }

		public string major_version { get; set;}

		public string minor_version { get; set;}

}
}
