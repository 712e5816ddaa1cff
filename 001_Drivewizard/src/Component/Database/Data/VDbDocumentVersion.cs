/*
 * Row holder for a document version: Int32 id and update status, with major and minor versions as
 * strings.
 */
using System;
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbDocumentVersion
	{
		public Int32 _id { get; set;}

		public Int32 update_status { get; set;}

		public string major_version { get; set;}

		public string minor_version { get; set;}

}
}
