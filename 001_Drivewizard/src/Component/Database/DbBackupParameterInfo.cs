/*
 * Keeps inverter parameter backups in a local SQLite database and reads them back. Each backup is
 * one row in backup_parameter_manager, and each of its parameters is a row in
 * backup_parameter_detail that points to the manager row through backup_parameter_manager_id =
 * _id. The methods that query the database open it with DbApi.OpenDatabase, build the SQL in a
 * StringBuilder and run it inside try/catch; an exception is logged and a fallback (empty list or
 * string, null, false or a partly filled model) is returned instead. InsertBackupParameterInfo
 * creates the backup key from a cloud key plus a per-device counter kept in preferences, and the
 * readers, updates and delete look records up by that key. DbBackupParameterInfoModel and its
 * nested Item carry the data between these methods and their callers.
 */
namespace DriveWizard.Component.Database
{
    using Utils = DriveWizard.Utils;

    /// <summary>
    /// バックアップしたパラメタ情報の取得、登録、削除を行うコンポーネント クラス。
    /// </summary>
    /// <remarks>
    /// スレッド安全ではありません。
    /// </remarks>
    public class DbBackupParameterInfo
    {
        /// <summary>
        /// ログタグを表わす文言。
        /// </summary>
        static readonly string logTag = typeof(DbBackupParameterInfo).Name;

        /// <summary>
        /// 添付資料の分割コード。
        /// </summary>
        public const string AttachedDocumentsSplitCode = ":";

        /// <summary>
        /// 未選択の設定。
        /// </summary>
        public const int NotSelectSetting = 0;

        /// <summary>
        /// 以前のクラウド上のバックアップキー。
        /// </summary>
        public const string DefaultCloudBackupKey = "0000000000";

        /// <summary>
        /// SQLにバインドする文字列値を取得する。(nullは空文字とする)
        /// </summary>
        /// <param name="value">文字列値</param>
        /// <returns>バインドする文字列値</returns>
        private static string ToSqlText(string value)
        {
            // Turns null into "" so bound text columns receive an empty string instead of NULL.
            // Any other value, including whitespace, passes through unchanged.
            return value ?? string.Empty;
        }

        /// <summary>
        /// バックアップしたパラメタ情報を一覧を取得する。
        /// </summary>
        /// <returns>バックアップしたパラメタ情報一覧を格納したCollection</returns>
        public static System.Collections.Generic.List<DbBackupParameterInfoModel> GetBackupParameterListInfo()
        {
            SQLiteDB db = DbApi.OpenDatabase();
            DbBackupParameterInfoModel dbBackupParameterInfoModel;
            // Created before the try block, so a failing query returns an empty list, or the rows
            // added before the failure, and never null.
            var retStrList = new System.Collections.Generic.List<DbBackupParameterInfoModel>();
            try
            {
                var sb = new System.Text.StringBuilder();
                // Only the 100 rows with the highest backup_time are returned, newest first. Older
                // backups beyond that are not listed.
                sb.Append(" select");
                sb.Append("     backup_key,");
                sb.Append("     cloud_backup_key,");
                sb.Append("     backup_time,");
                sb.Append("     model_no,");
                sb.Append("     serial_no,");
                sb.Append("     soft_version,");
                sb.Append("     product_format,");
                sb.Append("     select_inverter_unit,");
                sb.Append("     inverter_name,");
                sb.Append("     select_control_mode,");
                sb.Append("     select_initialize_mode,");
                sb.Append("     user_comment,");
                sb.Append("     attached_documents,");
                sb.Append("     backup_data,");
                sb.Append("     dwez_backup_data,");
                sb.Append("     inverter_id");
                sb.Append(" from");
                sb.Append("     backup_parameter_manager");
                sb.Append(" order by");
                sb.Append("     backup_time desc");
                sb.Append("     limit 100");

                // Each row is copied field by field into a new model. Detail rows are not read
                // here, so backupParameterList stays empty in every returned model;
                // GetBackupParameterInfo loads those rows per key.
                var result = db.Query<Data.VDbBackupParameterList>(sb.ToString());
                foreach (var row in result)
                {
                    // A fresh instance per row is needed. Reusing one object would make every list
                    // entry refer to the same, last-copied row.
                    dbBackupParameterInfoModel = new DbBackupParameterInfoModel();
                    dbBackupParameterInfoModel.backUpKey = row.backup_key;
                    dbBackupParameterInfoModel.cloudBackupKey = row.cloud_backup_key;
                    dbBackupParameterInfoModel.backupTime = row.backup_time;
                    dbBackupParameterInfoModel.modelNo = row.model_no;
                    dbBackupParameterInfoModel.serialNo = row.serial_no;
                    dbBackupParameterInfoModel.softVersion = row.soft_version;
                    dbBackupParameterInfoModel.productFormat = row.product_format;
                    dbBackupParameterInfoModel.selectInverterUnit = row.select_inverter_unit;
                    dbBackupParameterInfoModel.inverterName = row.inverter_name;
                    dbBackupParameterInfoModel.selectControlMode = row.select_control_mode;
                    dbBackupParameterInfoModel.selectInitializeMode = row.select_initialize_mode;
                    dbBackupParameterInfoModel.userComment = row.user_comment;
                    dbBackupParameterInfoModel.attachedDocuments = row.attached_documents;
                    dbBackupParameterInfoModel.backUpData = row.backup_data;
                    dbBackupParameterInfoModel.backUpDwezData = row.dwez_backup_data;
                    dbBackupParameterInfoModel.inverterId = row.inverter_id;
                    retStrList.Add(dbBackupParameterInfoModel);
                }
            }
            catch (System.Exception e)
            {
                // The error is only logged, so callers cannot tell a failed query from a table
                // with no backups.
                Utils.LogUtil.e(logTag, "GetBackupParameterListInfo()", e);
            }

            // String concatenation calls List.ToString, which yields the type name rather than the
            // entries.
            Utils.LogUtil.d(logTag,
                "GetBackupParameterListInfo End  dataList:" + retStrList);

            return retStrList;
        }

