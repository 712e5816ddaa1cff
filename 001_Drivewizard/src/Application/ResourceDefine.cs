/*
 * Holds fixed string keys that the rest of the program reaches through ResourceDefine.Strings and
 * ResourceDefine.Colors instead of typing string literals. Every field is a public static string
 * whose initial value is the exact text of its own name, so ResourceDefine.Strings.login_title
 * yields "login_title". Field names in one class must be unique, so no two fields of Strings start
 * with the same value. Nothing here loads, reads or checks a resource. The classes only hold the
 * strings, and the fields are ordinary static variables set before first use, not compile-time
 * constants.
 */
namespace DriveWizard.Application
{
    /// <summary>
    /// Non-static public class with no instance members of its own; it only groups the two nested
    /// static classes under one name, so callers write ResourceDefine.Strings.x or
    /// ResourceDefine.Colors.x. It can be instantiated through the default constructor, but the
    /// fields below are reached only by type name, never through an instance.
    /// </summary>
    public class ResourceDefine
    {

        /// <summary>
        /// Static class that can't be instantiated or inherited, holding 574 fields. Each is
        /// declared public static string, without const or readonly, so any code can assign a new
        /// value, and every later read anywhere in the process sees that value. Because they are
        /// not constants they can't serve as switch case labels, attribute arguments or default
        /// parameter values. With no static constructor, the runtime runs all initializers in
        /// declaration order at some point before the first field is read.
        /// </summary>
        public static class Strings
        {
            /// <summary>
            /// Six keys share the login_ prefix. Each value equals its field name, so
            /// string.Equals(Strings.login_title, "login_title") is true. C# interns string
            /// literals, so ReferenceEquals between this field and an identical literal in the same
            /// assembly is also true, as long as nothing has reassigned the field.
            /// </summary>
            public static string login_title = "login_title";
            public static string login_login = "login_login";
            public static string login_message = "login_message";
            public static string login_registration = "login_registration";
            public static string login_forgot_password = "login_forgot_password";
            public static string login_continue = "login_continue";
            /// <summary>
            /// dialog_login_title differs from login_title only by its leading "dialog_", and the
            /// two are separate keys. Picking the wrong field still compiles and just hands the
            /// caller the other string, with no error at build or run time. Six keys carry the
            /// dialog_login_ prefix and two carry dialog_logout_.
            /// </summary>
            public static string dialog_login_title = "dialog_login_title";
            public static string dialog_login_statustext = "dialog_login_statustext";
            public static string dialog_login_guidemessage = "dialog_login_guidemessage";
            public static string dialog_login_id = "dialog_login_id";
            public static string dialog_login_password = "dialog_login_password";
            public static string dialog_login_logoutcheck = "dialog_login_logoutcheck";
            public static string dialog_logout_title = "dialog_logout_title";
            public static string dialog_logout_guidemessage = "dialog_logout_guidemessage";
            /// <summary>
            /// Keys with the dialog_button_ prefix are not contiguous. Besides these four,
            /// dialog_button_delete, dialog_button_yes and dialog_button_no come further down,
            /// seven in all, so code that depends on the whole family has to be checked against the
            /// full class, not just this run of fields.
            /// </summary>
            public static string dialog_button_ok = "dialog_button_ok";
            public static string dialog_button_cancel = "dialog_button_cancel";
            public static string dialog_button_login = "dialog_button_login";
            public static string dialog_button_logout = "dialog_button_logout";
            /// <summary>
            /// Two spellings of the prefix appear: setting_ on setting_title, setting_license,
            /// setting_import_troubleshoot, setting_import_setup and setting_admin_mode, and
            /// settings_ on the rest. A StartsWith("settings_") test misses the setting_ keys,
            /// while StartsWith("setting") matches both, because "setting" is a leading substring
            /// of "settings".
            /// </summary>
            public static string setting_title = "setting_title";
            public static string settings_policy = "settings_policy";
            public static string settings_version = "settings_version";
            public static string setting_license = "setting_license";
            /// <summary>
            /// Six keys share the verinfo_ prefix, and all of them sit together here. No other
            /// field starts with that text.
            /// </summary>
            public static string verinfo_title = "verinfo_title";
            public static string verinfo_os = "verinfo_os";
            public static string verinfo_appliver = "verinfo_appliver";
            public static string verinfo_copyright = "verinfo_copyright";
            public static string verinfo_qr = "verinfo_qr";
            public static string verinfo_opensource = "verinfo_opensource";
            public static string settings_latest_produc = "settings_latest_produc";
            public static string settings_tutorial = "settings_tutorial";
            /// <summary>
            /// This value and parameter_setting_enter_function further down both end in
            /// "enter_function". An EndsWith check on that suffix matches both keys, so telling
            /// them apart needs a full comparison.
            /// </summary>
            public static string settings_communication_enter_function = "settings_communication_enter_function";
            /// <summary>
            /// Starts with app_home_, with an underscore, while the keys that follow start with
            /// apphome_, without one. StartsWith("apphome_") is therefore false for
            /// "app_home_name", and a filter written for one spelling leaves out the other.
            /// </summary>
            public static string app_home_name = "app_home_name";
            /// <summary>
            /// Seven apphome_ keys each have a partner that adds "_description": qr_info,
            /// document_info, smartoperator, parameter_manager, setting, login and logout. Each
            /// base value is a leading substring of its partner, so
            /// "apphome_qr_info_description".StartsWith("apphome_qr_info") is true. Only full
            /// equality separates a base key from its description key.
            /// </summary>
            public static string apphome_qr_info = "apphome_qr_info";
            public static string apphome_qr_info_description = "apphome_qr_info_description";
            public static string apphome_document_info = "apphome_document_info";
            public static string apphome_document_info_description = "apphome_document_info_description";
            public static string apphome_smartoperator = "apphome_smartoperator";
            public static string apphome_smartoperator_description = "apphome_smartoperator_description";
            public static string apphome_parameter_manager = "apphome_parameter_manager";
            public static string apphome_parameter_manager_description = "apphome_parameter_manager_description";
            public static string apphome_setting = "apphome_setting";
            public static string apphome_setting_description = "apphome_setting_description";
            public static string apphome_login = "apphome_login";
            public static string apphome_login_description = "apphome_login_description";
            public static string apphome_logout = "apphome_logout";
            public static string apphome_logout_description = "apphome_logout_description";
            /// <summary>
            /// Three policy_ keys: title, ok and ng. The values are the literal words shown, not
            /// boolean flags, so code can't test them as true or false.
            /// </summary>
            public static string policy_title = "policy_title";
            public static string policy_ok = "policy_ok";
            public static string policy_ng = "policy_ng";
            /// <summary>
            /// Three keys share the dialog_download_troubleshoot_ prefix, declared in the order
            /// positive, title, message. Declaration order has no effect on how a caller uses the
            /// values, because each field is read by name.
            /// </summary>
            public static string dialog_download_troubleshoot_positive = "dialog_download_troubleshoot_positive";
            public static string dialog_download_troubleshoot_title = "dialog_download_troubleshoot_title";
            public static string dialog_download_troubleshoot_message = "dialog_download_troubleshoot_message";
            public static string dialog_progress_download_message = "dialog_progress_download_message";
            public static string mechselectindex_title = "mechselectindex_title";
            /// <summary>
            /// The value "dialog_error" is a leading substring of every dialog_error_ key, such as
            /// "dialog_error_timeout" just below. An equality test tells them apart, but
            /// StartsWith("dialog_error") matches this key and all of those keys at once.
            /// </summary>
            public static string dialog_error = "dialog_error";
            public static string dialog_information_success_troubleshoot = "dialog_information_success_troubleshoot";
            public static string dialog_error_timeout = "dialog_error_timeout";
            public static string dialog_error_qr_troubleshoot_failed = "dialog_error_qr_troubleshoot_failed";
            public static string dialog_error_not_use_model_info = "dialog_error_not_use_model_info";
            public static string dialog_error_get_troubleshoot = "dialog_error_get_troubleshoot";
            /// <summary>
            /// Two dialog_error_cloud_ keys sit here. A third,
            /// dialog_error_cloud_request_error_message, is declared much further down, so the
            /// cloud error keys are three fields that are not next to each other.
            /// </summary>
            public static string dialog_error_cloud_access_violation_message = "dialog_error_cloud_access_violation_message";
            public static string dialog_error_cloud_server_error_message = "dialog_error_cloud_server_error_message";
            public static string dialog_error_fatal = "dialog_error_fatal";
            public static string title_document_index = "title_document_index";
            /// <summary>
            /// These apphome_ keys have no _description partner. apphome_parameter is a leading
            /// substring of apphome_parameter_manager and apphome_parameter_manager_description
            /// above, so StartsWith("apphome_parameter") matches three keys, while equality matches
            /// one.
            /// </summary>
            public static string apphome_alarm = "apphome_alarm";
            public static string apphome_parameter = "apphome_parameter";
            public static string apphome_status = "apphome_status";
            public static string apphome_dochistory = "apphome_dochistory";
            public static string apphome_manual = "apphome_manual";
            /// <summary>
            /// The value "parameter_list_category" is a leading substring of
            /// parameter_list_category_item_and_higher a few fields down. The two keys differ only
            /// in that trailing "_item_and_higher".
            /// </summary>
            public static string parameter_list_category = "parameter_list_category";
            /// <summary>
            /// Three alarm_detail_ keys sit together here, and alarm_detail_title is declared
            /// further down, which makes four. alarm_bar_ and alarm_show_ keys share only the
            /// shorter "alarm_" prefix with them.
            /// </summary>
            public static string alarm_detail_causes = "alarm_detail_causes";
            public static string alarm_detail_attention = "alarm_detail_attention";
            public static string alarm_detail_resolution = "alarm_detail_resolution";
            public static string parameter_list_category_item_and_higher = "parameter_list_category_item_and_higher";
            /// <summary>
            /// The value is the word "colon", not the ":" character, and the same holds for hyphen
            /// and for space further down. Concatenating the field straight into text gives the key
            /// itself: "Speed" + Strings.colon yields "Speedcolon", not "Speed:".
            /// </summary>
            public static string colon = "colon";
            public static string hyphen = "hyphen";
            /// <summary>
            /// Ten parameter_detail_ keys sit here. Thirteen more, starting
            /// parameter_detail_backup_, appear later, so StartsWith("parameter_detail_") matches
            /// all twenty-three, and only the longer "parameter_detail_backup_" prefix separates
            /// the second group.
            /// </summary>
            public static string parameter_detail_description = "parameter_detail_description";
            public static string parameter_detail_range = "parameter_detail_range";
            public static string parameter_detail_unit = "parameter_detail_unit";
            public static string parameter_detail_defult_setting = "parameter_detail_defult_setting";
            public static string parameter_detail_category = "parameter_detail_category";
            public static string parameter_detail_run_address = "parameter_detail_run_address";
            public static string parameter_detail_run_enable = "parameter_detail_run_enable";
            public static string parameter_detail_control_mode = "parameter_detail_control_mode";
            public static string parameter_detail_expert_mode = "parameter_detail_expert_mode";
            public static string parameter_detail_title = "parameter_detail_title";
            /// <summary>
            /// Two more apphome_ keys with no _description partner. Together with app_home_name
            /// they show that apphome_ keys are spread through the class and not kept in one block.
            /// </summary>
            public static string apphome_readqrcode = "apphome_readqrcode";
            public static string apphome_qrcodehistory = "apphome_qrcodehistory";
            public static string ixbeza_drive_cloud_firmware = "ixbeza_drive_cloud_firmware";
            public static string title_qr_index = "title_qr_index";
            /// <summary>
            /// Four search_ keys are spread through the class: search_guide_keyword, search_result,
            /// search_result_total and search_searching. "search_result" is a leading substring of
            /// "search_result_total".
            /// </summary>
            public static string search_guide_keyword = "search_guide_keyword";
            /// <summary>
            /// Two keys share the qrdelete_ prefix, and nothing else in the class starts with it.
            /// </summary>
            public static string qrdelete_title = "qrdelete_title";
            public static string qrdelete_guidemessage = "qrdelete_guidemessage";
            public static string dialog_button_delete = "dialog_button_delete";
            public static string dialog_error_no_manual = "dialog_error_no_manual";
            /// <summary>
            /// option_menu_ keys continue far below this run: inverter_info, undo, upload,
            /// remove_backup, restore, several trace_ entries and more. Code that treats menu keys
            /// as a set has to take in fields from the whole class, not only these five.
            /// </summary>
            public static string option_menu_update = "option_menu_update";
            public static string option_menu_web_access_reload = "option_menu_web_access_reload";
            public static string option_menu_web_access_next = "option_menu_web_access_next";
            public static string option_menu_web_access_back = "option_menu_web_access_back";
            public static string option_menu_help = "option_menu_help";
            public static string title_qrinfo_manual = "title_qrinfo_manual";
            public static string title_list = "title_list";
            public static string search_result = "search_result";
            public static string search_result_total = "search_result_total";
            /// <summary>
            /// Like colon and hyphen, this holds the word "space", not a blank character.
            /// Strings.space.Length is 5, not 1.
            /// </summary>
            public static string space = "space";
            public static string dialog_inverter_connection_title = "dialog_inverter_connection_title";
            public static string dialog_inverter_connection_message = "dialog_inverter_connection_message";
            public static string dialog_inverter_connection_usb = "dialog_inverter_connection_usb";
            public static string dialog_inverter_connection_bluetooth = "dialog_inverter_connection_bluetooth";
            public static string dialog_inverter_connection_bluetooth_le = "dialog_inverter_connection_bluetooth_le";
            /// <summary>
            /// The value keeps the mixed case "WiFi" exactly as written. The == operator and
            /// string.Equals compare ordinally by default, which is case-sensitive, so
            /// "dialog_inverter_connection_wifi" would not equal this value.
            /// </summary>
            public static string dialog_inverter_connection_WiFi = "dialog_inverter_connection_WiFi";
            /// <summary>
            /// The value "dialog_inverter_connection" is a leading substring of each of the six
            /// keys declared just above it. Only an exact comparison selects this key alone;
            /// StartsWith on it matches seven keys.
            /// </summary>
            public static string dialog_inverter_connection = "dialog_inverter_connection";
            public static string title_bluetoothle = "title_bluetoothle";
            public static string sub_title_select_device = "sub_title_select_device";
            public static string dialog_progress_inverter_connection = "dialog_progress_inverter_connection";
            public static string dialog_progress_inverter_disconnect = "dialog_progress_inverter_disconnect";
            public static string dialog_progress_acquisition_of_data = "dialog_progress_acquisition_of_data";
            /// <summary>
            /// Nine dialog_inverter_info_ keys follow: title, message, message_connected and six
            /// label_product_ keys. "dialog_inverter_info_message" is a leading substring of
            /// "dialog_inverter_info_message_connected".
            /// </summary>
            public static string dialog_inverter_info_title = "dialog_inverter_info_title";
            public static string dialog_inverter_info_message = "dialog_inverter_info_message";
            public static string dialog_inverter_info_message_connected = "dialog_inverter_info_message_connected";
            public static string dialog_inverter_info_label_product_sereis_name = "dialog_inverter_info_label_product_sereis_name";
            public static string dialog_inverter_info_label_product_inverter_type = "dialog_inverter_info_label_product_inverter_type";
            public static string dialog_inverter_info_label_product_inverter_name = "dialog_inverter_info_label_product_inverter_name";
            public static string dialog_inverter_info_label_product_serialno = "dialog_inverter_info_label_product_serialno";
            public static string dialog_inverter_info_label_product_software_version = "dialog_inverter_info_label_product_software_version";
            public static string dialog_inverter_info_label_product_control_mode = "dialog_inverter_info_label_product_control_mode";
            public static string dialog_button_yes = "dialog_button_yes";
            public static string dialog_button_no = "dialog_button_no";
            public static string dialog_error_inverter_connection = "dialog_error_inverter_connection";
            /// <summary>
            /// The dialog_message_failed_ keys, with the two dialog_message_get_failed_ keys, pair
            /// up with dialog_message_strategy_ keys below, but the suffixes don't all match.
            /// get_failed_inverter_info pairs with strategy_get_failed_info, and
            /// get_failed_bluetooth_id has no strategy key, so replacing one prefix with the other
            /// does not always give an existing key.
            /// </summary>
            public static string dialog_message_failed_usb_disconnected = "dialog_message_failed_usb_disconnected";
            public static string dialog_message_failed_connect_timeout = "dialog_message_failed_connect_timeout";
            public static string dialog_message_failed_bluetooth_issues = "dialog_message_failed_bluetooth_issues";
            public static string dialog_message_get_failed_inverter_info = "dialog_message_get_failed_inverter_info";
            public static string dialog_message_get_failed_bluetooth_id = "dialog_message_get_failed_bluetooth_id";
            public static string dialog_message_time_out_command = "dialog_message_time_out_command";
            /// <summary>
            /// The value "dialog_message_strategy" is a leading substring of the five
            /// dialog_message_strategy_ keys that follow. As with the other base keys here, only
            /// full equality picks out this one.
            /// </summary>
            public static string dialog_message_strategy = "dialog_message_strategy";
            public static string dialog_message_strategy_usb_disconnected = "dialog_message_strategy_usb_disconnected";
            public static string dialog_message_strategy_connect_timeout = "dialog_message_strategy_connect_timeout";
            public static string dialog_message_strategy_bluetooth_issues = "dialog_message_strategy_bluetooth_issues";
            public static string dialog_message_strategy_get_failed_info = "dialog_message_strategy_get_failed_info";
            public static string dialog_message_strategy_time_out_command = "dialog_message_strategy_time_out_command";
            public static string dialog_input_password_title = "dialog_input_password_title";
            public static string action_bar_title_smart_operation = "action_bar_title_smart_operation";
            public static string title_monitor = "title_monitor";
            public static string title_parameter_setting = "title_parameter_setting";
            public static string option_menu_inverter_info = "option_menu_inverter_info";
            public static string dialog_title_edit_inverter_name = "dialog_title_edit_inverter_name";
            /// <summary>
            /// toast_ keys are declared all over the class, not in one block. Their values, like
            /// every other value here, are key text and not the message a user would see.
            /// </summary>
            public static string toast_bluetooth_not_support = "toast_bluetooth_not_support";
            public static string dialog_error_camera_not_found = "dialog_error_camera_not_found";
            public static string toast_permission_no_shown_dialog = "toast_permission_no_shown_dialog";
            public static string toast_permission_function_camera = "toast_permission_function_camera";
            public static string dialog_qrresult_title = "dialog_qrresult_title";
            public static string dialog_qrresult_subtitle_error = "dialog_qrresult_subtitle_error";
            public static string dialog_title_qr_troubleshoot = "dialog_title_qr_troubleshoot";
            public static string dialog_error_scan_bluetooth_device = "dialog_error_scan_bluetooth_device";
            public static string list_bluetooth_device_name_non = "list_bluetooth_device_name_non";
            /// <summary>
            /// Uses "qrcodeinfo_" with no underscore between the words, while the fourteen keys
            /// right after it use "qrcode_info_", and qr_code_message further down uses a third
            /// form. StartsWith("qrcode_info_") matches the fourteen keys but neither of the other
            /// two.
            /// </summary>
            public static string qrcodeinfo_title = "qrcodeinfo_title";
            public static string qrcode_info_product_id = "qrcode_info_product_id";
            public static string qrcode_info_serial = "qrcode_info_serial";
            public static string qrcode_info_product_type = "qrcode_info_product_type";
            public static string qrcode_info_product_sereis_name = "qrcode_info_product_sereis_name";
            public static string qrcode_info_voltage_class = "qrcode_info_voltage_class";
            public static string qrcode_info_size = "qrcode_info_size";
            public static string qrcode_info_shipped_firmver = "qrcode_info_shipped_firmver";
            public static string qrcode_info_current_firmver = "qrcode_info_current_firmver";
            public static string qrcode_info_update_time = "qrcode_info_update_time";
            public static string qrcode_info_update_user = "qrcode_info_update_user";
            public static string qrcode_info_product_name = "qrcode_info_product_name";
            public static string qrcode_info_comment = "qrcode_info_comment";
            public static string qrcode_info_application_name = "qrcode_info_application_name";
            public static string qrcode_info_application_code = "qrcode_info_application_code";
            /// <summary>
            /// Two dialog_change_troubleshoot_locale_ keys sit here.
            /// dialog_change_modellist_locale_ has title and message a few fields down and
            /// dialog_change_modellist_locale_message_import later, so
            /// "dialog_change_modellist_locale_message" is a leading substring of that last key.
            /// </summary>
            public static string dialog_change_troubleshoot_locale_title = "dialog_change_troubleshoot_locale_title";
            public static string dialog_change_troubleshoot_locale_message = "dialog_change_troubleshoot_locale_message";
            public static string mechselectindex_main_title = "mechselectindex_main_title";
            public static string notification_item_update = "notification_item_update";
            public static string dialog_change_modellist_locale_title = "dialog_change_modellist_locale_title";
            public static string dialog_change_modellist_locale_message = "dialog_change_modellist_locale_message";
            public static string dialog_download_modellist_title = "dialog_download_modellist_title";
            public static string toast_information_success_modellist = "toast_information_success_modellist";
            /// <summary>
            /// With title_qrinfo_manual declared earlier, four keys share the title_qrinfo_ prefix.
            /// Other title_ keys, such as title_qr_index, start with title_qr but not
            /// title_qrinfo_.
            /// </summary>
            public static string title_qrinfo_inquiry = "title_qrinfo_inquiry";
            public static string title_qrinfo_troubleshoot = "title_qrinfo_troubleshoot";
            public static string title_qrinfo_product_registration_text = "title_qrinfo_product_registration_text";
            public static string dialog_save_password_check = "dialog_save_password_check";
            public static string toast_error_password_mismatch = "toast_error_password_mismatch";
            public static string toast_error_password_savd = "toast_error_password_savd";
            public static string dialog_mistake_password = "dialog_mistake_password";
            public static string dialog_error_no_network = "dialog_error_no_network";
            public static string qr_code_message = "qr_code_message";
            public static string dialog_title_troubleselect = "dialog_title_troubleselect";
            public static string dialog_error_parameter_write_inverter = "dialog_error_parameter_write_inverter";
            public static string dialog_warning_drive_title = "dialog_warning_drive_title";
            public static string dialog_title_infomation = "dialog_title_infomation";
            public static string dialog_infomation_target_parameter_setting = "dialog_infomation_target_parameter_setting";
            public static string toast_error_parameter_not_chenged = "toast_error_parameter_not_chenged";
            /// <summary>
            /// Although the name ends in "_id", the value is the key text
            /// "favorite_monitor_parameter_subcategory_id", not a number. int.Parse on it throws
            /// FormatException, and the same applies to favorite_parameter_subcategory_id.
            /// </summary>
            public static string favorite_monitor_parameter_subcategory_id = "favorite_monitor_parameter_subcategory_id";
            /// <summary>
            /// Two with_star_ keys: with_star_monitor_parameter and with_star_parameter. Neither
            /// value is a leading substring of the other, so StartsWith tells them apart.
            /// </summary>
            public static string with_star_monitor_parameter = "with_star_monitor_parameter";
            public static string with_star_parameter = "with_star_parameter";
            public static string favorite_parameter_subcategory_id = "favorite_parameter_subcategory_id";
            public static string dialog_error_monitoring = "dialog_error_monitoring";
            public static string dialog_title_category_select = "dialog_title_category_select";
            public static string text_getting_data = "text_getting_data";
            public static string empty_parameter_text = "empty_parameter_text";
            /// <summary>
            /// Eight action_panel_ keys are spread through the class: the five here plus execute,
            /// select and auto_tuning further down. The three monitor_ keys are the only ones that
            /// share the longer "action_panel_monitor_" prefix.
            /// </summary>
            public static string action_panel_monitor_stop = "action_panel_monitor_stop";
            public static string action_panel_monitor_fwd = "action_panel_monitor_fwd";
            public static string action_panel_monitor_rev = "action_panel_monitor_rev";
            public static string action_panel_frequency_reference = "action_panel_frequency_reference";
            public static string action_panel_operation = "action_panel_operation";
            /// <summary>
            /// Two alarm_bar_ keys followed by alarm_show_ope_error. StartsWith("alarm_") matches
            /// these three together with the four alarm_detail_ keys.
            /// </summary>
            public static string alarm_bar_fault_title = "alarm_bar_fault_title";
            public static string alarm_bar_minor_fault_title = "alarm_bar_minor_fault_title";
            public static string alarm_show_ope_error = "alarm_show_ope_error";
            public static string option_menu_undo = "option_menu_undo";
            /// <summary>
            /// "dialog_confirm" is a leading substring of every dialog_confirm_ key in the class,
            /// which is one of the largest groups here. The same caution applies as for
            /// dialog_error: StartsWith on this value matches the whole group.
            /// </summary>
            public static string dialog_confirm = "dialog_confirm";
            public static string dialog_confirm_acquire_operation = "dialog_confirm_acquire_operation";
            public static string dialog_confirm_release_operation = "dialog_confirm_release_operation";
            public static string dialog_error_request_operation_message = "dialog_error_request_operation_message";
            public static string dialog_progress_operation_request = "dialog_progress_operation_request";
            public static string dialog_progress_operation_rollback = "dialog_progress_operation_rollback";
            public static string toast_success_operation_request = "toast_success_operation_request";
            public static string toast_success_operation_release = "toast_success_operation_release";
            public static string dialog_error_no_right_operation = "dialog_error_no_right_operation";
            public static string dialog_error_not_ready = "dialog_error_not_ready";
            /// <summary>
            /// The forward and reverse direction-change keys differ only in the word "forward" or
            /// "reverse". A typo that swaps them still compiles and hands back the opposite key.
            /// </summary>
            public static string dialog_confirm_inverter_direction_change_forward_message = "dialog_confirm_inverter_direction_change_forward_message";
            public static string dialog_confirm_inverter_direction_change_reverse_message = "dialog_confirm_inverter_direction_change_reverse_message";
            public static string dialog_confirm_inverter_run_title = "dialog_confirm_inverter_run_title";
            public static string dialog_confirm_inverter_run_message = "dialog_confirm_inverter_run_message";
            public static string dialog_error_switch_rotate = "dialog_error_switch_rotate";
            public static string dialog_confirm_alarm_reset_title = "dialog_confirm_alarm_reset_title";
            public static string dialog_confirm_alarm_reset_message = "dialog_confirm_alarm_reset_message";
            public static string dialog_error_reset_alarm = "dialog_error_reset_alarm";
            public static string filter_guide_keyword = "filter_guide_keyword";
            public static string category_title_filtering = "category_title_filtering";
            public static string dialog_error_frequency_setting = "dialog_error_frequency_setting";
            /// <summary>
            /// Six prover_ keys sit together. "prover_status" is a leading substring of both
            /// "prover_status_latest" and "prover_status_older", so StartsWith("prover_status")
            /// matches three keys.
            /// </summary>
            public static string prover_title = "prover_title";
            public static string prover_status = "prover_status";
            public static string prover_status_latest = "prover_status_latest";
            public static string prover_status_older = "prover_status_older";
            public static string prover_date = "prover_date";
            public static string prover_check = "prover_check";
            public static string settings_dialog_message = "settings_dialog_message";
            public static string dialog_error_updae_check = "dialog_error_updae_check";
            public static string dialog_menu_selector = "dialog_menu_selector";
            /// <summary>
            /// Two menu_long_tap_ keys sit here, and menu_long_tap_rollback comes further down,
            /// making three.
            /// </summary>
            public static string menu_long_tap_parameter_detail = "menu_long_tap_parameter_detail";
            public static string menu_long_tap_alarm_detail = "menu_long_tap_alarm_detail";
            public static string dialog_confirm_show_alarm_detail = "dialog_confirm_show_alarm_detail";
            public static string dialog_confirm_show_ope_error_detail = "dialog_confirm_show_ope_error_detail";
            public static string alarm_detail_title = "alarm_detail_title";
            public static string action_bar_title_parameter_manager = "action_bar_title_parameter_manager";
            public static string title_backup_ystick = "title_backup_ystick";
            /// <summary>
            /// Twelve left_draw_ keys are spread through the class. left_draw_subtitle2 has no
            /// "item_" segment, so StartsWith("left_draw_item_") matches eleven of them and leaves
            /// it out.
            /// </summary>
            public static string left_draw_item_home = "left_draw_item_home";
            public static string left_draw_subtitle2 = "left_draw_subtitle2";
            public static string left_draw_item_monitor = "left_draw_item_monitor";
            public static string left_draw_item_edit = "left_draw_item_edit";
            public static string left_draw_item_change = "left_draw_item_change";
            public static string left_draw_item_traceback = "left_draw_item_traceback";
            public static string left_draw_item_setup_wizard = "left_draw_item_setup_wizard";
            public static string left_draw_item_history = "left_draw_item_history";
            public static string left_draw_item_tools = "left_draw_item_tools";
            /// <summary>
            /// The value "dialog_progress_inverter_connect" is a leading substring of
            /// "dialog_progress_inverter_connection", declared earlier. The two differ only by the
            /// trailing "ion", so they are easy to mix up when choosing a field, and StartsWith on
            /// this value matches both.
            /// </summary>
            public static string dialog_progress_inverter_connect = "dialog_progress_inverter_connect";
            public static string dialog_progress_inverter_stop = "dialog_progress_inverter_stop";
            public static string dialog_error_inverter_stop = "dialog_error_inverter_stop";
            public static string dialog_error_inverter_run = "dialog_error_inverter_run";
            public static string title_backup_manager = "title_backup_manager";
            public static string sub_title_backup_parameter_detail = "sub_title_backup_parameter_detail";
            public static string sub_title_backup_manager_select = "sub_title_backup_manager_select";
            public static string option_menu_upload = "option_menu_upload";
            public static string option_menu_remove_backup = "option_menu_remove_backup";
            public static string option_menu_diff = "option_menu_diff";
            public static string option_menu_import = "option_menu_import";
            public static string option_menu_export = "option_menu_export";
            public static string option_menu_download = "option_menu_download";
            public static string left_draw_item_y_stick = "left_draw_item_y_stick";
            public static string left_draw_item_local = "left_draw_item_local";
            public static string left_draw_item_cloud = "left_draw_item_cloud";
            public static string title_verify = "title_verify";
            public static string sub_title_parameter_list = "sub_title_parameter_list";
            public static string title_operator_history = "title_operator_history";
            public static string sub_title_operator_history_list = "sub_title_operator_history_list";
            public static string action_panel_execute = "action_panel_execute";
            public static string action_panel_select = "action_panel_select";
            /// <summary>
            /// dialog_confirm_backup_need_message and
            /// dialog_confirm_backup_need_monitor_parameter_message share the text up to "need_".
            /// Neither is a leading substring of the other, because one goes on with "message" and
            /// the other with "monitor".
            /// </summary>
            public static string dialog_confirm_backup_implementation_message = "dialog_confirm_backup_implementation_message";
            public static string dialog_confirm_backup_need_monitor_parameter_message = "dialog_confirm_backup_need_monitor_parameter_message";
            public static string dialog_confirm_restore_implementation_message = "dialog_confirm_restore_implementation_message";
            public static string dialog_confirm_backup_need_message = "dialog_confirm_backup_need_message";
            public static string dialog_progress_backup_during_message = "dialog_progress_backup_during_message";
            public static string dialog_information_backup_parameter_success = "dialog_information_backup_parameter_success";
            public static string dialog_error_backup_parameter_failed = "dialog_error_backup_parameter_failed";
            public static string dialog_error_verify_failed = "dialog_error_verify_failed";
            public static string dialog_error_restore_inverter_id_wrong = "dialog_error_restore_inverter_id_wrong";
            public static string dialog_error_restore_select_inverter_unit_wrong = "dialog_error_restore_select_inverter_unit_wrong";
            public static string dialog_error_restore_ban_message = "dialog_error_restore_ban_message";
            public static string dialog_confirm_restore_soft_version_wrong = "dialog_confirm_restore_soft_version_wrong";
            public static string dialog_progress_verify_during_message = "dialog_progress_verify_during_message";
            public static string dialog_infomation_restore_success = "dialog_infomation_restore_success";
            public static string dialog_error_restore_failed = "dialog_error_restore_failed";
            public static string option_menu_restore = "option_menu_restore";
            public static string dialog_progress_reverse = "dialog_progress_reverse";
            public static string dialog_information_restore_revert_success = "dialog_information_restore_revert_success";
            public static string dialog_error_inverter_write_back = "dialog_error_inverter_write_back";
            public static string dialog_information_verify_same_data_message = "dialog_information_verify_same_data_message";
            public static string dialog_error_not_select_active_param = "dialog_error_not_select_active_param";
            /// <summary>
            /// Four item_title_ keys: after, before, first and now setting. Their order here has no
            /// effect, because callers use the field names.
            /// </summary>
            public static string item_title_after_setting = "item_title_after_setting";
            public static string item_title_before_setting = "item_title_before_setting";
            public static string item_title_first_setting = "item_title_first_setting";
            public static string item_title_now_setting = "item_title_now_setting";
            public static string dialog_confirm_download = "dialog_confirm_download";
            public static string dialog_error_no_checked = "dialog_error_no_checked";
            public static string dialog_error_data = "dialog_error_data";
            public static string dialog_infomation_download = "dialog_infomation_download";
            public static string dialog_error_download_failed = "dialog_error_download_failed";
            public static string dialog_confirm_backup_parametaer_delete = "dialog_confirm_backup_parametaer_delete";
            public static string dialog_error_cloud_request_error_message = "dialog_error_cloud_request_error_message";
            public static string dialog_information_backup_parametaer_delete = "dialog_information_backup_parametaer_delete";
            public static string dialog_error_delete = "dialog_error_delete";
            public static string dialog_title_comment_regist = "dialog_title_comment_regist";
            public static string dialog_title_comment_edit = "dialog_title_comment_edit";
            public static string dialog_backup_default_message = "dialog_backup_default_message";
            public static string dialog_confirm_upload = "dialog_confirm_upload";
            public static string dialog_confirm_registration_product = "dialog_confirm_registration_product";
            public static string dialog_progress_upload = "dialog_progress_upload";
            public static string dialog_infomation_upload = "dialog_infomation_upload";
            public static string dialog_error_no_checked_diff_num = "dialog_error_no_checked_diff_num";
            public static string dialog_error_diff = "dialog_error_diff";
            /// <summary>
            /// A title key followed by four dialog_item_sort_select_ keys: param_no, param_name,
            /// product_name and date.
            /// </summary>
            public static string dialog_sort_select_title = "dialog_sort_select_title";
            public static string dialog_item_sort_select_param_no = "dialog_item_sort_select_param_no";
            public static string dialog_item_sort_select_param_name = "dialog_item_sort_select_param_name";
            public static string dialog_item_sort_select_product_name = "dialog_item_sort_select_product_name";
            public static string dialog_item_sort_select_date = "dialog_item_sort_select_date";
            public static string text_verify_during = "text_verify_during";
            public static string menu_long_tap_rollback = "menu_long_tap_rollback";
            /// <summary>
            /// "dialog_parameter_value_reverse_before_title" and
            /// "dialog_parameter_value_reverse_ago_title" differ only in the before or ago segment.
            /// </summary>
            public static string dialog_parameter_value_reverse_before_title = "dialog_parameter_value_reverse_before_title";
            public static string dialog_parameter_value_reverse_ago_title = "dialog_parameter_value_reverse_ago_title";
            public static string dialog_parameter_value_reverse_message = "dialog_parameter_value_reverse_message";
            public static string dialog_error_show_setting_dialog = "dialog_error_show_setting_dialog";
            public static string toast_parameter_can_not_edit = "toast_parameter_can_not_edit";
            public static string dialog_information_notify_monitoring = "dialog_information_notify_monitoring";
            public static string dialog_progress_undo = "dialog_progress_undo";
            public static string dialog_error_insert_parameter_history = "dialog_error_insert_parameter_history";
            public static string dialog_progress_parameter_settings = "dialog_progress_parameter_settings";
            public static string dialog_progress_initialize = "dialog_progress_initialize";
            public static string sub_title_backup_manager_diff = "sub_title_backup_manager_diff";
            public static string sub_title_backup_manager_verify = "sub_title_backup_manager_verify";
            public static string checkbox_diff_all_item_show = "checkbox_diff_all_item_show";
            /// <summary>
            /// "diff_header_source" is a trailing substring of "auto_tuning_diff_header_source"
            /// further down, and the same holds for the destination pair.
            /// EndsWith("diff_header_source") matches both keys, while StartsWith tells them apart.
            /// </summary>
            public static string diff_header_source = "diff_header_source";
            public static string diff_header_destination = "diff_header_destination";
            /// <summary>
            /// The parameter_detail_backup_ keys, with
            /// parameter_detail_backup_no_monitor_parameter_message below, make thirteen.
            /// "parameter_detail_backup_attached_" begins two of them.
            /// </summary>
            public static string parameter_detail_backup_date = "parameter_detail_backup_date";
            public static string parameter_detail_backup_model_no = "parameter_detail_backup_model_no";
            public static string parameter_detail_backup_product_format = "parameter_detail_backup_product_format";
            public static string parameter_detail_backup_inverter_name = "parameter_detail_backup_inverter_name";
            public static string parameter_detail_backup_sirial_no = "parameter_detail_backup_sirial_no";
            public static string parameter_detail_backup_soft_version = "parameter_detail_backup_soft_version";
            public static string parameter_detail_backup_select_control_mode = "parameter_detail_backup_select_control_mode";
            public static string parameter_detail_backup_user_comment = "parameter_detail_backup_user_comment";
            public static string parameter_detail_backup_attached_document = "parameter_detail_backup_attached_document";
            public static string parameter_detail_backup_parameter = "parameter_detail_backup_parameter";
            public static string parameter_detail_backup_monitor_parameter = "parameter_detail_backup_monitor_parameter";
            public static string parameter_detail_backup_attached_message_no_document = "parameter_detail_backup_attached_message_no_document";
            /// <summary>
            /// dialog_title_select comes before three dialog_item_ keys: camera, storage and
            /// photos. dialog_item_ keys for trace targets and graph settings appear later, so
            /// StartsWith("dialog_item_") matches more than these three.
            /// </summary>
            public static string dialog_title_select = "dialog_title_select";
            public static string dialog_item_camera = "dialog_item_camera";
            public static string dialog_item_storage = "dialog_item_storage";
            public static string dialog_item_photos = "dialog_item_photos";
            public static string dialog_confirm_delete_detail_backup_attached_document = "dialog_confirm_delete_detail_backup_attached_document";
            public static string parameter_detail_backup_no_monitor_parameter_message = "parameter_detail_backup_no_monitor_parameter_message";
            public static string dialog_confirm_import = "dialog_confirm_import";
            public static string dialog_progress_reading = "dialog_progress_reading";
            public static string dialog_message_backup_read_complete = "dialog_message_backup_read_complete";
            public static string toast_failed_read_file = "toast_failed_read_file";
            public static string dialog_error_save = "dialog_error_save";
            public static string dialog_message_exporting_file = "dialog_message_exporting_file";
            public static string toast_error_exporting_file = "toast_error_exporting_file";
            public static string option_menu_active_parameter_setting = "option_menu_active_parameter_setting";
            public static string dialog_information_active_parameter_setting = "dialog_information_active_parameter_setting";
            public static string dialog_progress_update_during = "dialog_progress_update_during";
            public static string dialog_error_comment_edit = "dialog_error_comment_edit";
            public static string dialog_error_attached_document_size_over = "dialog_error_attached_document_size_over";
            public static string toast_error_collabo_app_not_find = "toast_error_collabo_app_not_find";
            public static string toast_error_function_not_available = "toast_error_function_not_available";
            public static string title_star = "title_star";
            public static string sub_title_star = "sub_title_star";
            public static string dialog_error_no_network_login = "dialog_error_no_network_login";
            public static string dialog_confirm_init_app_data = "dialog_confirm_init_app_data";
            public static string dialog_information_init_app_data = "dialog_information_init_app_data";
            public static string toast_favorite_parameter_can_not_edit = "toast_favorite_parameter_can_not_edit";
            public static string dialog_progress_alarm_reset = "dialog_progress_alarm_reset";
            /// <summary>
            /// The value is the text "magnification_10", not the number 10. Parsing it as a number
            /// fails, and it is a leading substring of "magnification_10_traceback" on the next
            /// field.
            /// </summary>
            public static string magnification_10 = "magnification_10";
            public static string magnification_10_traceback = "magnification_10_traceback";
            public static string dialog_progress_title_inverter_name_edit = "dialog_progress_title_inverter_name_edit";
            public static string toast_error_edit_inverter_name = "toast_error_edit_inverter_name";
            public static string toast_error_parameter_detail_not_view = "toast_error_parameter_detail_not_view";
            public static string toast_error_star_limit = "toast_error_star_limit";
            public static string search_searching = "search_searching";
            /// <summary>
            /// Keys about auto tuning are spread through the class, from title_tools_auto_tuning
            /// and option_menu_switch_select_tuning_mode to the action_panel_ and dialog_ entries.
            /// No single prefix covers them all.
            /// </summary>
            public static string title_tools_auto_tuning = "title_tools_auto_tuning";
            public static string option_menu_switch_select_tuning_mode = "option_menu_switch_select_tuning_mode";
            public static string action_panel_auto_tuning = "action_panel_auto_tuning";
            public static string dialog_error_tuning_ban_message = "dialog_error_tuning_ban_message";
            public static string dialog_confirm_auto_tuning = "dialog_confirm_auto_tuning";
            public static string dialog_progress_inverter_auto_tuning_title = "dialog_progress_inverter_auto_tuning_title";
            public static string dialog_auto_tuning_freq_title = "dialog_auto_tuning_freq_title";
            public static string dialog_auto_tuning_out_current_title = "dialog_auto_tuning_out_current_title";
            public static string dialog_error_auto_tuning_start = "dialog_error_auto_tuning_start";
            public static string dialog_success_auto_tuning = "dialog_success_auto_tuning";
            public static string dialog_cancel_auto_tuning = "dialog_cancel_auto_tuning";
            public static string dialog_error_cancel_auto_tuning = "dialog_error_cancel_auto_tuning";
            /// <summary>
            /// dialog_error_tuning_error_tarns_title and dialog_error_tuning_error_tarns_message
            /// match up to "tarns_". The values keep that spelling exactly, so a hand-typed literal
            /// matches only if it spells it the same way.
            /// </summary>
            public static string dialog_error_tuning_error_tarns_title = "dialog_error_tuning_error_tarns_title";
            public static string dialog_error_inverter_auto_tuning = "dialog_error_inverter_auto_tuning";
            public static string dialog_error_tuning_error_tarns_message = "dialog_error_tuning_error_tarns_message";
            public static string dialog_progress_canceling = "dialog_progress_canceling";
            public static string dialog_progress_read_units_name = "dialog_progress_read_units_name";
            public static string parameter_setting_enter_function = "parameter_setting_enter_function";
            public static string dialog_progress_title_serial_no_edit = "dialog_progress_title_serial_no_edit";
            public static string toast_error_edit_serial_no = "toast_error_edit_serial_no";
            public static string dialog_title_permission_explanation = "dialog_title_permission_explanation";
            public static string permission_explanation_text_bluetoothle = "permission_explanation_text_bluetoothle";
            public static string permission_explanation_text_location_info = "permission_explanation_text_location_info";
            public static string permission_explanation_button_next = "permission_explanation_button_next";
            public static string permission_explanation_text1 = "permission_explanation_text1";
            public static string permission_explanation_text3 = "permission_explanation_text3";
            /// <summary>
            /// Two location_explanation_ keys that run alongside the permission_explanation_ keys
            /// above. They share no prefix beyond single letters, so no single StartsWith covers
            /// both groups.
            /// </summary>
            public static string location_explanation_text1 = "location_explanation_text1";
            public static string location_explanation_text3 = "location_explanation_text3";
            public static string toast_permission_function_storage = "toast_permission_function_storage";
            public static string toast_permission_function_locatin_info = "toast_permission_function_locatin_info";
            public static string dialog_message_data_format_not_support = "dialog_message_data_format_not_support";
            /// <summary>
            /// "dialog_show" is a leading substring of "dialog_show_alarm_detail" just above. Only
            /// an equality test separates them.
            /// </summary>
            public static string dialog_show_alarm_detail = "dialog_show_alarm_detail";
            public static string dialog_title_fault = "dialog_title_fault";
            public static string dialog_show = "dialog_show";
            public static string dialog_title_ope_error = "dialog_title_ope_error";
            public static string dialog_title_minor_fault = "dialog_title_minor_fault";
            public static string title_traceback = "title_traceback";
            public static string title_trace_no_target = "title_trace_no_target";
            public static string dialog_item_add_trace_target = "dialog_item_add_trace_target";
            public static string dialog_item_delete_trace_target = "dialog_item_delete_trace_target";
            public static string button_text_run_trace = "button_text_run_trace";
            public static string button_text_stop_trace = "button_text_stop_trace";
            /// <summary>
            /// Six trace_status_ keys. "trace_status_stop" is a leading substring of
            /// "trace_status_stop_error", and the four run_ keys all start with
            /// "trace_status_run_".
            /// </summary>
            public static string trace_status_stop = "trace_status_stop";
            public static string trace_status_stop_error = "trace_status_stop_error";
            public static string trace_status_run_continue = "trace_status_run_continue";
            public static string trace_status_run_oneshot = "trace_status_run_oneshot";
            public static string trace_status_run_timelag = "trace_status_run_timelag";
            public static string trace_status_run_trigger = "trace_status_run_trigger";
            public static string title_trace_settings_method = "title_trace_settings_method";
            public static string start_trace = "start_trace";
            public static string dialog_item_mod_trace_target = "dialog_item_mod_trace_target";
            public static string no_select_bit = "no_select_bit";
            public static string setting_trace_trigger = "setting_trace_trigger";
            public static string caption_select_trrace_target = "caption_select_trrace_target";
            public static string option_menu_trace_graph_setting = "option_menu_trace_graph_setting";
            public static string dialog_title_trace_graph_settings = "dialog_title_trace_graph_settings";
            public static string dialog_label_item_adjust_graph = "dialog_label_item_adjust_graph";
            public static string dialog_item_adjust_graph = "dialog_item_adjust_graph";
            public static string dialog_item_over_clock = "dialog_item_over_clock";
            public static string dialog_confirm_restore_trace_info = "dialog_confirm_restore_trace_info";
            public static string dialog_error_fail_restore_trace_info = "dialog_error_fail_restore_trace_info";
            public static string dialog_title_select_target_bit = "dialog_title_select_target_bit";
            public static string mod_trace_trigger = "mod_trace_trigger";
            public static string delete_trace_trigger = "delete_trace_trigger";
            public static string dialog_item_can_not_setting_over_clock = "dialog_item_can_not_setting_over_clock";
            public static string option_menu_trace_select_target = "option_menu_trace_select_target";
            public static string dialog_title_setting_trigger = "dialog_title_setting_trigger";
            /// <summary>
            /// trace_trigger_target, trace_trigger_type and trace_trigger_level, then six
            /// trace_trigger_type_ keys. "trace_trigger_type" is a leading substring of all six,
            /// e.g. "trace_trigger_type_level_up", while "trace_trigger_level" is not a leading
            /// substring of "trace_trigger_type_level_match".
            /// </summary>
            public static string trace_trigger_target = "trace_trigger_target";
            public static string trace_trigger_type = "trace_trigger_type";
            public static string trace_trigger_level = "trace_trigger_level";
            public static string toast_not_select_trace_target = "toast_not_select_trace_target";
            public static string trace_trigger_type_starting_edge = "trace_trigger_type_starting_edge";
            public static string trace_trigger_type_falling_edge = "trace_trigger_type_falling_edge";
            public static string trace_trigger_type_change_edge = "trace_trigger_type_change_edge";
            public static string trace_trigger_type_level_match = "trace_trigger_type_level_match";
            public static string trace_trigger_type_level_up = "trace_trigger_type_level_up";
            public static string trace_trigger_type_level_down = "trace_trigger_type_level_down";
            public static string trace_pri_trigger = "trace_pri_trigger";
            public static string dialog_confirm_traceback_message = "dialog_confirm_traceback_message";
            /// <summary>
            /// Three traceback_ keys: trace_interval and two unit labels that differ only in their
            /// last two letters, ms or us.
            /// </summary>
            public static string traceback_trace_interval = "traceback_trace_interval";
            public static string traceback_unit_interval_label_ms = "traceback_unit_interval_label_ms";
            public static string traceback_unit_interval_label_us = "traceback_unit_interval_label_us";
            public static string dialog_confirm_traceback_need_serial_message = "dialog_confirm_traceback_need_serial_message";
            public static string dialog_confirm_traceback_impossible_serial_message = "dialog_confirm_traceback_impossible_serial_message";
            public static string dialog_progress_start_trace = "dialog_progress_start_trace";
            public static string dialog_progress_stop_trace = "dialog_progress_stop_trace";
            public static string dialog_success_start_trace = "dialog_success_start_trace";
            public static string dialog_error_start_trace = "dialog_error_start_trace";
            public static string dialog_success_stop_trace = "dialog_success_stop_trace";
            public static string dialog_error_stop_trace = "dialog_error_stop_trace";
            public static string dialog_error_traceback = "dialog_error_traceback";
            public static string traceback_target_not_found = "traceback_target_not_found";
            public static string option_menu_trace_scale_reset = "option_menu_trace_scale_reset";
            public static string dialog_title_trace_display_plot = "dialog_title_trace_display_plot";
            public static string option_menu_trace_display_plot = "option_menu_trace_display_plot";
            public static string toast_error_screen_transition = "toast_error_screen_transition";
            /// <summary>
            /// Seven csv_param_ keys: two trace kinds and five tag_ keys. EndsWith("information")
            /// matches both csv_param_tag_information and csv_param_tag_trace_information, while
            /// StartsWith on the tag_information value matches only itself.
            /// </summary>
            public static string csv_param_single_trace = "csv_param_single_trace";
            public static string csv_param_continuous_trace = "csv_param_continuous_trace";
            public static string csv_param_tag_inverter_id = "csv_param_tag_inverter_id";
            public static string csv_param_tag_information = "csv_param_tag_information";
            public static string csv_param_tag_trace_information = "csv_param_tag_trace_information";
            public static string csv_param_tag_trace_data = "csv_param_tag_trace_data";
            public static string csv_param_tag_time = "csv_param_tag_time";
            public static string notification_channel_name = "notification_channel_name";
            /// <summary>
            /// setting_import_troubleshoot and setting_import_setup use the singular setting_
            /// prefix. StartsWith("settings_") doesn't match them.
            /// </summary>
            public static string setting_import_troubleshoot = "setting_import_troubleshoot";
            public static string dialog_import_troubleshoot_message = "dialog_import_troubleshoot_message";
            public static string dialog_change_modellist_locale_message_import = "dialog_change_modellist_locale_message_import";
            public static string dialog_progress_troubleshoot_reading = "dialog_progress_troubleshoot_reading";
            public static string title_setup_wizard = "title_setup_wizard";
            public static string unused = "unused";
            public static string setting_import_setup = "setting_import_setup";
            public static string dialog_import_setupfile_message = "dialog_import_setupfile_message";
            public static string dialog_confirm_getting_setupfile = "dialog_confirm_getting_setupfile";
            public static string toast_import_setup = "toast_import_setup";
            public static string toast_error_import_setup = "toast_error_import_setup";
            public static string toast_warn_changed_trace_interval = "toast_warn_changed_trace_interval";
            public static string dialog_confirm_same_version_import = "dialog_confirm_same_version_import";
            public static string dialog_confirm_pre_version_import = "dialog_confirm_pre_version_import";
            public static string empty_setup_file_text = "empty_setup_file_text";
            /// <summary>
            /// Four firmware_write_ keys. Related messages use dialog_message_firmware_ and
            /// dialog_progress_title_ instead, so StartsWith("firmware_") finds only these four.
            /// </summary>
            public static string firmware_write_check_message = "firmware_write_check_message";
            public static string firmware_write_check_guide_message = "firmware_write_check_guide_message";
            public static string firmware_write_check_title = "firmware_write_check_title";
            public static string firmware_write_file_name = "firmware_write_file_name";
            public static string dialog_progress_title_check_file = "dialog_progress_title_check_file";
            public static string dialog_message_firmware_file_error = "dialog_message_firmware_file_error";
            public static string dialog_progress_title_change_flash_mode = "dialog_progress_title_change_flash_mode";
            public static string dialog_error_not_compatible_inverter = "dialog_error_not_compatible_inverter";
            public static string dialog_message_firmware_writing = "dialog_message_firmware_writing";
            public static string dialog_message_firmware_write_cannot_connecting = "dialog_message_firmware_write_cannot_connecting";
            public static string dialog_error_previous_firmware_written_failed = "dialog_error_previous_firmware_written_failed";
            public static string dialog_message_firmware_write_success = "dialog_message_firmware_write_success";
            public static string dialog_message_firmware_write_failed = "dialog_message_firmware_write_failed";
            public static string settings_flash_write = "settings_flash_write";
            public static string dialog_reconnect_inverter = "dialog_reconnect_inverter";
            public static string dialog_confirm_flash_write_inverter = "dialog_confirm_flash_write_inverter";
            public static string dialog_confirm_flash_some_areas = "dialog_confirm_flash_some_areas";
            public static string dialog_progress_bar_percent = "dialog_progress_bar_percent";
            public static string dialog_error_message_function_unavailable = "dialog_error_message_function_unavailable";
            public static string dialog_confirm_inverter_id_mismatch = "dialog_confirm_inverter_id_mismatch";
            public static string dialog_select_gem_type_title = "dialog_select_gem_type_title";
            public static string dialog_select_gem_type_message = "dialog_select_gem_type_message";
            public static string dialog_select_write_size_title = "dialog_select_write_size_title";
            public static string dialog_select_write_size_message = "dialog_select_write_size_message";
            /// <summary>
            /// These two keys start with "dialig_item_", not "dialog_item_".
            /// StartsWith("dialog_item_") doesn't match them, and a literal typed by hand has to
            /// spell the prefix as shown to be equal.
            /// </summary>
            public static string dialig_item_a_gem = "dialig_item_a_gem";
            public static string dialig_item_zv_gem = "dialig_item_zv_gem";
            public static string units_byte = "units_byte";
            public static string dialog_confirm_backup_need_dwez_parameter_message = "dialog_confirm_backup_need_dwez_parameter_message";
            /// <summary>
            /// Four auto_tuning_diff_ keys: sub_title, the two headers and empty_data. The headers
            /// relate to diff_header_source and diff_header_destination only by sharing a suffix.
            /// </summary>
            public static string auto_tuning_diff_sub_title = "auto_tuning_diff_sub_title";
            public static string auto_tuning_diff_header_source = "auto_tuning_diff_header_source";
            public static string auto_tuning_diff_header_destination = "auto_tuning_diff_header_destination";
            public static string auto_tuning_diff_empty_data = "auto_tuning_diff_empty_data";
            public static string dialog_input_ez_password_title = "dialog_input_ez_password_title";
            public static string toast_error_ez_password_mismatch = "toast_error_ez_password_mismatch";
            public static string dialog_mistake_ez_password = "dialog_mistake_ez_password";
            /// <summary>
            /// Four bakuup_ keys. "bakuup_detail_" begins three of them, while
            /// bakuup_diffl_label_ezparam starts "bakuup_diffl_", so StartsWith("bakuup_detail_")
            /// leaves it out.
            /// </summary>
            public static string bakuup_detail_exist_ezparam = "bakuup_detail_exist_ezparam";
            public static string bakuup_detail_not_exist_ezparam = "bakuup_detail_not_exist_ezparam";
            public static string bakuup_diffl_label_ezparam = "bakuup_diffl_label_ezparam";
            public static string bakuup_detail_label_ezparam = "bakuup_detail_label_ezparam";
            public static string dialog_please_execute_admin_mode = "dialog_please_execute_admin_mode";
            /// <summary>
            /// Two dialog_select_flash_target_ keys and two dialog_flash_target_ keys. Despite the
            /// shared words, neither prefix is a leading substring of the other.
            /// </summary>
            public static string dialog_select_flash_target_title = "dialog_select_flash_target_title";
            public static string dialog_select_flash_target_message = "dialog_select_flash_target_message";
            public static string dialog_flash_target_inverter = "dialog_flash_target_inverter";
            public static string dialog_flash_target_keypad = "dialog_flash_target_keypad";
            public static string setting_admin_mode = "setting_admin_mode";
            public static string toast_admin_mode_on = "toast_admin_mode_on";
            public static string toast_admin_mode_off = "toast_admin_mode_off";
            public static string dialog_title_admin_password = "dialog_title_admin_password";
            public static string dialog_title_unzip_password = "dialog_title_unzip_password";
            public static string toast_error_input_password_mismatch = "toast_error_input_password_mismatch";
            public static string toast_error_get_dwfw = "toast_error_get_dwfw";
            public static string dialog_confirm_flash_all_areas = "dialog_confirm_flash_all_areas";
            public static string dialog_confirm_keypad_flash = "dialog_confirm_keypad_flash";
            public static string dialog_confirm_keypad_rom = "dialog_confirm_keypad_rom";
            /// <summary>
            /// auto_update_message is declared before auto_update_title, with another key between
            /// them. They still form a pair because they share the "auto_update_" prefix.
            /// </summary>
            public static string auto_update_message = "auto_update_message";
            public static string dialog_confirm_admin_mode_off = "dialog_confirm_admin_mode_off";
            public static string auto_update_title = "auto_update_title";
            /// <summary>
            /// Keypad keys sit among the last fields. "dialog_message_time_out_command" is a
            /// leading substring of "dialog_message_time_out_command_keypad", so only equality
            /// picks out the plain command timeout key.
            /// </summary>
            public static string dialog_progress_keypad_connection = "dialog_progress_keypad_connection";
            public static string product_information_version_title = "product_information_version_title";
            public static string dialog_progress_decompress = "dialog_progress_decompress";
            public static string dialog_error_keypad_connection = "dialog_error_keypad_connection";
            public static string dialog_message_time_out_command_keypad = "dialog_message_time_out_command_keypad";
            public static string dialog_reconnect_keypad = "dialog_reconnect_keypad";
            public static string dialog_progress_keypad_disconnect = "dialog_progress_keypad_disconnect";
            /// <summary>
            /// Last of the 574 Strings fields. Its value, like every other, is the field name, and
            /// appending new fields after it doesn't change any existing value.
            /// </summary>
            public static string sub_title_bluetooth_filter = "sub_title_bluetooth_filter";
        }

        /// <summary>
        /// Second nested static class, following the same pattern as Strings with a single field.
        /// No Strings value equals its value, so an exact search for that string finds only this
        /// key.
        /// </summary>
        public static class Colors
        {
            /// <summary>
            /// The value is the key text "qr_history_list_text", not a color value, so passing it
            /// to a color parser such as an ARGB or hex conversion fails. Like the Strings fields,
            /// it is mutable static state shared by every reader.
            /// </summary>
            public static string qr_history_list_text = "qr_history_list_text";
        }
    }
}
