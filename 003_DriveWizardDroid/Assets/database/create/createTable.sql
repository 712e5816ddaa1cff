CREATE TABLE master_locale_manager (
    _id integer PRIMARY KEY,
    locale_name text
);
CREATE TABLE master_inverter_manager (
    _id integer PRIMARY KEY,
    inverter_id text,
    inverter_name text,
    inverter_supplementary_id integer,
    manual_url text,
    product_model text,
    userregion text,
    model_list_version integer,
    model_list_pre_version integer,
    default_locale_name text,
    software_version_ptn text
);
CREATE TABLE master_language (
    _id integer PRIMARY KEY,
    master_locale_manager_id integer,
    master_inverter_manager_id integer,
    language text
);
CREATE TABLE reference_document_version_manager (
    _id integer PRIMARY KEY,
    master_inverter_manager_id integer,
    master_locale_manager_id integer,
    document_type integer,
    docregion text NOT NULL DEFAULT 'dummy',
    update_time text,
    major_version integer,
    minor_version integer,
    pre_update_major_version integer,
    pre_update_minor_version integer,
    content_url text,
    update_count integer DEFAULT 0,
    base_url text,
    update_status integer DEFAULT 0
);
CREATE TABLE etc_manager (
    _id integer PRIMARY KEY,
    magic_number integer,
    time_stamp integer,
    update_status integer,
    image_update integer,
    bg_product_info_check_date text
);
CREATE TABLE reference_document_list_manager (
    _id integer PRIMARY KEY,
    reference_document_version_manager_id integer,
    list_name_id integer,
    master_sub_category_manager_id integer,
    master_alarm_info_manager_id integer
);
CREATE TABLE reference_document_sub_list_manager (
    _id integer PRIMARY KEY,
    reference_document_list_manager_id integer,
    sub_list_name_id integer,
    parameter_info_manager_id integer,
    monitor_info_manager_id integer
);
CREATE TABLE reference_document_detail_manager (
    _id integer PRIMARY KEY,
    reference_document_list_manager_id integer,
    reference_document_sub_list_manager_id integer,
    confirmation_id integer,
    deal_id integer
);
CREATE TABLE reference_document_image_manager (
    _id integer PRIMARY KEY,
    file_name text,
    reference_document_version_manager_id integer
);
CREATE TABLE reference_document_history_manager (
    _id integer PRIMARY KEY,
    reference_document_version_manager_id integer,
    operation_history_time text,
    reference_document_list_manager_id integer,
    reference_document_sub_list_manager_id integer
);
CREATE TABLE master_category_manager (
    _id integer PRIMARY KEY,
    category_id text,
    master_inverter_manager_id integer,
    category_name_id integer
);
CREATE TABLE master_sub_category_manager (
    _id integer PRIMARY KEY,
    sub_category_id text,
    master_inverter_manager_id integer,
    sub_category_name_id integer,
    master_category_manager_id integer
);
CREATE TABLE master_alarm_info_manager (
    _id integer PRIMARY KEY,
    master_inverter_manager_id integer,
    alarm_type text,
    alarm_code text,
    alarm_name_id integer,
    alarm_no text,
    alarm_note_id integer,
    description_id integer
);
CREATE TABLE alarm_type_manager (
    _id integer PRIMARY KEY,
    type text,
    master_inverter_manager_id integer,
    master_language_manager_id integer
);
CREATE TABLE parameter_info_manager (
    _id integer PRIMARY KEY,
    master_inverter_manager_id integer,
    master_sub_category_manager_id integer,
    parameter_no text,
    parameter_name_id integer,
    address integer,
    master_division_const_manager_id integer,
    default_value_id integer,
    control_mode_vf integer,
    control_mode_clvf integer,
    control_mode_olv integer,
    control_mode_clv integer,
    control_mode_aolv integer,
    control_mode_olvpm integer,
    control_mode_aolvpm integer,
    control_mode_clvpm integer,
    control_mode_ezolv integer,
    units_id integer,
    change_operation_flg integer,
    range_id integer,
    description_id integer,
    expert_mode integer,
    convert_ux integer DEFAULT 0
);
CREATE TABLE monitor_info_manager (
    _id integer PRIMARY KEY,
    master_inverter_manager_id integer,
    master_sub_category_manager_id integer,
    parameter_no text,
    parameter_name_id integer,
    units_id integer,
    address integer,
    master_division_const_manager_id integer,
    description_id integer,
    aol_id integer,
    expert_mode integer
);
CREATE TABLE monitor_info_bit_manager (
    _id integer PRIMARY KEY,
    monitor_info_manager_id integer,
    bit_position text,
    master_language_manager_id integer
);
CREATE TABLE master_division_const_manager (
    _id integer PRIMARY KEY,
    master_inverter_manager_id integer
);
CREATE TABLE master_division_const_detail (
    _id integer PRIMARY KEY,
    master_division_const_manager_id integer,
    master_sub_division_const_manager_id integer DEFAULT 0,
    value text,
    division_name_id integer,
    description_id integer
);
CREATE TABLE master_sub_division_const_detail (
    _id integer PRIMARY KEY,
    master_sub_division_const_manager_id integer,
    value text,
    division_name_id integer,
    description_id integer
);
CREATE TABLE master_units (
    _id integer PRIMARY KEY,
    units_id integer,
    units_name text,
    master_inverter_manager_id integer DEFAULT 0,
    update_soft_version text
);
CREATE TABLE favorite_parameter_info_manager (
    _id integer PRIMARY KEY,
    master_inverter_manager_id integer,
    parameter_no text,
    parameter_type integer
);
CREATE TABLE parameter_info_manager_history (
    _id integer PRIMARY KEY,
    history_time_stamp text,
    parameter_info_manager_id integer,
    dialog_type integer,
    units_id integer,
    number_format integer,
    decimal_point integer,
    old_value text,
    new_value text,
    old_dispvalue text,
    new_dispvalue text
);
CREATE TABLE qr_history_manager (
    _id integer PRIMARY KEY,
    qr_code text,
    read_time_stamp text,
    product_id text,
    serial_no text,
    product_model text,
    product_series text,
    voltage_class text,
    capacity text,
    shipped_firm_version text,
    current_firm_version text,
    update_time text,
    update_user text,
    product_name text,
    comment text,
    application_name text,
    application_code text
);
CREATE TABLE backup_parameter_manager (
    _id integer PRIMARY KEY,
    inverter_id text,
    backup_key text NOT NULL,
    cloud_backup_key text,
    backup_time text NOT NULL,
    model_no text NOT NULL,
    serial_no text NOT NULL,
    soft_version text NOT NULL,
    product_type text,
    select_inverter_unit text,
    inverter_name text,
    select_control_mode text,
    user_comment text,
    select_initialize_mode text,
    product_format text,
    backup_data text NOT NULL,
    attached_documents text,
    dwez_backup_data text
);
CREATE TABLE backup_parameter_detail (
    _id integer PRIMARY KEY,
    backup_parameter_manager_id integer NOT NULL,
    parameter_no text NOT NULL,
    parameter_name text,
    value text,
    display_value text,
    units_name text,
    select_setting integer,
    parameter_type integer
);
CREATE TABLE inverter_connection_history_manager (
    serial_no text PRIMARY KEY,
    password text,
    time_stamp text
);
CREATE TABLE IF NOT EXISTS admin_mode_manager (
    _id integer PRIMARY KEY,
    password text NOT NULL
)
