/*
 * Static helpers that read and write the local SQLite master tables for inverter models, locales,
 * parameters and units. Each query gets its database object from DbApi.OpenDatabase(). Most
 * lookups bind their argument as a '?' parameter and return a single scalar value. Row queries map
 * into Vparam_info_mng, Vparameter_division_map or VDbUnits rows and fold them into a model or a
 * dictionary. Several methods take the model key from the InverterInformation singleton, so their
 * results follow whichever inverter is connected at call time. GetInverterSrgKey,
 * GetSupplementaryId and SelectMasterLocaleManagerInfo log and rethrow, while the other queries
 * log and fall back to a default value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DriveWizard.Component.Database.Data;
using DriveWizard.Constants;
using DriveWizard.Utils;
using Drivewizard.Application;

namespace DriveWizard.Component.Database
{
    /// <summary>
    ///     DB共通処理
    /// </summary>
    public static class DbUtil
    {
        #region Params

        /// <summary>
        ///   ログTAG
        /// </summary>
        private static readonly string LogTag = typeof(DbUtil).Name;

        /// <summary>
        ///   機種に紐づかない既定の単位 (master_units.master_inverter_manager_id)
        /// </summary>
        private const int DefaultUnitsInverterManagerId = 0;

        #endregion

        #region 時刻

        /// <summary>
        ///     現在時刻 (UNIX時間、秒)
        /// </summary>
        public static long Time()
        {
            // Counts seconds in UTC, so stored values do not depend on the device time zone;
            // FromUnixTime converts them back.
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        ///     UNIX時間(秒)を端末の時刻に変換する
        /// </summary>
        public static DateTime FromUnixTime(long unixTime)
        {
            // LocalDateTime applies the device's current time zone, so the same stored value can
            // display as different clock times on devices set to different zones.
            return DateTimeOffset.FromUnixTimeSeconds(unixTime).LocalDateTime;
        }

        #endregion

        #region master_inverter_manager

        /// <summary>
        /// マスタ特機情報テーブルよりデータを取得する.
        /// </summary>
        /// <param name="inverterid">機種Id</param>
        /// <returns>主キー (無ければ0)</returns>
        public static int GetInverterSrgKey(string inverterid)
        {
            // Overwritten by the query result; because failures are rethrown below, this initial 0
            // is never returned from the error path.
            int rt = 0;
            try
            {
                //クエリ作成
                StringBuilder sbSQL = new StringBuilder();
                // Finds the surrogate key of the row whose inverter_id equals the argument; the id
                // is bound as a parameter, not pasted into the SQL text.
                sbSQL.Append(" select");
                sbSQL.Append("     _id");
                sbSQL.Append(" from");
                sbSQL.Append("     master_inverter_manager");
                sbSQL.Append(" where");
                sbSQL.Append(" inverter_id = ?");

                rt = DbApi.OpenDatabase().ExecuteScalar<int>(sbSQL.ToString(), new object[] { inverterid });
            }
            catch (Exception e)
            {
                // Logs and rethrows, so unlike GetSupplementary or GetProductModel2InverterSrgKey,
                // a database failure reaches the caller as an exception.
                LogUtil.e(LogTag, "SelectMasterInverterManagerSrgKeyAndVersion");
                throw e;
            }
            return rt;
        }

        /// <summary>
        ///     機種の主キーから機種IDを取得する
        /// </summary>
        public static string GetInverterId(int srgKey)
        {
            // Goes through SelectInverterColumn, which logs any exception and returns null instead
            // of throwing.
            return SelectInverterColumn("inverter_id", srgKey);
        }

        /// <summary>
        ///     機種の主キーからソフトウェアバージョン(パターン)を取得する
        /// </summary>
        public static string GetSoftwareVersion(int srgKey)
        {
            // Same path as GetInverterId; the software_version_ptn column is returned as stored,
            // without parsing.
            return SelectInverterColumn("software_version_ptn", srgKey);
        }

        /**
         * <pre>
         * マスタ言語情報テーブルよりデータを取得する.
         * </pre>
         * 
         * @param inverterManagerSrgKey
         *            保管管理データ.
         *            マスタ言語管理データ.
         * @return 返却値
         */
        public static int GetSupplementaryId(int srgKey)
        {
            int rt = 0;
            try
            {
                //クエリ作成
                StringBuilder builder = new StringBuilder();
                builder.Append(" select");
                builder.Append("     mstInverterMng.inverter_supplementary_id");
                builder.Append(" from");
                builder.Append("     master_inverter_manager mstInverterMng");
                builder.Append(" where");
                // The key is appended as text rather than bound, but because it is an int, the SQL
                // can only receive digits and an optional minus sign.
                builder.Append("     mstInverterMng._id =").Append(srgKey);

                //選択
                rt = DbApi.OpenDatabase().ExecuteScalar<int>(builder.ToString());
            }
            catch (Exception e)
            {
                // Rethrows after logging, matching GetInverterSrgKey rather than the
                // log-and-return helpers.
                LogUtil.e(LogTag, "GetMasterLanguageManagerInfoSrgKey");
                throw e;
            }
            return rt;
        }

        /// <summary>
        ///     機種の概要文 (inverter_supplementary_id の言語) を取得する
        /// </summary>
        public static string GetSupplementary(int srgKey)
        {
            string rt = null;
            try
            {
                var sb = new StringBuilder();
                sb.Append(" select");
                sb.Append("     mstLang.language");
                sb.Append(" from");
                sb.Append("     master_inverter_manager mstInverterMng");
                sb.Append("     inner join");
                sb.Append("         master_language mstLang");
                // The inner join on inverter_supplementary_id means a model whose id has no
                // master_language row yields no row at all.
                sb.Append("     on  mstLang._id = mstInverterMng.inverter_supplementary_id");
                sb.Append(" where");
                sb.Append("     mstInverterMng._id = ?");
                rt = DbApi.OpenDatabase().ExecuteScalar<string>(sb.ToString(), srgKey);
            }
            catch (Exception e)
            {
                // The error is logged and swallowed, so the caller sees null both for a failed
                // query and for a missing text.
                LogUtil.e(LogTag, "GetSupplementary() Exception:", e);
            }
            return rt;
        }

        /// <summary>
        ///     型式から機種の主キーを取得する
        /// </summary>
        /// <returns>主キー (無ければ0)</returns>
        public static int GetProductModel2InverterSrgKey(string productModel)
        {
            int rt = 0;
            try
            {
                // Matches on product_model instead of inverter_id. If several rows share a model,
                // ExecuteScalar takes the first row SQLite returns.
                rt = DbApi.OpenDatabase().ExecuteScalar<int>(
                    " select _id from master_inverter_manager where product_model = ?", productModel);
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetProductModel2InverterSrgKey() Exception:", e);
            }
            return rt;
        }

        /// <summary>
        ///     型式からマニュアルURLを取得する
        /// </summary>
        /// <returns>URL (無ければnullか空)</returns>
        public static string HasProductManualUrl(string productModel)
        {
            // Returns the manual_url string itself rather than a flag, in spite of the Has prefix;
            // null is also returned when the query throws.
            return SelectInverterColumnByProductModel("manual_url", productModel);
        }

        /// <summary>
        ///     型式からリージョン区分を取得する
        /// </summary>
        public static string GetUserRegion(string productModel)
        {
            // Reads the userregion column by product model through the same null-on-failure
            // helper.
            return SelectInverterColumnByProductModel("userregion", productModel);
        }

        /// <summary>
        ///     機種の参照文書の更新状態を調べる
        /// </summary>
        /// <param name="srgKey">機種の主キー</param>
        /// <returns>GeneralConst.INVERTERLIST_INVERTER_VERSION_KIND の値</returns>
        public static int CheckInverterVeresion(int srgKey)
        {
            // Starts as MATCH, so both a zero count and any exception report that no update is
            // available.
            int rt = (int)GeneralConst.INVERTERLIST_INVERTER_VERSION_KIND.MATCH;
            try
            {
                var sb = new StringBuilder();
                sb.Append(" select");
                sb.Append("     count(*)");
                sb.Append(" from");
                sb.Append("     reference_document_version_manager");
                sb.Append(" where");
                sb.Append("     master_inverter_manager_id = ?");
                // Counts this model's reference documents whose update_status equals
                // DbConstantInfo.UpdateStatusInfo.UPDATE. For example, a count of 3 gives
                // UPDATE_PCSOFTWARE, and a count of 0 leaves MATCH.
                sb.Append("     and update_status = ?");
                // 新しい版がある文書が残っていれば更新あり
                if (0 < DbApi.OpenDatabase().ExecuteScalar<int>(sb.ToString(), srgKey, DbConstantInfo.UpdateStatusInfo.UPDATE))
                {
                    rt = (int)GeneralConst.INVERTERLIST_INVERTER_VERSION_KIND.UPDATE_PCSOFTWARE;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "CheckInverterVeresion() Exception:", e);
            }
            return rt;
        }

        #endregion

        #region master_locale_manager

        /// <summary>
        /// マスタロケールマネージャー取得
        /// </summary>
        /// <param name="edition">LanguageSetting 端末で使用しての言語.</param>
        /// <returns>返却値</returns>
        public static int SelectMasterLocaleManagerInfo(string edition)
        {
            // Maps a locale name to its master_locale_manager key; a failure is logged and
            // rethrown rather than turned into 0.
            int rt = 0;
            try
            {
                //クエリ作成
                rt = DbApi.OpenDatabase().ExecuteScalar<int>("select _id from master_locale_manager where locale_name = ?", new object[] { edition });
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "SelectMasterLocaleManagerInfo");
                throw e;
            }
            return rt;
        }

        #endregion

        #region parameter_info_manager

        /// <summary>
        ///     機種のパラメータ一覧 (主キー、パラメータNo、アドレス) を取得する
        /// </summary>
        /// <param name="inverterId">機種ID</param>
        public static DbParameterInfoModel GetTargetInverterParameterList(string inverterId)
        {
            // The model is created and given the id before querying, so it is returned carrying
            // that id even if the query fails part way, possibly with a partly filled
            // parameterList.
            var model = new DbParameterInfoModel();
            model.inverterId = inverterId;
            try
            {
                var sb = new StringBuilder();
                sb.Append(" select");
                sb.Append("     parameterInfoMng._id param_info_id,");
                sb.Append("     parameterInfoMng.parameter_no param_info_no,");
                sb.Append("     parameterInfoMng.address param_info_address");
                sb.Append(" from");
                sb.Append("     master_inverter_manager mstInverterMng");
                sb.Append("     inner join");
                sb.Append("         parameter_info_manager parameterInfoMng");
                sb.Append("     on  mstInverterMng._id = parameterInfoMng.master_inverter_manager_id");
                sb.Append(" where");
                // Filters by inverter_id through the join and sorts by parameter _id, so the list
                // comes out in ascending key order.
                sb.Append("     mstInverterMng.inverter_id = ?");
                sb.Append(" order by");
                sb.Append("     parameterInfoMng._id");

                foreach (var row in DbApi.OpenDatabase().Query<Vparam_info_mng>(sb.ToString(), inverterId))
                {
                    var item = new DbParameterInfoModel.Item(model);
                    // The id column is read as a string and parsed with int.Parse. A non-numeric
                    // value throws, ends the loop and leaves the earlier items in the list.
                    item.srgKey = int.Parse(row.param_info_id);
                    item.parameterNo = row.param_info_no;
                    // A null or empty address becomes 0. For example, "" gives 0 and "512" gives
                    // 512.
                    item.address = string.IsNullOrEmpty(row.param_info_address) ? 0 : int.Parse(row.param_info_address);
                    model.parameterList.Add(item);
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetTargetInverterParameterList() Exception:", e);
            }
            return model;
        }

        /// <summary>
        ///     接続中の機種の区分定数名称の一覧を取得する
        /// </summary>
        /// <returns>キー:パラメータNo(小文字) 値:(キー:設定値 値:名称)</returns>
        public static Dictionary<string, Dictionary<string, string>> GetParameterDivisionConstNameMap()
        {
            var map = new Dictionary<string, Dictionary<string, string>>();
            try
            {
                // Uses the key of the currently connected inverter, so the map describes only that
                // model.
                int srgKey = InverterInformation.GetInstance().GetInverterInfo().GetSrgKey();
                var sb = new StringBuilder();
                sb.Append(" select");
                sb.Append("     parameterInfoMng.parameter_no parameterNo,");
                sb.Append("     mstDDiv.value parameterDDiv,");
                sb.Append("     mstDDivLang.language parameterDisplayValue");
                sb.Append(" from");
                sb.Append("     parameter_info_manager parameterInfoMng");
                sb.Append("     inner join");
                sb.Append("         master_division_const_detail mstDDiv");
                sb.Append("     on  mstDDiv.master_division_const_manager_id = parameterInfoMng.master_division_const_manager_id");
                // The left outer join keeps division values that have no name text; those values
                // map to a null display string.
                sb.Append("     left outer join");
                sb.Append("         master_language mstDDivLang");
                sb.Append("     on  mstDDivLang._id = mstDDiv.division_name_id");
                sb.Append(" where");
                sb.Append("     parameterInfoMng.master_inverter_manager_id = ?");

                foreach (var row in DbApi.OpenDatabase().Query<Vparameter_division_map>(sb.ToString(), srgKey))
                {
                    // Keys are lower-cased, so "B1-02" and "b1-02" share one inner map; lookups
                    // must use the lower-case parameter number.
                    var key = row.parameterNo.ToLower();
                    if (!map.ContainsKey(key))
                    {
                        map[key] = new Dictionary<string, string>();
                    }
                    // A null division value is stored under the empty string. A repeated value for
                    // the same parameter overwrites the earlier name, so the last row wins.
                    map[key][row.parameterDDiv ?? string.Empty] = row.parameterDisplayValue;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetParameterDivisionConstNameMap() Exception:", e);
            }
            return map;
        }

        #endregion

        #region master_units

        /// <summary>
        ///     機種から読み出した単位名を保存する (接続中の機種、ソフトバージョン付き)
        /// </summary>
        /// <param name="map">キー:単位ID 値:単位名</param>
        public static void UpdateUnits(Dictionary<int, string> map)
        {
            // Reads the connected inverter's key and software version once; every row deleted or
            // inserted below uses these values.
            var info = InverterInformation.GetInstance().GetInverterInfo();
            var db = DbApi.OpenDatabase();
            // The delete and the inserts share one transaction. An exception skips
            // SetTransactionSuccessful, so EndTransaction closes the transaction without marking
            // it successful.
            db.BeginTransaction();
            try
            {
                // Replaces rather than merges: all unit rows for this model are removed first, so
                // units missing from map disappear.
                db.ExecSQL("DELETE FROM master_units WHERE master_inverter_manager_id = ?", info.GetSrgKey());
                foreach (var units in map)
                {
                    db.ExecSQL("INSERT INTO master_units (units_id, units_name, master_inverter_manager_id, update_soft_version) VALUES (?, ?, ?, ?)",
                        units.Key, units.Value, info.GetSrgKey(), info.GetSoftVersion().ToString());
                }
                db.SetTransactionSuccessful();
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "UpdateUnits() Exception:", e);
            }
            finally
            {
                // Runs on both the success path and the error path, so the transaction begun above
                // is always ended.
                db.EndTransaction();
            }
        }

        /// <summary>
        ///     保存済みの単位名を読み出した機種のソフトバージョン
        /// </summary>
        /// <returns>バージョン (保存していなければnull)</returns>
        public static string GetReadUnitsSoftVersion()
        {
            string rt = null;
            try
            {
                // LIMIT 1 is enough because UpdateUnits clears the model's rows before writing
                // them, so all rows from one call carry the same version. The result is null when
                // nothing is saved or the query throws.
                rt = DbApi.OpenDatabase().ExecuteScalar<string>(
                    "SELECT update_soft_version FROM master_units WHERE master_inverter_manager_id = ? LIMIT 1",
                    InverterInformation.GetInstance().GetInverterInfo().GetSrgKey());
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetReadUnitsSoftVersion() Exception:", e);
            }
            return rt;
        }

        /// <summary>
        ///     接続中の機種から読み出して保存した単位名
        /// </summary>
        public static Dictionary<int, string> GetMemobusUnitsName()
        {
            // Returns the units saved by UpdateUnits for the connected model; the map is empty if
            // none were saved or the query failed.
            return GetUnitsName(InverterInformation.GetInstance().GetInverterInfo().GetSrgKey());
        }

        /// <summary>
        ///     機種に紐づかない既定の単位名
        /// </summary>
        public static Dictionary<int, string> GetDefaultUnitsName()
        {
            // Key 0 selects the units that are not tied to any model.
            return GetUnitsName(DefaultUnitsInverterManagerId);
        }

        #endregion

        #region private

        /// <summary>
        ///     master_inverter_manager の1列を主キーで取得する (列名はこのクラスの定数)
        /// </summary>
        private static string SelectInverterColumn(string column, int srgKey)
        {
            // The column name is concatenated into the SQL text, so it must be one of this class's
            // fixed names; only the key is bound.
            string rt = null;
            try
            {
                rt = DbApi.OpenDatabase().ExecuteScalar<string>(
                    " select " + column + " from master_inverter_manager where _id = ?", srgKey);
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "SelectInverterColumn() " + column + " Exception:", e);
            }
            return rt;
        }

        /// <summary>
        ///     master_inverter_manager の1列を型式で取得する (列名はこのクラスの定数)
        /// </summary>
        private static string SelectInverterColumnByProductModel(string column, string productModel)
        {
            string rt = null;
            try
            {
                // Same pattern as SelectInverterColumn, but it filters on product_model, and the
                // model string is bound as a parameter.
                rt = DbApi.OpenDatabase().ExecuteScalar<string>(
                    " select " + column + " from master_inverter_manager where product_model = ?", productModel);
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "SelectInverterColumnByProductModel() " + column + " Exception:", e);
            }
            return rt;
        }

        /// <summary>
        ///     単位名の一覧を取得する
        /// </summary>
        private static Dictionary<int, string> GetUnitsName(int inverterManagerId)
        {
            var map = new Dictionary<int, string>();
            try
            {
                // softVer is selected to fill VDbUnits but is not copied into the map.
                var sql = "SELECT update_soft_version softVer, units_id unitsId, units_name unitsName FROM master_units WHERE master_inverter_manager_id = ?";
                foreach (var row in DbApi.OpenDatabase().Query<VDbUnits>(sql, inverterManagerId))
                {
                    // Assigning through the indexer means two rows with the same units_id do not
                    // throw; the later row's name wins.
                    map[row.unitsId] = row.unitsName;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetUnitsName() Exception:", e);
            }
            return map;
        }

        #endregion
    }
}
