/*
 * Row holder for a state reference update: version and list keys, language-manager id and
 * language.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class Vupdate_reference_state_model
	{
		public string refVersionSrgKey { get; set;}

		public string refDocListSrgKey { get; set;}

		public string master_language_manager_id { get; set;}

		public string language { get; set;}

}
}
