/*
 * Row holder for the two language strings mstLangConfLang and mstLangDealLang.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbDocumentSelectInfo
	{
		public string mstLangConfLang { get; set;}

		public string mstLangDealLang { get; set;}

}
}