        /// <summary>
        /// バックアップデータのバージョンを取得する。
        /// </summary>
        /// <param name="backupKey">バックアップキー</param>
        /// <returns>バージョンを格納したDictionary</returns>
        /// <remarks>
        /// バージョンは"インバータID", "FLASH", "選択インバータ単位"で構成されている。
        /// </remarks>
        public static System.Collections.Generic.Dictionary<string, string> GetBackupDataVersion(string backupKey)
        {
            SQLiteDB db = DbApi.OpenDatabase();
            // Stays empty when the key matches no row or the query fails. Callers should check
            // that a key is present before indexing.
            var retStr = new System.Collections.Generic.Dictionary<string, string>();

            try
            {
                var sb = new System.Text.StringBuilder();
                sb.Append(" select");
                sb.Append("     inverter_id,");
                sb.Append("     soft_version,");
                sb.Append("     select_inverter_unit");
                sb.Append(" from");
                sb.Append("     backup_parameter_manager");
                sb.Append(" where");
                sb.Append("     backup_key = ?");

                // The backup key is bound as a parameter. A key matching nothing gives an empty
                // result, and the dictionary stays empty.
                var result = db.Query<Data.VDbBackupDataVersion>(sb.ToString(), backupKey);

                // Split separator: the FLASH entry is the part of soft_version before the first
                // dot.
                var tempArray = new[] { '.' };
                // Only the first row is used. The break also keeps a duplicate backup_key from
                // making Dictionary.Add throw on a second INVERTER_ID.
                foreach (var row in result)
                {
                    //インバータID
                    retStr.Add("INVERTER_ID", row.inverter_id);

                    //FLASH
                    var tempArrayStr = row.soft_version.Split(tempArray);
                    // Example: soft_version "1234.56" gives FLASH "1234". A version with no dot is
                    // kept whole, and a blank first segment gives "". If soft_version is null,
                    // Split throws; the catch then leaves a dictionary holding only INVERTER_ID.
                    retStr.Add("FLASH", string.IsNullOrWhiteSpace(tempArrayStr[0]) ? "" : tempArrayStr[0]);

                    //選択インバータ単位
                    retStr.Add("SELECT_INVERTER_UNIT", row.select_inverter_unit);
                    //1レコードのみ取得すればよいので、Breakする。
                    break;
                }
            }

            catch (System.Exception e)
            {
                // Any entries added before the failure remain in the returned dictionary.
                Utils.LogUtil.e(logTag, "GetBackupDataVersion()", e);
            }

            return retStr;

        }

        /// <summary>
        /// バックアップしたE2pRomデータを取得する。
        /// </summary>
        /// <param name="backupKey">バックアップキー</param>
        /// <returns>バックアップしたE2pRomデータ</returns>
        public static string GetBackupE2pRomData(string backupKey)
        {
            SQLiteDB db = DbApi.OpenDatabase();
            // Returned as "" when no row matches or the query fails, so callers cannot tell these
            // cases apart from stored empty data.
            string retStr = "";
            try
            {
                var sb = new System.Text.StringBuilder();
                sb.Append(" select");
                sb.Append("     backup_data");
                sb.Append(" from");
                sb.Append("     backup_parameter_manager backUpParameterMng");
                sb.Append(" where backUpParameterMng.backup_key = ?");

                // Only the first matching row's backup_data is taken; the break stops at it.
                var result = db.Query<Data.VDbBackupE2pRomData>(sb.ToString(), backupKey);
                foreach (var row in result)
                {
                    retStr = row.backup_data;
                    break;
                }
            }
            catch (System.Exception e)
            {
                Utils.LogUtil.e(logTag, "GetBackupE2pRomData()", e);
            }

            // The whole backup string is written to the debug log.
            Utils.LogUtil.d(logTag,
                "GetBackupE2pRomData End  e2pRomData:" + retStr);

            return retStr;
        }

        /// <summary>
        /// バックアップしたE2pRomEzデータを取得する。
        /// </summary>
        /// <param name="backupKey">バックアップキー</param>
        /// <returns>バックアップしたE2pRomEzデータ</returns>
        public static string GetBackupE2pRomEzData(string backupKey)
        {
            SQLiteDB db = DbApi.OpenDatabase();
            // Reads the same dwez_backup_data column as GetBackupE2pRomDwezData; only the log text
            // differs. Returns "" when nothing matches or on error.
            string retStr = "";
            try
            {
                var sb = new System.Text.StringBuilder();
                sb.Append(" select");
                sb.Append("     dwez_backup_data");
                sb.Append(" from");
                sb.Append("     backup_parameter_manager backUpParameterMng");
                sb.Append(" where backUpParameterMng.backup_key = ?");

                // The same result type as the E2pRom read, but only dwez_backup_data is copied
                // from it.
                var result = db.Query<Data.VDbBackupE2pRomData>(sb.ToString(), backupKey);
                foreach (var row in result)
                {
                    // The first matching row wins; the break ignores later rows with the same key.
                    retStr = row.dwez_backup_data;
                    break;
                }
            }
            catch (System.Exception e)
            {
                Utils.LogUtil.e(logTag, "GetBackupE2pRomEzData()", e);
            }

            Utils.LogUtil.d(logTag,
                "GetBackupE2pRomEzData End  e2pRomEzData:" + retStr);

            return retStr;
        }

        /// <summary>
        /// バックアップしたDwezE2pRomデータを取得する。
        /// </summary>
        /// <param name="backupKey">バックアップキー</param>
        /// <returns>バックアップしたE2pRomEzデータ</returns>
        public static string GetBackupE2pRomDwezData(string backupKey)
        {
            SQLiteDB db = DbApi.OpenDatabase();
            // Same behaviour as GetBackupE2pRomEzData: "" when no row matches or on error.
            string retStr = "";
            try
            {
                var sb = new System.Text.StringBuilder();
                sb.Append(" select");
                sb.Append("     dwez_backup_data");
                sb.Append(" from");
                sb.Append("     backup_parameter_manager backUpParameterMng");
                sb.Append(" where backUpParameterMng.backup_key = ?");

                var result = db.Query<Data.VDbBackupE2pRomData>(sb.ToString(), backupKey);
                foreach (var row in result)
                {
                    // Takes the first row's dwez_backup_data and stops.
                    retStr = row.dwez_backup_data;
                    break;
                }
            }
            catch (System.Exception e)
            {
                Utils.LogUtil.e(logTag, "GetBackupE2pRomDwezData()", e);
            }

            Utils.LogUtil.d(logTag,
                "GetBackupE2pRomDwezData End  e2pRomData:" + retStr);

            return retStr;
        }

