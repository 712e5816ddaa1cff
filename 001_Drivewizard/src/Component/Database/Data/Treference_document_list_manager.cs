/*
 * Maps the reference_document_list_manager table through sqlite-net attributes; each row, keyed by
 * its _id column, carries SQLiteNetExtensions foreign keys to a version-manager row and to
 * language, sub-category and alarm-info rows.
 */
using DriveWizard.Component.Database;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DriveWizard.Component.Database.Data
{
	[Table( "reference_document_list_manager" )]
	public class Treference_document_list_manager
	{
		[PrimaryKey, NotNull, Column( "_id" )]
		public int Id { get; set; }

		/// <summary>
		/// Only this foreign key is declared NotNull; the other three link columns are not.
		/// </summary>
		[ForeignKey(typeof(Treference_document_version_manager), Name = "_id"), Column( "reference_document_version_manager_id" ), NotNull]
		public int reference_document_version_manager_id { get; set;}

		[ForeignKey(typeof(Tmaster_language_manager), Name = "_id"), Column("list_name_id")]
		public int list_name_id { get; set; }

		[ForeignKey(typeof(Tmaster_sub_category_manager), Name = "_id"), Column("master_sub_category_manager_id")]
		public int master_sub_category_manager_id { get; set;}

		[ForeignKey(typeof(Tmaster_alarm_info_manager), Name = "_id"), Column("master_alarm_info_manager_id")]
		public int master_alarm_info_manager_id { get; set;}

	}
}
