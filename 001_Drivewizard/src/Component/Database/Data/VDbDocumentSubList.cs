/*
 * Row holder for a document sub-list entry: its language text, id, parameter name and language.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbDocumentSubList
	{
		public string mstLangRefDocSubListMngLang { get; set;}

		public string refDocSubListMng_id { get; set;}

		public string parameterName { get; set;}

		public string language { get; set;}

}
}