        /// <summary>
        /// クラウドへのアップロード用バックアップデータを取得する。
        /// </summary>
        /// <param name="backupKey">バックアップキー</param>
        /// <returns>バックアップパラメタ情報</returns>
        /// <remarks>
        /// バックアップパラメタ情報モデルの以下の項目は、
        /// <param name="backupTime">バックアップ日時</param>
        /// XS（トランザクションＩＦから呼ばれる）で生成するので、処理しない。
        /// </remarks>
        public static DbBackupParameterInfoModel GetBackupUpLoadData(string backupKey)
        {
            SQLiteDB db = DbApi.OpenDatabase();
            // Created up front and returned even when the queries fail, so callers always get a
            // non-null model, possibly with only default fields.
            DbBackupParameterInfoModel dbBackupParameterInfoModel = new DbBackupParameterInfoModel();
            try
            {
                var sb = new System.Text.StringBuilder();
                sb.Append(" SELECT");
                sb.Append("     _id,");                                     //2:”_id”
                sb.Append("     model_no,");                                //3:"型式"
                sb.Append("     serial_no,");                               //4:"機器番号"
                sb.Append("     soft_version,");                            //5:"ソフトウエアNo."
                sb.Append("     product_format,");                          //6:"IEC規格"
                sb.Append("     select_inverter_unit,");                    //7:"単位系切替"
                sb.Append("     inverter_name,");                           //8:"機種名"
                sb.Append("     select_control_mode,");                     //9:"制御モード切替"
                sb.Append("     select_initialize_mode,");                  //10:"初期化モード切替"
                sb.Append("     user_comment,");                            //11:"コメント"
                sb.Append("     attached_documents,");                      //12:"添付資料"
                sb.Append("     backup_data,");                             //13:"バックアップデータ"
                sb.Append("     inverter_id");                              //14:"インバータID"
                sb.Append(" FROM");
                sb.Append("     backup_parameter_manager");
                sb.Append(" WHERE");
                sb.Append("     backup_key = ?");

                //バックアップパラメタ情報の取得
                var result = db.Query<Data.VDbBackupUpLoadData>(sb.ToString(), backupKey);
                // Stays -1 when no manager row has this key. The detail query below then filters
                // on id -1.
                int _id = -1;
                // Only the first row is copied. backupTime, backUpKey, cloudBackupKey and
                // backUpDwezData are not selected and keep their empty defaults.
                foreach (var row in result)
                {
                    _id = row._id;
                    dbBackupParameterInfoModel.modelNo = row.model_no;
                    dbBackupParameterInfoModel.serialNo = row.serial_no;
                    dbBackupParameterInfoModel.softVersion = row.soft_version;
                    dbBackupParameterInfoModel.productFormat = row.product_format;
                    dbBackupParameterInfoModel.selectInverterUnit = row.select_inverter_unit;
                    dbBackupParameterInfoModel.inverterName = row.inverter_name;
                    dbBackupParameterInfoModel.selectControlMode = row.select_control_mode;
                    dbBackupParameterInfoModel.selectInitializeMode = row.select_initialize_mode;
                    dbBackupParameterInfoModel.userComment = row.user_comment;
                    dbBackupParameterInfoModel.attachedDocuments = row.attached_documents;
                    dbBackupParameterInfoModel.backUpData = row.backup_data;
                    dbBackupParameterInfoModel.inverterId = row.inverter_id;
                    break;
                }

                //バックアップパラメタ詳細を取得
                sb = new System.Text.StringBuilder();
                sb.Append(" SELECT");
                sb.Append("     parameter_no,");
                sb.Append("     parameter_name,");
                sb.Append("     value,");
                sb.Append("     display_value, ");
                sb.Append("     units_name, ");
                sb.Append("     select_setting, ");
                sb.Append("     parameter_type ");
                sb.Append(" FROM");
                sb.Append("     backup_parameter_detail ");
                sb.Append(" WHERE");
                // Detail rows are linked to the manager row by the integer _id found above, which
                // is written directly into the SQL text.
                sb.Append("     backup_parameter_manager_id = " + _id);

                //バックアップパラメタ情報の取得
                var result2 = db.Query<Data.VDbBackupUpLoadDataDetail>(sb.ToString());

                // One Item per detail row, added in the order the query returns them.
                foreach (var row in result2)
                {
                    DbBackupParameterInfoModel.Item pramInfo = new DbBackupParameterInfoModel.Item();
                    pramInfo.parameterNo = row.parameter_no;
                    pramInfo.parameterName = row.parameter_name;
                    pramInfo.parameterValue = row.value;
                    pramInfo.parameterDisplayValue = row.display_value;
                    pramInfo.unitsName = row.units_name;
                    pramInfo.selectSetting = row.select_setting;
                    // The stored type is converted to int. A value that cannot be converted
                    // throws; the catch ends the loop, leaving only the items added so far.
                    pramInfo.parameterType = System.Convert.ToInt32(row.parameter_type);
                    //ユニットがない場合、パラメータ選択時の単位の選択設定値は実行表示値とする。
                    if (pramInfo.selectSetting == 1 &&
                        "".Equals(pramInfo.unitsName))
                    {
                        // With select_setting 1 and an empty unit, the display value becomes the
                        // value; for example, display "ON" with units "" gives value "ON". A null
                        // unitsName does not match "". InsertBackupParameterInfo stores
                        // select_setting 0, so rows it wrote never take this branch.
                        pramInfo.parameterValue = pramInfo.parameterDisplayValue;
                    }
                    // Every item handed out for upload is reset to unselected, whatever
                    // select_setting was stored.
                    pramInfo.selectSetting = Component.Database.DbBackupParameterInfo.NotSelectSetting;
                    dbBackupParameterInfoModel.backupParameterList.Add(pramInfo);
                }

            }
            catch (System.Exception e)
            {
                Utils.LogUtil.e(logTag, "GetBackupUpLoadData()", e);
            }

            Utils.LogUtil.d(logTag,
                "GetBackupUpLoadData End  dbBackupParameterInfoModel:" + dbBackupParameterInfoModel);

            // The debug log shows the model via its default ToString.
            return dbBackupParameterInfoModel;
        }

