/*
 * Declares the schema of a local SQLite database as sqlite-net entity classes. Each class maps to
 * one table through Table, and each property maps to one column through Column. PrimaryKey,
 * NotNull, Unique and AutoIncrement become column constraints when a connection creates the table
 * from the class. The classes carry no logic apart from two constructors that set defaults, so
 * rows are read and written by SQLiteConnection calls that name these types. ForeignKey attributes
 * from SQLiteNetExtensions tag which class an id column refers to. Most master, parameter and
 * monitor rows hang off Tmaster_inverter_manager and take their display text through
 * Tmaster_language_manager ids.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DriveWizard.Component.Database.Data
{
    /// <summary>
    /// One stored parameter backup. backup_data, backup_key, backup_time, model_no, serial_no and
    /// soft_version are NotNull, so an insert with any of them left null is rejected. Every other
    /// descriptive column may stay null.
    /// </summary>
    [Table("backup_parameter_manager")]
    public class Tbackup_parameter_manager
    {
        /// <summary>
        /// Id has no AutoIncrement, so the caller must set a distinct value before inserting. A
        /// second row left at the int default 0 collides with the first on the primary key. The
        /// same holds for every table here except Tparameter_info_manager_history.
        /// </summary>
        [PrimaryKey, NotNull, Column("_id")]
        public int Id { get; set; }
        /// <summary>
        /// This is a string key, and its Name is nameof(inverter_id), which is "inverter_id". The
        /// other references in this file are int columns named "_id". It lines up with the string
        /// inverter_id property of Tmaster_inverter_manager, not with that class's integer Id.
        /// </summary>
        [Column("inverter_id"), ForeignKey(typeof(Tmaster_inverter_manager), Name = nameof(inverter_id))]
        public string inverter_id { get; set; }
        [NotNull, Column("backup_key")]
        public string backup_key { get; set; }
        [Column("cloud_backup_key")]
        public string cloud_backup_key { get; set; }
        /// <summary>
        /// The time is kept as text, so any ORDER BY or comparison on it in SQL works on string
        /// order, not on time values.
        /// </summary>
        [NotNull, Column("backup_time")]
        public string backup_time { get; set; }
        [NotNull, Column("model_no")]
        public string model_no { get; set; }
        [NotNull, Column("serial_no")]
        public string serial_no { get; set; }
        [NotNull, Column("soft_version")]
        public string soft_version { get; set; }
        [Column("product_type")]
        public string product_type { get; set; }
        [Column("select_inverter_unit")]
        public string select_inverter_unit { get; set; }
        [Column("inverter_name")]
        public string inverter_name { get; set; }
        [Column("select_control_mode")]
        public string select_control_mode { get; set; }
        [Column("user_comment")]
        public string user_comment { get; set; }
        [Column("select_initialize_mode")]
        public string select_initialize_mode { get; set; }
        [Column("product_format")]
        public string product_format { get; set; }
        [NotNull, Column("backup_data")]
        public string backup_data { get; set; }
        [Column("attached_documents")]
        public string attached_documents { get; set; }
    }

    /// <summary>
    /// A table of plain int and text settings with no references to other tables. Unlike the text
    /// time stamps elsewhere in this file, time_stamp here is an int.
    /// </summary>
    [Table("etc_manager")]
    public class Tetc_manager
    {
        [PrimaryKey, NotNull, Column("_id")]
        public int Id { get; set; }
        [NotNull, Column("magic_number")]
        public int magic_number { get; set; }
        [NotNull, Column("time_stamp")]
        public int time_stamp { get; set; }
        [NotNull, Column("update_status")]
        public int update_status { get; set; }
        [NotNull, Column("image_update")]
        public string image_update { get; set; }
    }

    /// <summary>
    /// Marks a parameter as a favorite for one inverter master row, keyed by parameter_no text plus
    /// parameter_type. No Unique constraint covers that pair, so the same favorite can be inserted
    /// twice under different Ids.
    /// </summary>
    [Table("favorite_parameter_info_manager")]
    public class Tfavorite_parameter_info_manager
    {
        [PrimaryKey, NotNull, Column("_id")]
        public int Id { get; set; }
        [NotNull, Column("master_inverter_manager_id"), ForeignKey(typeof(Tmaster_inverter_manager), Name = "_id")]
        public int master_inverter_manager_id { get; set; }
        [NotNull, Column("parameter_no")]
        public string parameter_no { get; set; }
        [NotNull, Column("parameter_type")]
        public int parameter_type { get; set; }
    }

    /// <summary>
    /// The serial number itself is the primary key, so this table holds at most one row per serial.
    /// A plain Insert of a serial that already exists fails the key constraint.
    /// </summary>
    [Table("inverter_connection_history_manager")]
    public class Tinverter_connection_history_manager
    {
        [PrimaryKey, NotNull, Column("serial_no")]
        public string serial_no { get; set; }
        [NotNull, Column("password")]
        public string password { get; set; }
        [Column("time_stamp")]
        public string time_stamp { get; set; }
    }

    /// <summary>
    /// Alarm definitions per inverter. alarm_name_id and description_id are tagged as
    /// language-manager ids that lead to localized text. alarm_note_id is NotNull but carries no
    /// ForeignKey tag.
    /// </summary>
    [Table("master_alarm_info_manager")]
    public class Tmaster_alarm_info_manager
    {
        [PrimaryKey, NotNull, Column("_id")]
        public int Id { get; set; }
        [NotNull, Column("master_inverter_manager_id"), ForeignKey(typeof(Tmaster_inverter_manager), Name = "_id")]
        public int master_inverter_manager_id { get; set; }
        [NotNull, Column("alarm_type")]
        public int alarm_type { get; set; }
        [Column("alarm_code")]
        public string alarm_code { get; set; }
        [NotNull, Column("alarm_name_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int alarm_name_id { get; set; }
        [Column("alarm_no")]
        public string alarm_no { get; set; }
        [NotNull, Column("alarm_note_id")]
        public int alarm_note_id { get; set; }
        [NotNull, Column("description_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int description_id { get; set; }
    }

    [Table("master_category_manager")]
    public class Tmaster_category_manager
    {
        [PrimaryKey, NotNull, Column("_id")]
        public int Id { get; set; }
        /// <summary>
        /// category_id is a text code kept apart from the integer Id. Other tables point at a
        /// category through Id, as Tmaster_sub_category_manager does.
        /// </summary>
        [NotNull, Column("category_id")]
        public string category_id { get; set; }
        [NotNull, Column("master_inverter_manager_id"), ForeignKey(typeof(Tmaster_inverter_manager), Name = "_id")]
        public int master_inverter_manager_id { get; set; }
        [NotNull, Column("category_name_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int category_name_id { get; set; }

    }

    /// <summary>
    /// A row of one constant's value set. Both int references are tagged with
    /// Tmaster_division_const_manager. division_name_id is not NotNull, so when unset it is stored
    /// as the int default 0.
    /// </summary>
    [Table("master_division_const_detail")]
    public class Tmaster_division_const_detail
    {
        [PrimaryKey, NotNull, Column("_id")]
        public int Id { get; set; }
        [NotNull, Column("master_division_const_manager_id"), ForeignKey(typeof(Tmaster_division_const_manager), Name = "_id")]
        public int master_division_const_manager_id { get; set; }
        [NotNull, Column("master_sub_division_const_manager_id"), ForeignKey(typeof(Tmaster_division_const_manager), Name = "_id")]
        public int master_sub_division_const_manager_id { get; set; }
        [NotNull, Column("value")]
        public string value { get; set; }
        [Column("division_name_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int division_name_id { get; set; }
        [NotNull, Column("description_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int description_id { get; set; }
    }

    /// <summary>
    /// Holds only an Id and its inverter. Its Id serves as the group key that division detail rows
    /// and parameter and monitor rows store in master_division_const_manager_id.
    /// </summary>
    [Table("master_division_const_manager")]
    public class Tmaster_division_const_manager
    {
        [PrimaryKey, NotNull, Column("_id")]
        public int Id { get; set; }
        [NotNull, Column("master_inverter_manager_id"), ForeignKey(typeof(Tmaster_inverter_manager), Name = "_id")]
        public int master_inverter_manager_id { get; set; }
    }


    /// <summary>
    /// The root row for one inverter model. Category, alarm, division, parameter, monitor and
    /// favorite rows reference it by its integer Id.
    /// </summary>
    [Table("master_inverter_manager")]
    public class Tmaster_inverter_manager
    {
        [PrimaryKey, NotNull, Column("_id")]
        public int Id { get; set; }
        [NotNull, Column("inverter_id")]
        public string inverter_id { get; set; }
        [NotNull, Column("inverter_name")]
        public string inverter_name { get; set; }
        /// <summary>
        /// Tagged with its own class, so one inverter row can point to another row of the same
        /// table. The column is NotNull, so a row without such a link still stores 0.
        /// </summary>
        [NotNull, Column("inverter_supplementary_id"), ForeignKey(typeof(Tmaster_inverter_manager), Name = "_id")]
        public int inverter_supplementary_id { get; set; }
        [NotNull, Column("manual_url")]
        public string manual_url { get; set; }
        [Column("product_model")]
        public string product_model { get; set; }
        [NotNull, Column("userregion")]
        public string userregion { get; set; }
        [NotNull, Column("model_list_version")]
        public int model_list_version { get; set; }
        [NotNull, Column("model_list_pre_version")]
        public int model_list_pre_version { get; set; }

        /// <summary>
        /// New objects start with model_list_pre_version at 0. When sqlite-net fills an object from
        /// a query, it sets the stored column value after construction, so the stored value
        /// replaces this default.
        /// </summary>
        public Tmaster_inverter_manager()
        {
            this.model_list_pre_version = 0;
        }
    }

    /// <summary>
    /// Holds the actual text. Each row pairs a Tmaster_language_manager id with a
    /// Tmaster_locale_manager id. The text for a *_name_id or description_id column elsewhere is
    /// therefore found by matching that id here together with the wanted locale.
    /// </summary>
    [Table("master_language")]
    public class Tmaster_language
    {
        [PrimaryKey, NotNull, Column("_id")]
        public int Id { get; set; }
        [NotNull, Column("master_locale_manager_id"), ForeignKey(typeof(Tmaster_locale_manager), Name = "_id")]
        public int master_locale_manager_id { get; set; }
        [NotNull, Column("master_language_manager_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int master_language_manager_id { get; set; }
        [Column("language")]
        public string language { get; set; }
    }

    /// <summary>
    /// Carries only an Id and an optional inverter id. The Id is the shared key that other tables
    /// store in their name, description, unit, range and default-value columns.
    /// </summary>
    [Table("master_language_manager")]
    public class Tmaster_language_manager
    {
        [NotNull, Column("_id"), PrimaryKey]
        public int Id { get; set; }
        [Column("master_inverter_manager_id")]
        public int master_inverter_manager_id { get; set; }
    }

    [Table("master_locale_manager")]
    public class Tmaster_locale_manager
    {
        [NotNull, Column("_id"), PrimaryKey]
        public int Id { get; set; }
        /// <summary>
        /// Unique makes a second locale with the same locale_name fail on insert. This keeps a
        /// locale id one-to-one with its name.
        /// </summary>
        [NotNull, Column("locale_name"), Unique]
        public string locale_name { get; set; }
    }

    /// <summary>
    /// Places a sub category under both a Tmaster_category_manager row and an inverter row.
    /// Parameter and monitor rows point here through master_sub_category_manager_id.
    /// </summary>
    [Table("master_sub_category_manager")]
    public class Tmaster_sub_category_manager
    {
        [PrimaryKey, NotNull, Column("_id")]
        public int Id { get; set; }
        [NotNull, Column("sub_category_id")]
        public string sub_category_id { get; set; }
        [NotNull, Column("master_inverter_manager_id"), ForeignKey(typeof(Tmaster_inverter_manager), Name = "_id")]
        public int master_inverter_manager_id { get; set; }
        [NotNull, Column("sub_category_name_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int sub_category_name_id { get; set; }
        [NotNull, Column("master_category_manager_id"), ForeignKey(typeof(Tmaster_category_manager), Name = "_id")]
        public int master_category_manager_id { get; set; }
    }

    /// <summary>
    /// Points at a Tmaster_division_const_detail row, not at the manager table. Unlike the detail
    /// table, value here may be null, while division_name_id is NotNull.
    /// </summary>
    [Table("master_sub_division_const_detail")]
    public class Tmaster_sub_division_const_detail
    {
        [PrimaryKey, NotNull, Column("_id")]
        public int Id { get; set; }
        [NotNull, Column("master_sub_division_const_manager_id"), ForeignKey(typeof(Tmaster_division_const_detail), Name = "_id")]
        public int master_sub_division_const_manager_id { get; set; }
        [Column("value")]
        public string value { get; set; }
        [NotNull, Column("division_name_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int division_name_id { get; set; }
        [NotNull, Column("description_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int description_id { get; set; }
    }

    /// <summary>
    /// A unit list whose units_id and units_name have no constraints besides the primary key. The
    /// units_id columns of the parameter and monitor tables are tagged with
    /// Tmaster_language_manager, not with this class.
    /// </summary>
    [Table("master_units")]
    public class Tmaster_units
    {
        [PrimaryKey, NotNull, Column("_id")]
        public int Id { get; set; }
        [Column("units_id")]
        public int units_id { get; set; }
        [Column("units_name")]
        public string units_name { get; set; }
    }

    /// <summary>
    /// Names single bits of one monitor item. Each row holds a bit position, stored as text, and a
    /// language-manager id for that bit's label.
    /// </summary>
    [Table("monitor_info_bit_manager")]
    public class Tmonitor_info_bit_manager
    {
        [PrimaryKey, NotNull, Column("_id")]
        public int Id { get; set; }
        [NotNull, Column("monitor_info_manager_id"), ForeignKey(typeof(Tmonitor_info_manager), Name = "_id")]
        public int monitor_info_manager_id { get; set; }
        [NotNull, Column("bit_position")]
        public string bit_position { get; set; }
        [NotNull, Column("master_language_manager_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int master_language_manager_id { get; set; }
    }

    /// <summary>
    /// One monitored value of an inverter, filed under a sub category. address is not NotNull, so
    /// it is stored as 0 when unset. expert_mode is a NotNull int.
    /// </summary>
    [Table("monitor_info_manager")]
    public class Tmonitor_info_manager
    {
        [PrimaryKey, NotNull, Column("_id")]
        public int Id { get; set; }
        [NotNull, Column("master_inverter_manager_id"), ForeignKey(typeof(Tmaster_inverter_manager), Name = "_id")]
        public int master_inverter_manager_id { get; set; }
        [NotNull, Column("master_sub_category_manager_id"), ForeignKey(typeof(Tmaster_sub_category_manager), Name = "_id")]
        public int master_sub_category_manager_id { get; set; }
        [NotNull, Column("parameter_no")]
        public string parameter_no { get; set; }
        [NotNull, Column("parameter_name_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int parameter_name_id { get; set; }
        [NotNull, Column("units_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int units_id { get; set; }
        [Column("address")]
        public int address { get; set; }
        [NotNull, Column("master_division_const_manager_id"), ForeignKey(typeof(Tmaster_division_const_manager), Name = "_id")]
        public int master_division_const_manager_id { get; set; }
        [NotNull, Column("description_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int description_id { get; set; }
        [Column("aol_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int aol_id { get; set; }
        [NotNull, Column("expert_mode")]
        public int expert_mode { get; set; }
    }

    /// <summary>
    /// One settable parameter of an inverter. It is filed under a sub category, refers to a
    /// division-constant group, and carries language-manager ids for name, default, unit, range and
    /// description.
    /// </summary>
    [Table("parameter_info_manager")]
    public class Tparameter_info_manager
    {
        [PrimaryKey, NotNull, Column("_id")]
        public int Id { get; set; }
        [NotNull, Column("master_inverter_manager_id"), ForeignKey(typeof(Tmaster_inverter_manager), Name = "_id")]
        public int master_inverter_manager_id { get; set; }
        [NotNull, Column("master_sub_category_manager_id"), ForeignKey(typeof(Tmaster_sub_category_manager), Name = "_id")]
        public int master_sub_category_manager_id { get; set; }
        [NotNull, Column("parameter_no")]
        public string parameter_no { get; set; }
        [NotNull, Column("parameter_name_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int parameter_name_id { get; set; }
        [Column("address")]
        public int address { get; set; }
        [NotNull, Column("master_division_const_manager_id"), ForeignKey(typeof(Tmaster_division_const_manager), Name = "_id")]
        public int master_division_const_manager_id { get; set; }
        [Column("default_value_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int default_value_id { get; set; }
        /// <summary>
        /// One int column per control mode name. The values are plain ints with no constraint, read
        /// as set by whoever fills the table.
        /// </summary>
        [Column("control_mode_vf")]
        public int control_mode_vf { get; set; }
        [Column("control_mode_clvf")]
        public int control_mode_clvf { get; set; }
        [Column("control_mode_olv")]
        public int control_mode_olv { get; set; }
        [Column("control_mode_clv")]
        public int control_mode_clv { get; set; }
        [Column("control_mode_aolv")]
        public int control_mode_aolv { get; set; }
        [Column("control_mode_olvpm")]
        public int control_mode_olvpm { get; set; }
        [Column("control_mode_aolvpm")]
        public int control_mode_aolvpm { get; set; }
        [Column("control_mode_clvpm")]
        public int control_mode_clvpm { get; set; }
        [Column("control_mode_ezolv")]
        public int control_mode_ezolv { get; set; }
        [Column("units_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int units_id { get; set; }
        [Column("change_operation_flg")]
        public int change_operation_flg { get; set; }
        [Column("range_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int range_id { get; set; }
        [Column("description_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int description_id { get; set; }
        [Column("expert_mode")]
        public int expert_mode { get; set; }

        /// <summary>
        /// New objects start with expert_mode 0. A row read back from the database takes the stored
        /// value instead.
        /// </summary>
        public Tparameter_info_manager()
        {
            this.expert_mode = 0;
        }
    }

    /// <summary>
    /// A change log of parameter values. Id is AutoIncrement, so SQLite assigns it on insert and
    /// sqlite-net writes it back onto the object.
    /// </summary>
    [Table("parameter_info_manager_history")]
    public class Tparameter_info_manager_history
    {
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }
        /// <summary>
        /// Unique on this column alone means two history rows can never share the same time-stamp
        /// text.
        /// </summary>
        [NotNull, Unique, Column("history_time_stamp")]
        public string history_time_stamp { get; set; }
        /// <summary>
        /// Unique is set on this column by itself, not jointly with the time stamp. A second
        /// history row for the same parameter_info_manager_id therefore fails the constraint.
        /// </summary>
        [NotNull, Unique, Column("parameter_info_manager_id"), ForeignKey(typeof(Tparameter_info_manager), Name = "_id")]
        public int parameter_info_manager_id { get; set; }
        [Column("dialog_type")]
        public int dialog_type { get; set; }
        [Column("units_id")]
        public int units_id { get; set; }
        [Column("number_format")]
        public int number_format { get; set; }
        [Column("decimal_point")]
        public int decimal_point { get; set; }
        [Column("old_value")]
        public string old_value { get; set; }
        [Column("new_value")]
        public string new_value { get; set; }
    }

    /// <summary>
    /// A log of scanned QR codes. Only qr_code is NotNull, and every parsed field beside it is
    /// nullable text.
    /// </summary>
    [Table("qr_history_manager")]
    public class Tqr_history_manager
    {
        [PrimaryKey, NotNull, Column("_id")]
        public int Id { get; set; }
        [NotNull, Column("qr_code")]
        public string qr_code { get; set; }
        [Column("read_time_stamp")]
        public string read_time_stamp { get; set; }
        [Column("product_id")]
        public string product_id { get; set; }
        [Column("serial_no")]
        public string serial_no { get; set; }
        [Column("product_model")]
        public string product_model { get; set; }
        [Column("product_series")]
        public string product_series { get; set; }
        [Column("voltage_class")]
        public string voltage_class { get; set; }
        [Column("capacity")]
        public string capacity { get; set; }
        [Column("shipped_firm_version")]
        public string shipped_firm_version { get; set; }
        [Column("current_firm_version")]
        public string current_firm_version { get; set; }
        [Column("update_time")]
        public string update_time { get; set; }
        [Column("update_user")]
        public string update_user { get; set; }
        [Column("product_name")]
        public string product_name { get; set; }
        [Column("comment")]
        public string comment { get; set; }
        [Column("application_name")]
        public string application_name { get; set; }
        [Column("application_code")]
        public string application_code { get; set; }
    }

    [Table("reference_document_detail_manager")]
    public class Treference_document_detail_manager
    {
        [PrimaryKey, NotNull, Column("_id")]
        public int Id { get; set; }
        /// <summary>
        /// Although the column name says list manager, the ForeignKey tag points at
        /// Treference_document_sub_list_manager. confirmation_id and deal_id are language-manager
        /// ids.
        /// </summary>
        [NotNull, Column("reference_document_list_manager_id"), ForeignKey(typeof(Treference_document_sub_list_manager), Name = "_id")]
        public int reference_document_list_manager_id { get; set; }
        [NotNull, Column("confirmation_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int confirmation_id { get; set; }
        [NotNull, Column("deal_id"), ForeignKey(typeof(Tmaster_language_manager), Name = "_id")]
        public int deal_id { get; set; }
    }

    /// <summary>
    /// Ties a document version to a list entry, an optional sub-list entry and an operation time.
    /// The time is stored as text.
    /// </summary>
    [Table("reference_document_history_manager")]
    public class Treference_document_history_manager
    {
        [PrimaryKey, NotNull, Column("_id")]
        public int Id { get; set; }
        [NotNull, Column("reference_document_version_manager_id"), ForeignKey(typeof(Treference_document_version_manager), Name = "_id")]
        public int reference_document_version_manager_id { get; set; }
        [NotNull, Column("operation_history_time")]
        public string operation_history_time { get; set; }
        [NotNull, Column("reference_document_list_manager_id"), ForeignKey(typeof(Treference_document_list_manager), Name = "_id")]
        public int reference_document_list_manager_id { get; set; }
        /// <summary>
        /// This column is not NotNull, so a history row without a sub-list entry stores the int
        /// default 0.
        /// </summary>
        [Column("reference_document_sub_list_manager_id"), ForeignKey(typeof(Treference_document_sub_list_manager), Name = "_id")]
        public int reference_document_sub_list_manager_id { get; set; }
    }

    /// <summary>
    /// Names one image file belonging to a document version. file_name may be null, while the
    /// version reference is NotNull.
    /// </summary>
    [Table("reference_document_image_manager")]
    public class Treference_document_image_manager
    {
        [PrimaryKey, NotNull, Column("_id")]
        public int Id { get; set; }
        [Column("file_name")]
        public string file_name { get; set; }
        [NotNull, Column("reference_document_version_manager_id"), ForeignKey(typeof(Treference_document_version_manager), Name = "_id")]
        public int reference_document_version_manager_id { get; set; }
    }
}
