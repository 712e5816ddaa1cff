/*
 * Maps reference_document_version_manager for sqlite-net: one row per document version, tied by
 * foreign keys to an inverter-manager row and a locale-manager row, with type, region, current and
 * pre-update major/minor versions, update time and URLs.
 */
using DriveWizard.Component.Database;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DriveWizard.Component.Database.Data
{
	[Table( "reference_document_version_manager" )]
	public class Treference_document_version_manager
	{
		[PrimaryKey, NotNull, Column( "_id" )]
		public int Id { get; set; }

		[ForeignKey(typeof(Tmaster_inverter_manager), Name = "_id"), Column("master_inverter_manager_id"), NotNull]
		public int master_inverter_manager_id { get; set;}

		[ForeignKey(typeof(Tmaster_locale_manager), Name = "_id"), Column("master_locale_manager_id"), NotNull]
		public int master_locale_manager_id { get; set;}

		[Column( "document_type" ), NotNull]
		public int document_type { get; set;}

		[Column( "docregion" ), NotNull]
		public string docregion { get; set;}

		/// <summary>
		/// Update time is held as text, not as a numeric timestamp.
		/// </summary>
		[Column( "update_time" ), NotNull]
		public string update_time { get; set;}

		[Column( "major_version" ), NotNull]
		public int major_version { get; set;}

		[Column( "minor_version" ), NotNull]
		public int minor_version { get; set;}

		[Column( "pre_update_major_version" ), NotNull]
		public int pre_update_major_version { get; set;}
		
		[Column( "pre_update_minor_version" ), NotNull]
		public int pre_update_minor_version { get; set;}

		[Column( "content_url" ), NotNull]
		public string content_url { get; set;}

		/// <summary>
		/// The only column in this mapping without NotNull.
		/// </summary>
		[Column( "update_count" )]
		public int update_count { get; set;}

		[Column( "base_url" ), NotNull]
		public string base_url { get; set;}

	}
}