        /// <summary>
        /// パラメタNoからパラメタ名を取得。(日本語のデータベースからパラメタ名を取得する。）
        /// </summary>
        /// <param name="parameterNo">パラメタNo</param>
        /// <param name="parameterType">パラメタ表示タイプ</param>
        /// <returns>パラメタ名</returns>
        public static string GetParameterName(string parameterNo, int parameterType)
        {
            SQLiteDB db = DbApi.OpenDatabase();
            // Unlike the other getters, this returns null, not "", when nothing matches or the
            // query fails.
            string retStr = null;

            try
            {
                var sb = new System.Text.StringBuilder();
                sb.Append(" select");
                sb.Append("     mstLangParameter.language parameterName");
                sb.Append(" from");

                // Monitor parameters are looked up in monitor_info_manager and all other types in
                // parameter_info_manager. Both are aliased paramInfoMng so the rest of the query
                // is shared.
                if (parameterType == Component.Database.DbConstantInfo.ParameterType.MonitorParameter)
                {
                    sb.Append(" monitor_info_manager paramInfoMng");
                }
                else
                {
                    sb.Append(" parameter_info_manager paramInfoMng");
                }

                sb.Append("     inner join");
                sb.Append("         master_language mstLangParameter");
                // The name text comes from master_language, joined through parameter_name_id.
                sb.Append("     on  paramInfoMng.parameter_name_id = mstLangParameter._id");
                sb.Append(" where");
                // Limits the lookup to the currently connected inverter's master row, using the
                // same GetSrgKey value as CreateBackupParamModel.
                sb.Append(
                    "         paramInfoMng.master_inverter_manager_id = " +
                    Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetSrgKey());
                sb.Append("     and ");
                sb.Append("         lower(paramInfoMng.parameter_no) = ?");

                // Both sides are lower-cased, so "A1-02" matches a stored "a1-02". A null
                // parameterNo throws inside the try, and the method returns null.
                var result = db.Query<Data.VDbBackupParameterName>(sb.ToString(), parameterNo.ToLower());

                // There is no break, so if several rows match, the last one returned wins.
                foreach (var row in result)
                {
                    retStr = row.parameterName;
                }
            }
            catch (System.Exception e)
            {
                Utils.LogUtil.e(logTag, "GetParameterName()", e);
            }

            Utils.LogUtil.d(logTag,
                "GetParameterName End  retStr:" + retStr);

            return retStr;
        }

        /// <summary>
        /// バックアップしたパラメタ情報を取得する。(ファイル選択画面用)
        /// </summary>
        /// <param name="backupKey">バックアップキー</param>
        /// <param name="isMonitorParameter">モニタパラメータ 取得なら true</param>
        /// <returns>バックアップしたパラメタ情報</returns>
        public static DbBackupParameterInfoModel GetBackupParameterInfo(string backupKey, bool isMonitorParameter)
        {
            SQLiteDB db = DbApi.OpenDatabase();
            // The model returned on success. On an empty result it holds an empty
            // backupParameterList.
            DbBackupParameterInfoModel dbBackupParameterInfoModel = new DbBackupParameterInfoModel();

            try
            {
                var sb = new System.Text.StringBuilder();

                int parameterType;

                // The flag picks which parameter_type value the detail rows must have, so monitor
                // and ordinary parameters come back separately.
                if (isMonitorParameter)
                {
                    parameterType = DbConstantInfo.ParameterType.MonitorParameter;
                }
                else
                {
                    parameterType = DbConstantInfo.ParameterType.Parameter;
                }
                sb.Append(" SELECT");
                sb.Append("     backUpParameterDetail.parameter_no,");
                sb.Append("     backUpParameterDetail.parameter_name,");
                sb.Append("     backUpParameterDetail.value,");
                sb.Append("     backUpParameterDetail.display_value,");
                sb.Append("     backUpParameterDetail.units_name,");
                sb.Append("     backUpParameterDetail.parameter_type");
                sb.Append(" FROM");
                // Implicit join: manager rows are matched to their detail rows by _id, then
                // filtered by key and type.
                sb.Append("     backup_parameter_manager backupParameterManager, backup_parameter_detail backUpParameterDetail");
                sb.Append(" WHERE");
                sb.Append("     backupParameterManager.backup_key = ?");
                sb.Append(" AND");
                sb.Append("     backUpParameterDetail.backup_parameter_manager_id = backupParameterManager._id");
                sb.Append(" AND");
                // An int constant, concatenated into the SQL; only the backup key is bound.
                sb.Append("     backUpParameterDetail.parameter_type = " + parameterType);

                //バックアップパラメタ情報の取得
                var result = db.Query<Data.VDbBackupParameterInfo>(sb.ToString(), backupKey);

                // select_setting is not read, so items keep the Item default of NotSelectSetting.
                foreach (var row in result)
                {
                    DbBackupParameterInfoModel.Item pramInfo = new DbBackupParameterInfoModel.Item();
                    pramInfo.parameterNo = row.parameter_no;
                    pramInfo.parameterName = row.parameter_name;
                    pramInfo.parameterValue = row.value;
                    pramInfo.parameterDisplayValue = row.display_value;
                    pramInfo.unitsName = row.units_name;
                    pramInfo.parameterType = row.parameter_type;
                    dbBackupParameterInfoModel.backupParameterList.Add(pramInfo);
                }
            }
            catch (System.Exception e)
            {
                Utils.LogUtil.e(logTag, "GetBackupParameterInfo()", e);
                // Unlike the other readers, failure returns null. Callers can tell an error (null)
                // from an empty backup (empty list).
                dbBackupParameterInfoModel = null;
            }

            Utils.LogUtil.d(logTag,
                "GetBackupParameterInfo End  dbBackupParameterInfoModel:" + dbBackupParameterInfoModel);

            // Logged and returned; on failure the log shows an empty value for the null model.
            return dbBackupParameterInfoModel;
        }

