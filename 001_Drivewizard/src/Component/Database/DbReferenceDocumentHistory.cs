/*
 * Reads and writes the reference-document viewing history kept in the
 * reference_document_history_manager table. GetAllReferenceDocumentHistory runs four joined
 * queries for one inverter key, one for each of the alarm, monitor, parameter and state document
 * types. It turns every row into a ReferenceDocumentHistoryItem and sorts the merged list newest
 * first with HistoryComparer. AddReferenceDocumentHistory records a view: it looks up an existing
 * history row for the same document through one of the two key lookups. Then, in one transaction,
 * it deletes that row, inserts a fresh one and trims the table past its newest 100 rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Component.Database.Data;
using DriveWizard.Model.Document;
using DriveWizard.Utils;

namespace DriveWizard.Component.Database
{
    /// <summary>
    /// 参照資料閲覧履歴情報管理テーブルへのデータ操作クラス
    /// </summary>
    class DbReferenceDocumentHistory
    {
        /// <summary>
        /// Tag passed to LogUtil.e by every catch block in this class, so each log line can be
        /// traced back to it.
        /// </summary>
        public const string LogTag = "DbReferenceDocumentHistory";

        /// <summary>
        /// Builds the viewing history for one inverter key. Four queries, each filtered by srgKey
        /// and one document type and ordered by time, fill result.ItemList in the order alarm,
        /// monitor, parameter, state. The final sort then mixes these by time. If any query or
        /// parse throws, the exception is logged and the items added so far are still returned. The
        /// caller can get a partial or empty list, but this method never returns null.
        /// </summary>
        public static ReferenceDocumentHistoryData GetAllReferenceDocumentHistory(int srgKey)
        {
            /** DB接続 */
            var db = DbApi.OpenDatabase();

            var result = new ReferenceDocumentHistoryData();

            try
            {
                /** 参照資料閲覧履歴DB取得 */
                StringBuilder sql = new StringBuilder();
                sql.Append(" SELECT");
                sql.Append("     mstInvMng.inverter_name inverterName,");
                sql.Append("     refDocVerMng._id docVer_id,");
                sql.Append("     refDocListMng._id docList_id,");
                sql.Append("     mstAlarmMng.alarm_code,");
                sql.Append("     mstLang.language,");
                sql.Append("     refDocHisMng.operation_history_time"); 
                sql.Append(" FROM");
                sql.Append("     reference_document_version_manager refDocVerMng");
                sql.Append("     INNER JOIN");
                sql.Append("         reference_document_history_manager refDocHisMng");
                sql.Append("         ON");
                sql.Append("             refDocVerMng._id = refDocHisMng.reference_document_version_manager_id");
                sql.Append("     INNER JOIN");
                sql.Append("         reference_document_list_manager refDocListMng");
                sql.Append("         ON");
                sql.Append("             refDocListMng._id = refDocHisMng.reference_document_list_manager_id");
                sql.Append("     INNER JOIN");
                sql.Append("         master_language mstLang");
                sql.Append("         ON");
                sql.Append("             refDocListMng.list_name_id = mstLang._id");
                sql.Append("     INNER JOIN");
                sql.Append("         master_alarm_info_manager mstAlarmMng");
                sql.Append("         ON");
                // Because every join is INNER, a history row is dropped unless its version, list
                // entry, language text, alarm info and inverter rows all exist.
                sql.Append("             mstAlarmMng._id = refDocListMng.master_alarm_info_manager_id");
                sql.Append("     INNER JOIN");
                sql.Append("         master_inverter_manager mstInvMng");
                sql.Append("         ON");
                sql.Append("             refDocVerMng.master_inverter_manager_id = mstInvMng._id");
                sql.Append(" WHERE");
                // The inverter key is appended to the SQL text as an integer literal, and the same
                // filter is repeated in all four queries.
                sql.Append("   refDocVerMng.master_inverter_manager_id = " + srgKey);
                sql.Append("   AND");
                sql.Append("       refDocVerMng.document_type = " + DbConstantInfo.DocumentType.DocumentTypeAlarm);
                sql.Append(" ORDER BY");
                sql.Append("     refDocHisMng.operation_history_time desc");
                // VDbHistoryAlarm receives the columns by name, which is why the _id columns are
                // aliased docVer_id and docList_id. The ids arrive as strings and are parsed
                // below, and a parse failure ends the whole method through the catch.
                var alarmHistory = db.Query<VDbHistoryAlarm>(sql.ToString());
                foreach (var record in alarmHistory)
                {
                    var item = new ReferenceDocumentHistoryItem();

                    // DocumentType is set from the constant rather than read from the row, since
                    // the WHERE clause already limits document_type to the alarm type.
                    item.DocumentType = DbConstantInfo.DocumentType.DocumentTypeAlarm;
                    item.MasterInverterManagerSrgKey = srgKey;
                    item.ReferenceDocumentVersionSrgKey = int.Parse(record.docVer_id);
                    item.ProductName = record.inverterName;
                    item.ReferenceDocumentListManagerSrgKey = int.Parse(record.docList_id);
                    // Joins the alarm code and its language text with one space, e.g. code "E1"
                    // and text "Overheat" give "E1 Overheat".
                    item.ListName = record.alarm_code + " " + record.language;
                    item.OperationHistoryTime = record.operation_history_time;
                    result.ItemList.Add(item);
                }

                /** 参照資料閲覧履歴DB取得 */
                sql = new StringBuilder();
                sql.Append(" SELECT");
                // Monitor rows also carry the sub-list id, because a monitor entry is identified
                // by its list entry plus its sub-list entry.
                sql.Append("     refDocVerMng.master_inverter_manager_id srgKey,");
                sql.Append("     mstInvMng.inverter_name inverterName,");
                sql.Append("     refDocVerMng._id docVer_id,");
                sql.Append("     refDocVerMng.document_type,");
                sql.Append("     refDocHisMng.reference_document_list_manager_id,");
                sql.Append("     refDocHisMng.reference_document_sub_list_manager_id,");
                sql.Append("     mstSubCateMng.sub_category_id,");
                sql.Append("     monitorInfoMng.parameter_no,");
                sql.Append("     mstLang.language,");
                sql.Append("     refDocHisMng.operation_history_time");
                sql.Append(" FROM");
                sql.Append("     reference_document_version_manager refDocVerMng");
                sql.Append("     INNER JOIN");
                sql.Append("         reference_document_history_manager refDocHisMng");
                sql.Append("         ON");
                sql.Append("             refDocVerMng._id = refDocHisMng.reference_document_version_manager_id");
                sql.Append("     INNER JOIN");
                sql.Append("         master_inverter_manager mstInvMng");
                sql.Append("         ON");
                sql.Append("             refDocVerMng.master_inverter_manager_id = mstInvMng._id");
                sql.Append("     INNER JOIN");
                sql.Append("         reference_document_list_manager refDocListMng");
                sql.Append("         ON");
                sql.Append("             refDocListMng._id = refDocHisMng.reference_document_list_manager_id");
                sql.Append("     INNER JOIN");
                sql.Append("         master_sub_category_manager mstSubCateMng");
                sql.Append("         ON");
                sql.Append("             mstSubCateMng._id = refDocListMng.master_sub_category_manager_id");
                sql.Append("     INNER JOIN");
                sql.Append("         reference_document_sub_list_manager refDocSubListMng");
                sql.Append("         ON");
                sql.Append("             refDocSubListMng._id = refDocHisMng.reference_document_sub_list_manager_id");
                sql.Append("     INNER JOIN");
                sql.Append("         monitor_info_manager monitorInfoMng");
                sql.Append("         ON");
                sql.Append("             monitorInfoMng._id = refDocSubListMng.monitor_info_manager_id");
                sql.Append("     INNER JOIN");
                sql.Append("         master_language mstLang");
                sql.Append("         ON");
                // Here master_language is joined on the monitor item's parameter_name_id, so
                // language holds the monitor item's name, not the list entry's name.
                sql.Append("             mstLang._id = monitorInfoMng.parameter_name_id");
                sql.Append(" WHERE");
                sql.Append("   refDocVerMng.master_inverter_manager_id = " + srgKey);
                sql.Append("   AND");
                sql.Append("       refDocVerMng.document_type = " + DbConstantInfo.DocumentType.DocumentTypeMonitor);
                sql.Append(" ORDER BY");
                sql.Append("     refDocHisMng.operation_history_time desc");
                var monitorHistory = db.Query<VDbHistoryParameterMonitor>(sql.ToString());
                // Fetched once and reused by both the monitor loop and the parameter loop below.
                var file_label_higher = ResourceUtil.GetString(Strings.parameter_list_category_item_and_higher);
                foreach (var record in monitorHistory)
                {
                    // document_type is read from the row, and the WHERE clause limits it to the
                    // monitor type, so this equals DocumentTypeMonitor.
                    int documentType = int.Parse(record.document_type);

                    var item = new ReferenceDocumentHistoryItem();
                    item.ProductName = record.inverterName;
                    item.ReferenceDocumentVersionSrgKey = int.Parse(record.docVer_id);
                    item.DocumentType = documentType;
                    item.MasterInverterManagerSrgKey = srgKey;
                    item.ReferenceDocumentListManagerSrgKey = int.Parse(record.reference_document_list_manager_id);
                    item.ReferenceDocumentSubListManagerSrgKey = int.Parse(record.reference_document_sub_list_manager_id);
                    // ListName is the sub-category id, one space, then the localized
                    // parameter_list_category_item_and_higher label.
                    item.ListName = record.sub_category_id + " " + file_label_higher;
                    // ListSubName is the parameter number, the localized colon, then the name
                    // text. With a colon of ":", parameter "U1-01" and name "Output Frequency"
                    // give "U1-01:Output Frequency". ParameterNo keeps the bare number separately.
                    item.ListSubName = record.parameter_no + ResourceUtil.GetString(Strings.colon) + record.language;
                    item.OperationHistoryTime = record.operation_history_time;
                    item.ParameterNo = record.parameter_no;
                    result.ItemList.Add(item);
                }

                /** 参照資料閲覧履歴DB取得 */
                sql = new StringBuilder();
                // Same shape as the monitor query, except that the sub-list entry resolves through
                // parameter_info_manager. It therefore reuses VDbHistoryParameterMonitor and the
                // same item mapping.
                sql.Append(" SELECT");
                sql.Append("     refDocVerMng.master_inverter_manager_id srgKey,");
                sql.Append("     mstInvMng.inverter_name inverterName,");
                sql.Append("     refDocVerMng._id docVer_id,");
                sql.Append("     refDocVerMng.document_type,");
                sql.Append("     refDocHisMng.reference_document_list_manager_id,");
                sql.Append("     refDocHisMng.reference_document_sub_list_manager_id,");
                sql.Append("     mstSubCateMng.sub_category_id,");
                sql.Append("     paramInfoMng.parameter_no,");
                sql.Append("     mstLang.language,");
                sql.Append("     refDocHisMng.operation_history_time");
                sql.Append(" FROM");
                sql.Append("     reference_document_version_manager refDocVerMng");
                sql.Append("     INNER JOIN");
                sql.Append("         reference_document_history_manager refDocHisMng");
                sql.Append("         ON");
                sql.Append("             refDocVerMng._id = refDocHisMng.reference_document_version_manager_id");
                sql.Append("     INNER JOIN");
                sql.Append("         master_inverter_manager mstInvMng");
                sql.Append("         ON");
                sql.Append("             refDocVerMng.master_inverter_manager_id = mstInvMng._id");
                sql.Append("     INNER JOIN");
                sql.Append("         reference_document_list_manager refDocListMng");
                sql.Append("         ON");
                sql.Append("             refDocListMng._id = refDocHisMng.reference_document_list_manager_id");
                sql.Append("     INNER JOIN");
                sql.Append("         master_sub_category_manager mstSubCateMng");
                sql.Append("         ON");
                sql.Append("             mstSubCateMng._id = refDocListMng.master_sub_category_manager_id");
                sql.Append("     INNER JOIN");
                sql.Append("         reference_document_sub_list_manager refDocSubListMng");
                sql.Append("         ON");
                sql.Append("             refDocSubListMng._id = refDocHisMng.reference_document_sub_list_manager_id");
                sql.Append("     INNER JOIN");
                sql.Append("         parameter_info_manager paramInfoMng");
                sql.Append("         ON");
                sql.Append("             paramInfoMng._id = refDocSubListMng.parameter_info_manager_id");
                sql.Append("     INNER JOIN");
                sql.Append("         master_language mstLang");
                sql.Append("         ON");
                sql.Append("             mstLang._id = paramInfoMng.parameter_name_id");
                sql.Append(" WHERE");
                sql.Append("   refDocVerMng.master_inverter_manager_id = " + srgKey);
                sql.Append("   AND");
                sql.Append("       refDocVerMng.document_type = " + DbConstantInfo.DocumentType.DocumentTypeParameter);
                sql.Append(" ORDER BY");
                sql.Append("     refDocHisMng.operation_history_time desc");
                var parameterHistory = db.Query<VDbHistoryParameterMonitor>(sql.ToString());
                foreach (var record in parameterHistory)
                {
                    int documentType = int.Parse(record.document_type);

                    var item = new ReferenceDocumentHistoryItem();
                    item.ProductName = record.inverterName;
                    item.ReferenceDocumentVersionSrgKey = int.Parse(record.docVer_id);
                    item.DocumentType = documentType;
                    item.MasterInverterManagerSrgKey = srgKey;
                    item.ReferenceDocumentListManagerSrgKey = int.Parse(record.reference_document_list_manager_id);
                    item.ReferenceDocumentSubListManagerSrgKey = int.Parse(record.reference_document_sub_list_manager_id);
                    item.ListName = record.sub_category_id + " " + file_label_higher;
                    item.ListSubName = record.parameter_no + ResourceUtil.GetString(Strings.colon) + record.language;
                    item.OperationHistoryTime = record.operation_history_time;
                    item.ParameterNo = record.parameter_no;
                    result.ItemList.Add(item);
                }

                /** 参照資料閲覧履歴DB取得 */
                sql = new StringBuilder();
                // State rows need no sub-list or alarm join; only the list entry's own name text
                // is selected.
                sql.Append(" SELECT");
                sql.Append("     mstInvMng.inverter_name inverterName,");
                sql.Append("     refDocVerMng._id docVer_id,");
                sql.Append("     refDocListMng._id docList_id,");
                sql.Append("     mstLang.language,");
                sql.Append("     refDocHisMng.operation_history_time");
                sql.Append(" FROM");
                sql.Append("     reference_document_version_manager refDocVerMng");
                sql.Append("     INNER JOIN");
                sql.Append("         reference_document_history_manager refDocHisMng");
                sql.Append("         ON");
                sql.Append("             refDocVerMng._id = refDocHisMng.reference_document_version_manager_id");
                sql.Append("     INNER JOIN");
                sql.Append("         reference_document_list_manager refDocListMng");
                sql.Append("         ON");
                sql.Append("             refDocListMng._id = refDocHisMng.reference_document_list_manager_id");
                sql.Append("     INNER JOIN");
                sql.Append("         master_language mstLang");
                sql.Append("         ON");
                sql.Append("             refDocListMng.list_name_id = mstLang._id");
                sql.Append("     INNER JOIN");
                sql.Append("         master_inverter_manager mstInvMng");
                sql.Append("         ON");
                sql.Append("             refDocVerMng.master_inverter_manager_id = mstInvMng._id");
                sql.Append(" WHERE");
                sql.Append("   refDocVerMng.master_inverter_manager_id = " + srgKey);
                sql.Append("   AND");
                sql.Append("       refDocVerMng.document_type = " + DbConstantInfo.DocumentType.DocumentTypeState);
                sql.Append(" ORDER BY");
                sql.Append("     refDocHisMng.operation_history_time desc");
                var stateHistory = db.Query<VDbHistoryState>(sql.ToString());
                foreach (var record in stateHistory)
                {
                    var item = new ReferenceDocumentHistoryItem();

                    item.DocumentType = DbConstantInfo.DocumentType.DocumentTypeState;
                    item.MasterInverterManagerSrgKey = srgKey;
                    item.ReferenceDocumentVersionSrgKey = int.Parse(record.docVer_id);
                    item.ProductName = record.inverterName;
                    item.ReferenceDocumentListManagerSrgKey = int.Parse(record.docList_id);
                    // ListName is only the list name text, with no code or label prefix.
                    item.ListName = record.language;
                    item.OperationHistoryTime = record.operation_history_time;
                    result.ItemList.Add(item);
                }

                // Guards the read of ItemList[0] and the sort below.
                if (result.ItemList.Capacity != 0)
                {
                    // Taken before sorting, but every row joined the inverter row whose _id is
                    // srgKey, so any item gives the same product name.
                    result.PageItemLineName = result.ItemList[0].ProductName;
                    HistoryComparer hc = new HistoryComparer();
                    // Re-sorts across all four types, newest OperationHistoryTime first, since
                    // each query was only ordered within its own type.
                    result.ItemList.Sort(hc);
                }

            }
            catch (Exception ex)
            {
                // Logs the exception and falls through, so result is returned as built up to the
                // failing step.
                LogUtil.e(LogTag, "GetAllReferenceDocumentHistory() Exception" + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 参照閲覧履歴情報を追加
        /// </summary>
        /// <param name="data">ReferenceDocumentHistoryData</param>
        public static void AddReferenceDocumentHistory(ReferenceDocumentHistoryData data)
        {
            // A sub-list key of 0 marks an alarm or state selection, which has no sub-list entry.
            // Any other value is a monitor or parameter selection and needs the three-key lookup.
            int srgkey ;
            //アラーム・リスト一覧
            if (data.SelectReferenceDocumentSubListItemSrgKey == 0)
            {
                srgkey = GetHistoryAlarmAndStateDataSrgKey(data);
            } else //モニタ・パラメータファイル一覧
            {
                srgkey = GetHistoryDataSrgKey(data);
            }
            // srgkey is the existing history row for the same document, or 0 if the lookup threw.
            // AddHistoryData removes that row before inserting the new one, so a re-viewed
            // document moves to the newest time instead of appearing twice.
            AddHistoryData(srgkey, data);
        }

        /// <summary>
        /// 参照閲覧履歴情報を追加
        /// </summary>
        private static void AddHistoryData(int srgKey, ReferenceDocumentHistoryData data)
        {
            /** DB接続 */
            var db = DbApi.OpenDatabase();

            /** トランザクション開始 */
            db.BeginTransaction();
            // The success flag is set only after all three steps return. An exception from any
            // step skips it, and the finally block still ends the transaction.
            try
            {
                // Order matters: the old row for this document goes first, then the new row, then
                // trimming, so the trim already counts the newly inserted row.
                DeleteReferenceDocumentHistoryMng(db, srgKey);
                InsertReferenceDocumentHistoryMng(db, data);
                DeleteOverReferenceDocumentHistoryMng(db);

                /** フラグを成功にセットしてコミット */
                db.SetTransactionSuccessful();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so callers of
                // AddReferenceDocumentHistory cannot tell whether the history was saved.
                LogUtil.e(LogTag, "AddHistoryData() Exception" + ex.Message);
            }
            finally
            {
                /** トランザクション終了 */
                db.EndTransaction();
            }
        }

        /// <summary>
        /// 指定された参照資料閲覧履歴情報を削除
        /// </summary>
        /// <param name="db">db</param>
        /// <param name="srgKey">srgKey</param>
        private static void DeleteReferenceDocumentHistoryMng(SQLiteDB db, int srgKey)
        {
            var whereargs = new Dictionary<string, string>();
            // Deletes by primary key only; with srgKey 0 it removes only a row whose _id is 0.
            whereargs.Add("_id", srgKey.ToString());
            db.Delete("reference_document_history_manager", whereargs);
        }

        /// <summary>
        /// 参照資料閲覧履歴管理情報の作成
        /// </summary>
        /// <param name="db">db</param>
        /// <param name="data">参照閲覧履歴情報</param>
        private static void InsertReferenceDocumentHistoryMng(SQLiteDB db, ReferenceDocumentHistoryData data)
        {
            // Stores the selected version, list and sub-list keys as strings. The sub-list key is
            // 0 for alarm and state entries. OperationHistoryTime is stored as given and later
            // drives the newest-first sort.
            var content_values = new Dictionary<string, string>();
            content_values.Add("reference_document_version_manager_id", data.SelectReferenceDocumentVersionSrgKey.ToString());
            content_values.Add("operation_history_time", data.OperationHistoryTime);
            content_values.Add("reference_document_list_manager_id", data.SelectReferenceDocumentListItemSrgKey.ToString());
            content_values.Add("reference_document_sub_list_manager_id", data.SelectReferenceDocumentSubListItemSrgKey.ToString());
            var result = db.Insert("reference_document_history_manager", null, content_values);
            // A -1 from Insert is turned into an exception, so AddHistoryData skips marking the
            // transaction successful.
            if (result == -1)
            {
                throw new ArgumentException("save error");
            }
        }

        /// <summary>
        /// 参照資料閲覧履歴管理情報の前回を削除
        /// </summary>
        /// <param name="db">db</param>
        private static void DeleteOverReferenceDocumentHistoryMng(SQLiteDB db)
        {
            // Removes the single row that comes 101st when ids are ordered newest first; e.g. with
            // ids 1 to 101, OFFSET 100 picks id 1. Ordering is by _id, not by operation time. At
            // most one row goes per call, so the table stays near 100 rows only while every insert
            // is followed by this trim.
            StringBuilder sql = new StringBuilder();
            sql.Append(" DELETE");
            sql.Append(" FROM");
            sql.Append("     reference_document_history_manager");
            sql.Append(" WHERE");
            sql.Append("     _id in(");
            sql.Append("         SELECT");
            sql.Append("             _id");
            sql.Append("         FROM");
            sql.Append("             reference_document_history_manager");
            sql.Append("         ORDER BY");
            sql.Append("             _id DESC");
            sql.Append("         LIMIT 1 OFFSET " + 100);
            sql.Append("     )");
            db.ExecSQL(sql.ToString());
        }

        /// <summary>
        /// 参照閲覧履歴情報管理テーブルのキーを取得
        /// </summary>
        /// <param name="data">ReferenceDocumentHistoryData</param>
        /// <returns>キー</returns>
        public static int GetHistoryAlarmAndStateDataSrgKey(ReferenceDocumentHistoryData data)
        {
            /** DB接続 */
            var db = DbApi.OpenDatabase();

            // Stays 0 if the query throws, and the caller then passes 0 on as the key to delete.
            int result = 0;

            try
            {
                /** キー取得 */
                StringBuilder sql = new StringBuilder();
                sql.Append(" SELECT");
                sql.Append("     refDocHistoryMng._id");
                sql.Append(" FROM");
                sql.Append("     master_inverter_manager mstInverterMng");
                sql.Append("     INNER JOIN");
                sql.Append("         reference_document_version_manager refDocVerMng");
                sql.Append("     ON  mstInverterMng._id = refDocVerMng.master_inverter_manager_id");
                // The inverter and list keys are appended as integer literals, and DbApi's
                // inverter-version condition is added inside the same join.
                sql.Append("     AND mstInverterMng._id = ").Append(data.MasterInverterManagerSrgKey);
                sql.Append(DbApi.GetInverterVersionQuery("mstInverterMng", new int[] { data.MasterInverterManagerSrgKey }));
                sql.Append("     INNER JOIN");
                sql.Append("         reference_document_history_manager refDocHistoryMng");
                sql.Append("     ON  refDocVerMng._id = refDocHistoryMng.reference_document_version_manager_id");
                sql.Append("     INNER JOIN");
                sql.Append("         reference_document_list_manager refDocListMng");
                sql.Append("     ON  refDocVerMng._id = refDocListMng.reference_document_version_manager_id");
                // The list entry must belong to the same version row and be the one the history
                // row points to. The sub-list column is not checked here, matching alarm and state
                // entries.
                sql.Append("     AND refDocListMng._id = refDocHistoryMng.reference_document_list_manager_id");
                sql.Append("     AND refDocListMng._id = ").Append(data.SelectReferenceDocumentListItemSrgKey);
                // ExecuteScalar<int> yields the first column of the first matching row, which is
                // the history row's _id.
                result = db.ExecuteScalar<int>(sql.ToString());
            }
            catch (Exception ex)
            {
                LogUtil.e(LogTag, "GetHistoryAlarmAndStateDataSrgKey() Exception" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 参照閲覧履歴情報管理テーブルのキーを取得
        /// </summary>
        /// <param name="data">ReferenceDocumentHistoryData</param>
        /// <returns>キー</returns>
        public static int GetHistoryDataSrgKey(ReferenceDocumentHistoryData data)
        {
            /** DB接続 */
            var db = DbApi.OpenDatabase();

            int result = 0;

            try
            {
                /** キー取得 */
                StringBuilder sql = new StringBuilder();
                sql.Append(" SELECT");
                sql.Append("     refDocHistoryMng._id");
                sql.Append(" FROM");
                sql.Append("     master_inverter_manager mstInverterMng");
                sql.Append("     INNER JOIN");
                sql.Append("         reference_document_version_manager refDocVerMng");
                sql.Append("     ON  mstInverterMng._id = refDocVerMng.master_inverter_manager_id");
                // This variant binds its keys through ? placeholders. The three arguments to
                // ExecuteScalar must stay in the order inverter, list, sub-list to match the
                // placeholders' positions.
                sql.Append("     AND mstInverterMng._id = ?");
                sql.Append(DbApi.GetInverterVersionQuery("mstInverterMng", new int[] { data.MasterInverterManagerSrgKey }));
                sql.Append("     INNER JOIN");
                sql.Append("         reference_document_history_manager refDocHistoryMng");
                sql.Append("     ON  refDocVerMng._id = refDocHistoryMng.reference_document_version_manager_id");
                sql.Append("     INNER JOIN");
                sql.Append("         reference_document_list_manager refDocListMng");
                sql.Append("     ON  refDocVerMng._id = refDocListMng.reference_document_version_manager_id");
                sql.Append("     AND refDocListMng._id = refDocHistoryMng.reference_document_list_manager_id");
                sql.Append("     AND refDocListMng._id = ?");
                sql.Append("     INNER JOIN");
                sql.Append("         reference_document_sub_list_manager refDocSubListMng");
                sql.Append("     on  refDocSubListMng.reference_document_list_manager_id = refDocListMng._id");
                // The extra join requires the sub-list entry to belong to the selected list entry
                // and to be the one the history row records. This separates monitor and parameter
                // items that share a list entry.
                sql.Append("     and refDocHistoryMng.reference_document_sub_list_manager_id = refDocSubListMng._id");
                sql.Append("     and refDocListMng._id = refDocHistoryMng.reference_document_list_manager_id");
                sql.Append("     and refDocSubListMng._id = ?");
                result = db.ExecuteScalar<int>( sql.ToString(),
                                                data.MasterInverterManagerSrgKey.ToString(), 
                                                data.SelectReferenceDocumentListItemSrgKey.ToString(), 
                                                data.SelectReferenceDocumentSubListItemSrgKey.ToString());
            }
            catch (Exception ex)
            {
                LogUtil.e(LogTag, "GetHistoryDataSrgKey() Exception" + ex.Message);
            }
            return result;
        }

    }

    /// <summary>
    /// Orders history items for List.Sort; the generic overload is the one
    /// GetAllReferenceDocumentHistory uses.
    /// </summary>
    class HistoryComparer : IComparer, IComparer<ReferenceDocumentHistoryItem>
    {
        /// <summary>
        /// Sorts newest first by comparing y's time to x's with string.CompareTo. Time order holds
        /// only when the stored time text sorts the same way as the times. Null items go after all
        /// others.
        /// </summary>
        public int Compare(ReferenceDocumentHistoryItem x, ReferenceDocumentHistoryItem y)
        {
           
            if (x == null && y == null) return 0;
            if (x == null) return 1;
            if (y == null) return -1;

         
            string xvalue = x.OperationHistoryTime;
            string yvalue = y.OperationHistoryTime;

            int result = yvalue.CompareTo(xvalue);

            return result;
        }

        /// <summary>
        /// This overload takes strings, not items. Nulls come first, a non-string argument throws
        /// ArgumentException, and strings compare in ascending order, the reverse of the generic
        /// overload.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x == null && y == null) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

           
            if (!(x is string)) throw new ArgumentException("String型でなければなりません。", "x");
            if (!(y is string)) throw new ArgumentException("String型でなければなりません。", "y");

            return ((string)x).CompareTo((string)y);
        }
    }
}
