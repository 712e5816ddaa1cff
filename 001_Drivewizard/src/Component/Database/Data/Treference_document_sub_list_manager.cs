/*
 * Maps reference_document_sub_list_manager rows through sqlite-net; each row hangs under one
 * reference_document_list_manager row and links to language, parameter-info and monitor-info rows
 * via SQLiteNetExtensions foreign keys.
 */
using DriveWizard.Component.Database;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DriveWizard.Component.Database.Data
{
	[Table( "reference_document_sub_list_manager" )]
	public class Treference_document_sub_list_manager
	{
		[PrimaryKey, NotNull, Column( "_id" )]
		public int Id { get; set; }

		/// <summary>
		/// The parent link is the only NotNull foreign key, so every sub-list row must name a list
		/// row.
		/// </summary>
		[ForeignKey(typeof(Treference_document_list_manager), Name = "_id"), Column( "reference_document_list_manager_id" ), NotNull]
		public int reference_document_list_manager_id { get; set;}

		[ForeignKey(typeof(Tmaster_language_manager), Name = "_id"), Column("sub_list_name_id")]
		public int sub_list_name_id { get; set; }

		[ForeignKey(typeof(Tparameter_info_manager), Name = "_id"), Column("parameter_info_manager_id")]
		public int parameter_info_manager_id { get; set;}

		[ForeignKey(typeof(Tmonitor_info_manager), Name = "_id"), Column("monitor_info_manager_id")]
		public int monitor_info_manager_id { get; set;}

	}
}