        /// <summary>
        /// バックアップパラメタ情報を登録する。
        /// </summary>
        /// <param name="model">/ バックアップしたパラメタ情報</param>
        /// <returns>
        /// true :成功
        /// false:失敗
        /// </returns>
        public static bool InsertBackupParameterInfo(DbBackupParameterInfoModel model)
        {
            // Stays false unless the block below runs to the end without an exception.
            bool blRet = false;
            SQLiteDB db = DbApi.OpenDatabase();
            // The transaction opens before the try. EndTransaction in the finally block always
            // runs, and SetTransactionSuccessful is reached only if every insert succeeded.
            db.BeginTransaction();
            // Holds the new manager _id and doubles as the success flag: the catch sets it to -1.
            long insertResult;
            try
            {
                // Platform preferences resolved through Xamarin.Forms DependencyService; they hold
                // the per-device backup counter.
                var iDriveWizardGlobalPreferences = Xamarin.Forms.DependencyService.Get<DriveWizard.DependencyServices.IPreference>();
                //  バックアップキー文字列を取得(自身の端末（インバータ単位でも可）で独自にカウントする int->文字列10桁(0埋め))
                int backUpInternalKey = iDriveWizardGlobalPreferences.GetBackUpInternalKey();

                // Counter 42 becomes "0000000042". A non-negative int has at most ten digits, so
                // such a counter always gives exactly ten characters.
                string backUpInternalKeyString = backUpInternalKey.ToString().PadLeft(10, '0');

                DriveWizard.Utils.LogUtil.d( logTag,
                    "InsertBackupParameterInfo() [GetBackUpInternalKey]" + backUpInternalKey );

                insertResult = db.GetMaxPrimaryKey("backup_parameter_manager");
                // The id is chosen as current maximum plus one before inserting, so the detail
                // rows below can refer to it without reading the new row back.
                insertResult++;

                //データ登録クエリを作成
                var sb = new System.Text.StringBuilder();
                var args = new System.Collections.Generic.List<object>();
                sb.Append(" INSERT INTO");
                sb.Append("     backup_parameter_manager(");
                sb.Append("     _id,");
                sb.Append("     inverter_id,");
                sb.Append("     backup_key,");
                sb.Append("     cloud_backup_key,");
                sb.Append("     backup_time,");
                sb.Append("     model_no,");
                sb.Append("     serial_no,");
                sb.Append("     soft_version,");
                sb.Append("     product_format,");
                sb.Append("     select_inverter_unit,");
                sb.Append("     inverter_name,");
                sb.Append("     select_control_mode,");
                sb.Append("     select_initialize_mode,");
                sb.Append("     user_comment,");
                sb.Append("     attached_documents,");
                sb.Append("     backup_data,");
                sb.Append("     dwez_backup_data");
                sb.Append("     )");
                sb.Append(" values");
                sb.Append("     (");
                // The id is written as a quoted literal. The remaining values are bound with ? and
                // must be added to args in the same order as the column list.
                sb.Append("     '" + insertResult + "' ,");
                sb.Append("     ? ,");
                // First bound value. An empty inverterId is stored as "", and null also becomes
                // "".
                args.Add(ToSqlText(model.inverterId));
                string backUpKey;
                string cloudBackUpKey;
                string backupTime;
                string modelNo;
                string serialNo;
                string softVersion;
                string productFormat;
                string selectInverterUnit;
                string inverterName;
                string selectControlMode;
                string selectInitializeMode;
                string userComment;
                string attachedDocuments;
                string backUpData;
                string backUpDwezData;
                int selectSetting;
                string parameterValue;
                string parameterDisplayValue;
                string unitsName;
                // Reassigned from each item inside the loop.
                var parameterType = 0;

                // A whitespace-only cloud key counts as missing. The model's cloudBackupKey is
                // then overwritten with the default prefix, and the caller sees that change.
                if (string.IsNullOrWhiteSpace(model.cloudBackupKey))
                {
                    backUpKey = DefaultCloudBackupKey + backUpInternalKeyString;
                    model.cloudBackupKey = DefaultCloudBackupKey;
                    cloudBackUpKey = model.cloudBackupKey;
                }
                else 
                {
                    // Example: cloud key "ABC" and counter 3 give backup key "ABC0000000003".
                    backUpKey = model.cloudBackupKey + backUpInternalKeyString;
                    cloudBackUpKey = model.cloudBackupKey;
                }
                // Written back before any SQL runs, so the caller's model carries the new key even
                // if the insert later fails.
                model.backUpKey = backUpKey;

                backupTime = model.backupTime;
                modelNo = model.modelNo;
                serialNo = model.serialNo;
                softVersion = model.softVersion;
                productFormat = model.productFormat;
                selectInverterUnit = model.selectInverterUnit;
                inverterName = model.inverterName;
                selectControlMode = model.selectControlMode;
                selectInitializeMode = model.selectInitializeMode;
                userComment = model.userComment;
                attachedDocuments = model.attachedDocuments;
                // Empty or whitespace backup data is stored as the literal text "dummy", so
                // backup_data is never blank for rows written here.
                if (string.IsNullOrWhiteSpace(model.backUpData))
                {
                    backUpData = "dummy";
                }
                else
                {
                    backUpData = model.backUpData;
                }
                // Stored as given. ToSqlText turns null into "".
                backUpDwezData = model.backUpDwezData;

                //登録用バックアップキー文字列にバックアップキー文字列をバインドする
                sb.Append("     ? ,");
                // The next fifteen values follow the column order from backup_key to
                // dwez_backup_data. Changing a column means changing both the SQL and args at the
                // same position.
                args.Add(ToSqlText(backUpKey));
                sb.Append("     ? ,");
                args.Add(ToSqlText(cloudBackUpKey));

                //バックアップ日時文字列をバインドする
                sb.Append("     ? ,");
                args.Add(ToSqlText(backupTime));

                //型式文字列をバインドする
                sb.Append("     ? ,");
                args.Add(ToSqlText(modelNo));


                //機器番号文字列をバインドする
                sb.Append("     ? ,");
                args.Add(ToSqlText(serialNo));
                //ソフトウエアバージョン文字列をバインドする
                sb.Append("     ? ,");
                args.Add(ToSqlText(softVersion));
                //IEC規格文字列をバインドする
                sb.Append("     ? ,");
                args.Add(ToSqlText(productFormat));
                //単位系切替設定文字列をバインドする
                sb.Append("     ? ,");
                args.Add(ToSqlText(selectInverterUnit));
                //機種名文字列をバインドする
                sb.Append("     ? ,");
                args.Add(ToSqlText(inverterName));
                //制御モード文字列をバインドする
                sb.Append("     ? ,");
                args.Add(ToSqlText(selectControlMode));
                //初期化モード文字列をバインドする
                sb.Append("     ? ,");
                args.Add(ToSqlText(selectInitializeMode));
                //コメント文字列をバインドする
                sb.Append("     ? ,");
                args.Add(ToSqlText(userComment));
                //添付資料文字列をバインドする
                sb.Append("     ? ,");
                args.Add(ToSqlText(attachedDocuments));
                // Second to last: backup_data, then dwez_backup_data, matching the last two
                // columns.
                sb.Append("     ?  ,");
                args.Add(ToSqlText(backUpData));
                sb.Append("     ?");
                args.Add(ToSqlText(backUpDwezData));
                sb.Append("     )");

                //バックアップパラメタ情報のデータ登録を実施
                db.ExecSQL(sb.ToString(), args.ToArray());

                // The counter is advanced as soon as the manager row is written. If a detail
                // insert then throws, the preference is not reset, so that counter value is not
                // reused.
                iDriveWizardGlobalPreferences.PutBackUpInternalKey( backUpInternalKey + 1 );

                // The password parameters are handled specially only when the inverter has
                // fixed-id information and its password parameter number is not blank.
                var fixedParamPassword = string.Empty;
                var enableFixedParamPassword = false;
                if (null != Drivewizard.Application.InverterInformation.GetInstance().GetFixedId() )
                {
                    fixedParamPassword = Drivewizard.Application.InverterInformation.GetInstance().GetFixedId().GetPassword();
                    if(!string.IsNullOrWhiteSpace( fixedParamPassword) )
                    {
                        enableFixedParamPassword = true;
                    }
                }

                //バックアップパラメタ情報モデルが保持するパラメータ情報を1つずつ登録を実施
                foreach (var item in model.backupParameterList)
                {
                    // Parameter number and name are stored as they are in both branches below.
                    var parameterNo = item.parameterNo;
                    var parameterName = item.parameterName;
                    // The two branches differ in two ways. This one writes "0" for the password
                    // parameters. When there is no unit, it copies the display value without
                    // trimming it, while the other branch trims.
                    if(enableFixedParamPassword)
                    {
                        // Compared case-insensitively against both the password and
                        // password-setting parameter numbers. For a match, value and display value
                        // are both stored as "0" instead of what the item holds. A null
                        // parameterNo throws and fails the whole insert.
                        if( fixedParamPassword.ToLower().Equals(item.parameterNo.ToLower())||
                            Drivewizard.Application.InverterInformation.GetInstance().GetFixedId().GetPasswordSetting().ToLower().Equals(item.parameterNo.ToLower())) 
                        {
                            parameterValue = "0";
                            parameterDisplayValue = "0";
                        }
                        else 
                        {
                            // Settings 0 and 4 derive the stored value from the display text. A
                            // blank parameterValue still stores "0", whatever the display text is.
                            if(DbBackupParameterInfo.NotSelectSetting == item.selectSetting ||
                                 4 == item.selectSetting)
                            {
                                if (string.IsNullOrWhiteSpace(item.parameterValue))
                                {
                                    parameterValue = "0";
                                }
                                else if (string.IsNullOrWhiteSpace(item.unitsName))
                                {
                                    // No unit: the display value is copied as is, untrimmed.
                                    parameterValue = item.parameterDisplayValue;
                                }
                                else
                                {
                                    // Example: display "60.00 Hz" with units "Hz" becomes "60.00 "
                                    // and, after Trim, "60.00". Replace removes every occurrence
                                    // of the unit text.
                                    parameterValue = item.parameterDisplayValue.Replace(item.unitsName, "").Trim();
                                }

                                //パラメタ表示値
                                parameterDisplayValue = string.IsNullOrWhiteSpace(item.parameterDisplayValue)
                                    ? "0"
                                    : item.parameterDisplayValue;

                            }
                            else 
                            {
                                // Setting 1 overwrites the caller's item.parameterValue with its
                                // display value. Other settings, such as 2 or 3, keep
                                // parameterValue unchanged.
                                if( 1 == item.selectSetting ) 
                                {
                                    //実表示値
                                    item.parameterValue = item.parameterDisplayValue;
                                }

                                //パラメタ値
                                parameterValue = string.IsNullOrWhiteSpace(item.parameterValue)
                                    ? "0"
                                    : item.parameterValue;

                                //パラメタ表示値
                                parameterDisplayValue = string.IsNullOrWhiteSpace(item.parameterDisplayValue)
                                    ? "0"
                                    : item.parameterDisplayValue;
                            }
                        }

                        //単位
                        unitsName = string.IsNullOrWhiteSpace(item.unitsName)
                            ? string.Empty
                            : item.unitsName;

                        // The caller's item is reset to unselected, and that 0 is what goes into
                        // select_setting.
                        item.selectSetting = Component.Database.DbBackupParameterInfo.NotSelectSetting;
                        selectSetting = item.selectSetting;
                        // Copied unchanged into the parameter_type column.
                        parameterType = item.parameterType;

                    }
                    else
                    {
                        // Same rules as the password branch for settings 0 and 4, except that the
                        // no-unit case trims the display value.
                        if (DbBackupParameterInfo.NotSelectSetting == item.selectSetting ||
                                 4 == item.selectSetting)
                        {
                            //パラメタ値
                            if (string.IsNullOrWhiteSpace(item.parameterValue))
                            {
                                // A blank value stores "0", whatever the display text holds.
                                parameterValue = "0";
                            }
                            else if (string.IsNullOrWhiteSpace(item.unitsName))
                            {
                                // Example: display " 12 " with no unit stores "12".
                                parameterValue = item.parameterDisplayValue.Trim();
                            }
                            else
                            {
                                // Example: display "5.0 A" with units "A" stores "5.0".
                                parameterValue = item.parameterDisplayValue.Replace(item.unitsName, "").Trim();
                            }

                            //パラメタ表示値
                            parameterDisplayValue = string.IsNullOrWhiteSpace(item.parameterDisplayValue)
                                ? "0"
                                : item.parameterDisplayValue;

                        }
                        else
                        {
                            // Setting 1 copies the display value into the caller's item before the
                            // blank check below.
                            if (1 == item.selectSetting)
                            {
                                //実表示値
                                item.parameterValue = item.parameterDisplayValue;
                            }

                            //パラメタ値
                            parameterValue = string.IsNullOrWhiteSpace(item.parameterValue)
                                ? "0"
                                : item.parameterValue;

                            //パラメタ表示値
                            parameterDisplayValue = string.IsNullOrWhiteSpace(item.parameterDisplayValue)
                                ? "0"
                                : item.parameterDisplayValue;
                        }

                        //単位
                        unitsName = string.IsNullOrWhiteSpace(item.unitsName)
                            ? string.Empty
                            : item.unitsName;

                        // As in the other branch, the caller's item is left unselected and the
                        // stored select_setting is 0.
                        item.selectSetting = Component.Database.DbBackupParameterInfo.NotSelectSetting;
                        selectSetting = item.selectSetting;
                        // Copied as is, like the other branch.
                        parameterType = item.parameterType;

                    }

                    // One INSERT per item. The manager id and the two int columns are written into
                    // the SQL text, and the five text values are bound.
                    sb = new System.Text.StringBuilder();
                    sb.Append(" INSERT INTO backup_parameter_detail(");
                    sb.Append("     backup_parameter_manager_id,");
                    sb.Append("     parameter_no,");
                    sb.Append("     parameter_name,");
                    sb.Append("     value,");
                    sb.Append("     display_value,");
                    sb.Append("     units_name,");
                    sb.Append("     select_setting,");
                    sb.Append("     parameter_type");
                    sb.Append(" )");
                    sb.Append(" values");
                    sb.Append("     (");
                    // Ties the detail row to the manager row inserted above.
                    sb.Append("     " + insertResult + " ,");
                    sb.Append("     ? ,");
                    sb.Append("     ? ,");
                    sb.Append("     ? ,");
                    sb.Append("     ? ,");
                    sb.Append("     ? ,");
                    // Always 0 here, because both branches reset selectSetting before this point.
                    sb.Append("     " + selectSetting + " ,");
                    sb.Append("     " + parameterType + " ");
                    sb.Append("     )");

                    //バックアップパラメタ詳細情報のデータ登録を実施
                    db.ExecSQL(sb.ToString(),
                        ToSqlText(parameterNo),
                        ToSqlText(parameterName),
                        ToSqlText(parameterValue),
                        ToSqlText(parameterDisplayValue),
                        ToSqlText(unitsName));

                }

                // Reached only after the manager row and every detail row are inserted. An empty
                // backupParameterList still commits the manager row alone.
                db.SetTransactionSuccessful();
            }
            catch (System.Exception e)
            {
                Utils.LogUtil.e(logTag, "InsertBackupParameterInfo()", e);
                // Marks failure; the check after the finally block turns it into false.
                insertResult = -1;
            }
            finally
            {
                // Runs on success and failure alike. Without SetTransactionSuccessful the inserts
                // are not kept.
                db.EndTransaction();
            }

            // Any id other than -1 means the block finished, so true is returned.
            if (insertResult != -1)
            {
                blRet = true;
            }

            Utils.LogUtil.d(logTag,
                "InsertBackupParameterInfo End  result:" + blRet);

            return blRet;
        }

        /// <summary>
        /// パラメタのユーザーコメントを更新する。
        /// </summary>
        /// <param name="backupKey">バックアップキー</param>
        /// <param name="comment">ユーザーコメント</param>
        /// <returns>
        /// true :成功
        /// false:失敗
        /// </returns>
        public static bool UpdateUserComment(string backupKey, string comment)
        {
            SQLiteDB db = DbApi.OpenDatabase();
            // Opens a transaction around the single update, closed in the finally block.
            db.BeginTransaction();
            long result;
            try
            {
                var sb = new System.Text.StringBuilder();
                sb.Append("UPDATE backup_parameter_manager SET user_comment = ? WHERE backup_key=?");
                // The new comment and the key are both bound; a null comment is stored as "".
                result = db.ExecSQL(sb.ToString(), ToSqlText(comment), ToSqlText(backupKey));
                db.SetTransactionSuccessful();
            }
            catch (System.Exception e)
            {
                Utils.LogUtil.e(logTag, "UpdateUserComment()", e);
                // -1 flags the failure for the return value.
                result = -1;
            }
            finally
            {
                db.EndTransaction();
            }

            Utils.LogUtil.d(logTag, "UpdateUserComment End  result:" + result);
            // Success means no exception and an ExecSQL result other than -1. A key that matches
            // no row is not treated as failure here.
            return result != -1;
        }

        /// <summary>
        /// 添付資料を更新する。
        /// </summary>
        /// <param name="backupKey">バックアップキー</param>
        /// <param name="path">ファイルパス</param>
        /// <returns>
        /// true :成功
        /// false:失敗
        /// </returns>
        public static bool UpdateAttachedDocuments(string backupKey, string[] path)
        {
            SQLiteDB db = DbApi.OpenDatabase();
            // The paths are joined after the transaction is opened and before the try block.
            db.BeginTransaction();
            var attachedDocuments = "";
            // Null entries count as "", and each entry after the first is preceded by the
            // separator. Example: {"a.pdf", null, "b.jpg"} gives "a.pdf::b.jpg"; an empty array
            // gives "".
            for (var i = 0; i < path.Length; i++)
            {
                string tmpPath = path[i];
                if (tmpPath == null)
                {
                    tmpPath = "";
                }

                if (i > 0)
                {
                    attachedDocuments = attachedDocuments + AttachedDocumentsSplitCode;
                }

                attachedDocuments = attachedDocuments + tmpPath;

            }

            long result;
            try
            {
                var sb = new System.Text.StringBuilder();
                sb.Append("UPDATE backup_parameter_manager SET attached_documents=? WHERE backup_key=?");

                // The joined string is never null, so only the key goes through ToSqlText.
                result = db.ExecSQL(sb.ToString(), attachedDocuments, ToSqlText(backupKey));
                db.SetTransactionSuccessful();
            }
            catch (System.Exception e)
            {
                Utils.LogUtil.e(logTag, "UpdateAttachedDocuments()", e);
                // Flags failure for the return value.
                result = -1;
            }
            finally
            {
                db.EndTransaction();
            }

            Utils.LogUtil.d(logTag,
                "UpdateAttachedDocuments End  result:" + result);

            // True unless an exception occurred or ExecSQL returned -1, even when no row matched
            // the key.
            return result != -1;
        }

        /// <summary>
        /// バックアップしたパラメタ情報を削除する。
        /// </summary>
        /// <param name="backupKey">バックアップキー</param>
        /// <returns>
        /// true :成功
        /// false:失敗
        /// </returns>
        public static bool DeleteBackupParameterInfo(string backupKey)
        {
            SQLiteDB db = DbApi.OpenDatabase();
            // Both deletes share one transaction, so either both are kept or neither is.
            db.BeginTransaction();
            long delAllResult;
            try
            {

                var sb = new System.Text.StringBuilder();

                //先に子テーブルのデータを削除
                sb.Append(
                    "DELETE FROM backup_parameter_detail WHERE backup_parameter_manager_id =");
                // Detail rows are deleted first because the subquery needs the manager row to
                // still exist to find its _id. Deleting the parent first would leave its detail
                // rows behind.
                sb.Append(
                    "(select _id from backup_parameter_manager where backup_key = ? )");


                //バックアップパラメタ詳細情報のデータ削除を実施
                //把握パラメータ情報を削除
                delAllResult = db.ExecSQL(sb.ToString(), ToSqlText(backupKey));

                //親テーブルのデータを削除
                sb = new System.Text.StringBuilder();
                // The parent row is removed once its children are gone.
                sb.Append(
                    "DELETE FROM backup_parameter_manager WHERE backup_key = ?");

                //把握パラメータ情報を削除
                delAllResult = db.ExecSQL(sb.ToString(), ToSqlText(backupKey));

                // Marked successful only after both deletes have run.
                db.SetTransactionSuccessful();

            }
            catch (System.Exception e)
            {
                Utils.LogUtil.e(logTag, "DeleteBackupParameterInfo()", e);
                // Overrides the last ExecSQL result so the method returns false.
                delAllResult = -1;
            }
            finally
            {
                db.EndTransaction();
            }

            Utils.LogUtil.d(logTag,
                "DeleteBackupParameterInfo End  result:" + delAllResult);

            // Success depends only on the absence of an exception (or -1 from ExecSQL). Deleting
            // an unknown key returns true.
            return delAllResult != -1;
        }

        /// <summary>
        /// バックアップするモデルを作成する
        /// </summary>
        /// <returns>バックアップパラメタ情報</returns>
        public static DbBackupParameterInfoModel CreateBackupParamModel()
        {
            DbBackupParameterInfoModel dbBackupParameterInfoModel = new DbBackupParameterInfoModel();
            // Opened after the model is created. The inverter id below is read from the live
            // inverter information before the query runs.
            SQLiteDB db = DbApi.OpenDatabase();

            //インバータIDをセット。
            dbBackupParameterInfoModel.inverterId = Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetInverterId();

            // Only modelNo and serialNo come from this block. Every other field keeps its default
            // for the caller to fill before InsertBackupParameterInfo.
            try
            {
                var sb = new System.Text.StringBuilder();
                sb.Append(" select");
                sb.Append("     inverter_name");
                sb.Append(" from");
                sb.Append("     master_inverter_manager");
                sb.Append(" where");
                // Uses the same GetSrgKey value as GetParameterName to find the connected
                // inverter's master row; limit 1 allows at most one pass of the loop.
                sb.Append("     _id = " + Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetSrgKey());
                sb.Append("     limit 1");

                // When no master row matches, the loop does not run, and modelNo and serialNo stay
                // empty.
                var result = db.Query<Data.VDbBackupParamInfo>(sb.ToString());

                foreach (var row in result)
                {
                    // modelNo is taken from the master table's inverter_name column. The serial
                    // number comes from the live inverter information, not from the database.
                    dbBackupParameterInfoModel.modelNo = row.inverter_name; //型式
                    dbBackupParameterInfoModel.serialNo = Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetSerialNo(); //機器番号
                }
            }
            catch (System.Exception e)
            {
                // Only the query part is covered. inverterId has already been set before the try
                // block.
                Utils.LogUtil.e(logTag, "CreateBackupParamModel()", e);
            }

            Utils.LogUtil.d(logTag, "CreateBackupParamModel End  model:" + dbBackupParameterInfoModel);

            return (dbBackupParameterInfoModel);
        }
    }


    /// <summary>
    /// バックアップしたパラメタ情報を格納したモデルのクラス。
    /// </summary>
    public class DbBackupParameterInfoModel
    {
        /// <summary>
        /// 戻り値は「オブジェクト」
        /// </summary>
        /// <returns>Object</returns>
        public virtual DbBackupParameterInfoModel Clone()
        {
            // MemberwiseClone is shallow: the clone shares the same backupParameterList, so adding
            // or changing items through one is seen through the other.
            return (DbBackupParameterInfoModel) this.MemberwiseClone();
        }

        /// <summary>
        /// 認証定数 Return(戻り値は「0」)
        /// </summary>
        /// <returns>戻り値</returns>
        public virtual int DescribeContents()
        {
            // Always returns 0; the method reads no state.
            return 0;
        }

        /// <summary>
        /// 機器番号
        /// </summary>
        /// <param name="serialNo">機器番号</param>
        public virtual void SetSerialNo(string serialNo)
        {
            // Same effect as assigning the public serialNo field directly.
            this.serialNo = serialNo;
        }

        /// <summary>
        /// インバータID
        /// </summary>
        public string inverterId = string.Empty;

        /// <summary>
        /// バックアップ日時
        /// </summary>
        public string backupTime = string.Empty;

        /// <summary>
        /// バックアップキー
        /// </summary>
        public string backUpKey = string.Empty;

        /// <summary>
        /// クラウドバックアップキー
        /// </summary>
        public string cloudBackupKey = string.Empty;

        /// <summary>
        /// 型式
        /// </summary>
        public string modelNo = string.Empty;

        /// <summary>
        /// 機器番号
        /// </summary>
        public string serialNo = string.Empty;

        /// <summary>
        /// ソフトウエアバージョン
        /// </summary>
        public string softVersion = string.Empty;

        /// <summary>
        /// IEC規格
        /// </summary>
        public string productFormat = string.Empty;

        /// <summary>
        /// 単位系切替設定
        /// </summary>
        public string selectInverterUnit = string.Empty;

        /// <summary>
        /// 機種名
        /// </summary>
        public string inverterName = string.Empty;

        /// <summary>
        /// 制御モード切替設定
        /// </summary>
        public string selectControlMode = string.Empty;

        /// <summary>
        /// 初期化モード切替設定
        /// </summary>
        public string selectInitializeMode = string.Empty;

        /// <summary>
        /// コメント
        /// </summary>
        public string userComment = string.Empty;

        /// <summary>
        /// 添付資料
        /// </summary>
        public string attachedDocuments = string.Empty;

        /// <summary>
        /// パラメータバックアップデータ
        /// </summary>
        public string backUpData = string.Empty;

        /// <summary>
        /// DWEZバックアップデータ
        /// </summary>
        public string backUpDwezData = string.Empty;

        /// <summary>
        /// バックアップパラメタ情報リスト
        /// </summary>
        public System.Collections.Generic.List<Item> backupParameterList = new System.Collections.Generic.List<Item>();

        /// <summary>
        /// バックアップしたパラメタ情報を格納したアイテム。
        /// </summary>
        public class Item
        {
            /// <summary>
            /// 戻り値は「オブジェクト」
            /// </summary>
            /// <returns>オブジェクト</returns>
            public virtual Item Clone()
            {
                // Shallow copy: strings are immutable, but attributeData is the same object in
                // both copies.
                return (Item) this.MemberwiseClone();
            }

            /// <summary>
            /// 認証定数 Return(戻り値は「0」)
            /// </summary>
            /// <returns>戻り値</returns>
            public virtual int DescribeContents()
            {
                // Returns 0 regardless of the item's contents.
                return 0;
            }

            /// <summary>
            /// パラメータ番号
            /// </summary>
            public string parameterNo = string.Empty;

            /// <summary>
            /// パラメータ表示ID
            /// </summary>
            public string parameterId = string.Empty;

            /// <summary>
            /// パラメータ名
            /// </summary>
            public string parameterName = string.Empty;

            /// <summary>
            /// パラメータ値
            /// </summary>
            public string parameterValue = "0";

            /// <summary>
            /// パラメータ表示値
            /// </summary>
            public string parameterDisplayValue = "0";

            /// <summary>
            /// 単位
            /// </summary>
            public string unitsName = string.Empty;

            /// <summary>
            /// BITで情報表示されている内容
            /// </summary>
            public string bitValue = string.Empty;

            /// <summary>
            /// パラメータ選択の設定
            /// </summary>
            public int selectSetting = DbBackupParameterInfo.NotSelectSetting;

            /// <summary>
            /// 属性情報
            /// </summary>
            public DriveWizard.Component.Memobus.Data.AttributeData attributeData = null;

            /// <summary>
            /// パラメータ表示タイプ
            /// </summary>
            public int parameterType = 0;

        }
    }
}
