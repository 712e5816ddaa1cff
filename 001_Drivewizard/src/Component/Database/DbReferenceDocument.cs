/*
 * Reads an inverter's reference-document lists from SQLite in three levels, resolving display text
 * through master_language. The list-level methods (alarm, state, and parameter/monitor
 * sub-category) return ReferenceDocumentItem entries whose ReferenceDocumentListManagerSrgKey is a
 * reference_document_list_manager _id. GetReferenceDocumentSubList filters on that _id and returns
 * sub-items whose SrgKey is a reference_document_sub_list_manager _id.
 * GetReferenceDocumentSelectInfo filters on that key to fetch confirmation and deal texts. Apart
 * from the name lookup in the string overload, failures are logged and whatever items were
 * collected before the failure are returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Document;
using DriveWizard.Utils;
using DriveWizard.Component.Database.Data;

namespace DriveWizard.Component.Database
{
    class DbReferenceDocument
    {
        public const string LogTag = "DbReferenceDocument";

        ///////////////////////////

        public static ReferenceDocumentData GetReferenceDocumentAlarmList(InverterItem inverterItem, string alarmType)
        {
            // Created up front so callers get an empty list, never null, both on error and when
            // nothing matches.
            ReferenceDocumentData documentData = new ReferenceDocumentData();

            SQLiteDB db = DbApi.OpenDatabase();

            // 連携データベースから言語区分を取得する(バッチ処理で使用する。)
            DbApi.GetSettingLocaleId(inverterItem.SrgKey);

            try
            {
                StringBuilder sql = new StringBuilder();
                // Every join is an inner join, so a list entry appears only when its version row,
                // its alarm row and the alarm-name text all exist. The WHERE clause keeps only the
                // alarm document type for this inverter.
                sql.Append(" SELECT");
                sql.Append("   refDocVerMng._id docVer_id, refDocVerMng.document_type, refDocListMng._id docList_id, masterAlarmInfoMng.alarm_code, masterLang.language");
                sql.Append(" FROM");
                sql.Append("   reference_document_version_manager refDocVerMng ");
                sql.Append(" INNER JOIN");
                sql.Append("   reference_document_list_manager refDocListMng ");
                sql.Append(" ON");
                sql.Append("   refDocVerMng._id = refDocListMng.reference_document_version_manager_id");
                sql.Append("   INNER JOIN");
                sql.Append("     master_alarm_info_manager masterAlarmInfoMng ");
                sql.Append("   ON");
                sql.Append("     refDocListMng.master_alarm_info_manager_id = masterAlarmInfoMng._id");
                sql.Append("     INNER JOIN");
                sql.Append("       master_language masterLang ");
                sql.Append("     ON");
                sql.Append("       masterAlarmInfoMng.alarm_name_id = masterLang._id");
                sql.Append(" WHERE");
                // The inverter key and the document-type constant are placed into the SQL text
                // directly, while alarmType goes through the ? placeholder. A null alarmType is
                // bound as an empty string rather than as null.
                sql.Append("   refDocVerMng.master_inverter_manager_id = " + inverterItem.SrgKey);
                sql.Append(" AND");
                sql.Append("   refDocVerMng.document_type = " + DbConstantInfo.DocumentType.DocumentTypeAlarm);   // 警告リスト
                sql.Append(" AND");
                sql.Append("   masterAlarmInfoMng.alarm_type = ?");

                // 警告リスト取得
                foreach (VDbAlarmList dto in db.Query<VDbAlarmList>(sql.ToString(), new string[] { alarmType ?? "" }))
                {
                    ReferenceDocumentItem item = new ReferenceDocumentItem();
                    // The ids and document_type arrive as strings and are parsed with int.Parse. A
                    // non-numeric value throws, ends the loop in the catch, and leaves only the
                    // items added so far.
                    item.ReferenceDocumentVersionSrgKey = int.Parse(dto.docVer_id);
                    item.ReferenceDocumentType = int.Parse(dto.document_type);
                    item.MasterInverterManagerSrgKey = inverterItem.SrgKey;
                    item.ReferenceDocumentListManagerSrgKey = int.Parse(dto.docList_id);
                    // ListName joins the alarm code and its name with one space; for example, code
                    // "A1" and text "Text" give "A1 Text". AlarmType echoes the caller's argument,
                    // null included.
                    item.ListName = dto.alarm_code + " " + dto.language;
                    item.AlarmType = alarmType;
                    documentData.ItemList.Add(item);
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetReferenceDocumentAlarmList() Exception" + e.Message);
            }

            return documentData;
        }

        ////////////////////////////////////////////////////////////////
        //
        // Data set Parameter Monitor Name Sub List
        //

        public static ReferenceDocumentData GetReferenceDocumentParameterMonitorSubList(string inverterModelName, string category)
        {
            // Resolves the inverter name to its master_inverter_manager _id and passes it to the
            // int overload. A null name is bound as an empty string.
            SQLiteDB db = DbApi.OpenDatabase();

            StringBuilder sql = new StringBuilder();

            sql.Append(" SELECT");
            sql.Append("   _id");
            sql.Append(" FROM");
            sql.Append("   master_inverter_manager");
            sql.Append("  WHERE");
            sql.Append("   inverter_name = ?");
            // This lookup sits outside any try, so unlike the rest of this class a failure here
            // propagates to the caller instead of producing empty data.
            int masterInverterManagerSrgKey = db.ExecuteScalar<int>(sql.ToString(), new string[] { inverterModelName ?? "" });

            return GetReferenceDocumentParameterMonitorSubList(masterInverterManagerSrgKey, category);
        }

        /// <summary>
        /// Works in two steps. It first finds the master_category_manager _id for this inverter and
        /// category_id, then lists the sub-categories under that id from parameter and monitor
        /// documents.
        /// </summary>
        public static ReferenceDocumentData GetReferenceDocumentParameterMonitorSubList(int masterInverterManagerSrgKey, string category)
        {
            ReferenceDocumentData documentData = new ReferenceDocumentData();

            SQLiteDB db = DbApi.OpenDatabase();

            // The -1 never reaches the second query: if the first query throws, control goes
            // straight to the catch.
            int masterCategoryManagerId = -1;

            try
            {
                // カテゴリのIDを取得
                StringBuilder sql = new StringBuilder();
                sql.Append(" SELECT");
                sql.Append("   _id");
                sql.Append(" FROM");
                sql.Append("   master_category_manager");
                sql.Append(" WHERE");
                sql.Append("   master_inverter_manager_id = " + masterInverterManagerSrgKey);
                sql.Append(" AND");
                sql.Append("   category_id = ?");
                // category is bound as a parameter, with null sent as an empty string, while the
                // inverter key is written into the text.
                masterCategoryManagerId = db.ExecuteScalar<int>(sql.ToString(), new string[] { category ?? "" });

                // サブカテゴリリストを取得
                sql = new StringBuilder();
                sql.Append(" SELECT");
                sql.Append("   refDocVerMng._id docVer_id, refDocVerMng.document_type, refDocListMng._id docList_id, masterSubCateMng.sub_category_id, masterLang.language");
                sql.Append(" FROM");
                sql.Append("   reference_document_version_manager refDocVerMng ");
                sql.Append(" INNER JOIN");
                sql.Append("   reference_document_list_manager refDocListMng ");
                sql.Append(" ON");
                sql.Append("   refDocVerMng._id = refDocListMng.reference_document_version_manager_id");
                sql.Append("   INNER JOIN");
                sql.Append("     master_sub_category_manager masterSubCateMng ");
                sql.Append("   ON");
                sql.Append("     refDocListMng.master_sub_category_manager_id = masterSubCateMng._id");
                sql.Append("     INNER JOIN");
                sql.Append("       master_language masterLang ");
                sql.Append("     ON");
                sql.Append("       masterSubCateMng.sub_category_name_id = masterLang._id");
                sql.Append(" WHERE");
                sql.Append("   refDocVerMng.master_inverter_manager_id = " + masterInverterManagerSrgKey);
                sql.Append(" AND");
                // Monitor and parameter types are accepted in one OR. The opening parenthesis here
                // and the closing one on the next line keep that OR from escaping the surrounding
                // AND conditions.
                sql.Append("   (refDocVerMng.document_type = " + DbConstantInfo.DocumentType.DocumentTypeMonitor);   // モニタリスト
                sql.Append("   OR  refDocVerMng.document_type = " + DbConstantInfo.DocumentType.DocumentTypeParameter + ")");   // パラメータリスト
                sql.Append(" AND");
                // The category id found above limits the result to sub-categories of the requested
                // category. All joins are inner, so a sub-category without a language row is left
                // out.
                sql.Append("   masterSubCateMng.master_category_manager_id = " + masterCategoryManagerId);

                // サブカテゴリのリストを取得
                foreach (VDbMonitorParameterList dto in db.Query<VDbMonitorParameterList>(sql.ToString()))
                {
                    // 対象をデータリストに追加
                    ReferenceDocumentItem item = new ReferenceDocumentItem();
                    item.ReferenceDocumentVersionSrgKey = int.Parse(dto.docVer_id);
                    item.ReferenceDocumentType = int.Parse(dto.document_type);
                    item.MasterInverterManagerSrgKey = masterInverterManagerSrgKey;
                    item.ReferenceDocumentListManagerSrgKey = int.Parse(dto.docList_id);
                    // SubcategoryNo keeps the sub_category_id text as read. ListName holds only
                    // the translated name, with no code prefix, unlike the alarm list.
                    item.SubcategoryNo = dto.sub_category_id;
                    item.ListName = dto.language;
                    documentData.ItemList.Add(item);
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetReferenceDocumentParameterMonitorList() Exception" + e.Message);
            }

            return documentData;
        }


        ////////////////////////////////////////////////////////////////
        //
        // Data set State
        //

        public static ReferenceDocumentData GetReferenceDocumentStateList(int masterInverterManagerSrgKey)
        {
            ReferenceDocumentData documentData = new ReferenceDocumentData();

            SQLiteDB db = DbApi.OpenDatabase();

            // 連携データベースから言語区分を取得する(バッチ処理で使用する。)
            DbApi.GetSettingLocaleId(masterInverterManagerSrgKey);

            try
            {
                StringBuilder sql = new StringBuilder();
                sql.Append(" SELECT");
                sql.Append("   refDocVerMng._id docVer_id, refDocVerMng.document_type, refDocListMng._id docList_id, masterLang.language");
                sql.Append(" FROM");
                sql.Append("   reference_document_version_manager refDocVerMng ");
                sql.Append(" INNER JOIN");
                sql.Append("   reference_document_list_manager refDocListMng ");
                sql.Append(" ON");
                sql.Append("   refDocVerMng._id = refDocListMng.reference_document_version_manager_id");
                sql.Append("     INNER JOIN");
                sql.Append("       master_language masterLang ");
                sql.Append("     ON");
                // State lists take their display name from the list row's own list_name_id rather
                // than from an alarm or sub-category row, so only the version and list tables join
                // before master_language.
                sql.Append("       refDocListMng.list_name_id = masterLang._id");
                sql.Append(" WHERE");
                sql.Append("   refDocVerMng.master_inverter_manager_id = " + masterInverterManagerSrgKey);
                sql.Append(" AND");
                sql.Append("   refDocVerMng.document_type = " + DbConstantInfo.DocumentType.DocumentTypeState);   // 状態監視

                // ドキュメントのリスト一覧
                foreach (VDbStateList dto in db.Query<VDbStateList>(sql.ToString()))
                {
                    // 新Model
                    ReferenceDocumentItem item = new ReferenceDocumentItem();
                    item.MasterInverterManagerSrgKey = masterInverterManagerSrgKey;
                    item.ReferenceDocumentVersionSrgKey = int.Parse(dto.docVer_id);
                    item.ReferenceDocumentType = int.Parse(dto.document_type);
                    item.ReferenceDocumentListManagerSrgKey = int.Parse(dto.docList_id);
                    item.ListName = dto.language;
                    documentData.ItemList.Add(item);
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetReferenceDocumentStateList() Exception" + e.Message);
            }

            return documentData;
        }

        ////////////////////////////////////////////////////////////////
        //
        // アラームリスト、状態監視リスト、パラメータリスト、モニタリスト
        //

        /// <summary>
        /// サブリストビュー用データを取得する
        /// </summary>
        /// <param name="documentType"></param>
        /// <param name="masterInverterManagerSrgKey"></param>
        /// <param name="referenceDocumentListSrgKey"></param>
        /// <returns></returns>
        public static ReferenceDocumentData GetReferenceDocumentSubList(int documentType, int masterInverterManagerSrgKey, int referenceDocumentListSrgKey)
        {
            ReferenceDocumentData documentData = new ReferenceDocumentData();

            SQLiteDB db = DbApi.OpenDatabase();

            try
            {
                // 書面種類 １：警告リスト　２：パラメータリスト　３：状態監視リスト　４：モニタリスト
                // 基本、文字列の型名を記入していく。表示の関係上、状態監視リスト・警告リストの書面はリストの片表示のため　
                //テーブルの名称型文字列を入力しておく
                // パラメータリスト・モニタリストは詳細画面があるので、リストの文字列を取得する為"型名"を入力しておく
                // case2,4は
                // 型名
                // case 1,3は
                // 文字列

                StringBuilder sql = new StringBuilder();
                sql.Append(" SELECT");
                // The coalesce takes the first non-null of the sub-list's own text, the
                // parameter's number and the monitor's number. For example, a sub-list row with no
                // name text but a linked parameter yields that parameter's parameter_no.
                sql.Append("     coalesce(mstLangRefDocSubListMng.language,prmInfoMng.parameter_no,monitorInfoMng.parameter_no) mstLangRefDocSubListMngLang,");
                sql.Append("     refDocSubListMng._id refDocSubListMng_id,");
                // The parameter or monitor display name is chosen the same way; it is null when
                // the sub-list row links to neither or their name text is missing.
                sql.Append("     coalesce(mstLangParameter.language,mstLangMonitor.language) parameterName,");
                // Alarm note text is null unless the list entry links to an alarm row that has a
                // note.
                sql.Append("     mstLangAlarm.language");
                sql.Append(" FROM");
                sql.Append("     master_inverter_manager mstInvMng ");
                sql.Append("     inner join");
                sql.Append("         reference_document_version_manager refDocVerMng");
                sql.Append("     on  mstInvMng._id = refDocVerMng.master_inverter_manager_id");
                // For parameter or monitor requests, the version join accepts both types and adds
                // no placeholder for the type. Any other type is bound as the first ?. This branch
                // must agree with the argument array built below, which has two or three values.
                if (DbConstantInfo.DocumentType.DocumentTypeParameter == documentType ||
                    DbConstantInfo.DocumentType.DocumentTypeMonitor == documentType)
                {
                    sql.Append("     and (refDocVerMng.document_type = " + DbConstantInfo.DocumentType.DocumentTypeParameter);   //パラメタリスト
                    sql.Append("     or refDocVerMng.document_type = " + DbConstantInfo.DocumentType.DocumentTypeMonitor + ")");   //モニターリスト
                }
                else
                {
                    sql.Append("     and refDocVerMng.document_type = ?");
                }
                sql.Append("     and mstInvMng._id = ? ");
                // The text GetInverterVersionQuery returns is appended inside the ON clause of the
                // version join. Any ? it contained would shift the positional arguments passed
                // below.
                sql.Append(DbApi.GetInverterVersionQuery("mstInvMng", masterInverterManagerSrgKey));
                sql.Append("     inner join");
                sql.Append("         reference_document_list_manager refDocListMng");
                sql.Append("     on  refDocListMng.reference_document_version_manager_id = refDocVerMng._id");
                // The list key is the reference_document_list_manager _id stored by the list-level
                // methods. This is an inner join, so an unknown key yields no rows.
                sql.Append("     and refDocListMng._id = ?");
                sql.Append("     left outer join");
                sql.Append("         master_language mstLangRefDocListMng");
                sql.Append("     on  mstLangRefDocListMng._id = refDocListMng.list_name_id");
                sql.Append("     left outer join");
                sql.Append("         master_sub_category_manager mstSubCategoryMng");
                sql.Append("     on  refDocListMng.master_sub_category_manager_id = mstSubCategoryMng._id");
                sql.Append("     left outer join");
                sql.Append("         master_alarm_info_manager mstAlarmInfoMng");
                sql.Append("     on  mstAlarmInfoMng._id = refDocListMng.master_alarm_info_manager_id ");
                // Sub-list rows are inner-joined, so a list entry with no sub-list rows produces
                // nothing. Every text lookup after this is a left join and may come back null.
                sql.Append(" inner join");
                sql.Append("     reference_document_sub_list_manager refDocSubListMng");
                sql.Append(" on  refDocSubListMng.reference_document_list_manager_id = refDocListMng._id");
                sql.Append(" left outer join");
                sql.Append("     master_language mstLangRefDocSubListMng");
                sql.Append(" on  mstLangRefDocSubListMng._id = refDocSubListMng.sub_list_name_id");
                sql.Append(" left outer join");
                sql.Append("     parameter_info_manager prmInfoMng");
                sql.Append(" on  prmInfoMng._id = refDocSubListMng.parameter_info_manager_id");
                sql.Append(" left outer join");
                sql.Append("     master_language mstLangParameter");
                sql.Append(" on  prmInfoMng.parameter_name_id = mstLangParameter._id");
                sql.Append(" left outer join");
                sql.Append("     monitor_info_manager monitorInfoMng");
                sql.Append(" on  monitorInfoMng._id = refDocSubListMng.monitor_info_manager_id");
                sql.Append(" left outer join");
                sql.Append("     master_language mstLangMonitor");
                sql.Append(" on  monitorInfoMng.parameter_name_id = mstLangMonitor._id");
                sql.Append("     left outer join");
                sql.Append("         master_language mstLangAlarm");
                sql.Append("     on  mstAlarmInfoMng.alarm_note_id = mstLangAlarm._id  ");

                List<VDbDocumentSubList> list;

                // Arguments follow the order of the placeholders: the document type (only outside
                // parameter/monitor), then the inverter key, then the list key.
                if (DbConstantInfo.DocumentType.DocumentTypeParameter == documentType ||
                    DbConstantInfo.DocumentType.DocumentTypeMonitor == documentType)
                {
                    // sql文　を実行
                    list = db.Query<VDbDocumentSubList>(sql.ToString(),
                        new string[] { masterInverterManagerSrgKey.ToString(),
                       referenceDocumentListSrgKey.ToString() });
                }
                else
                {
                    // sql文　を実行
                    list = db.Query<VDbDocumentSubList>(sql.ToString(),
                        new string[] { documentType.ToString(),
                       masterInverterManagerSrgKey.ToString(),
                       referenceDocumentListSrgKey.ToString() });
                }

                foreach (VDbDocumentSubList dto in list)
                {
                    // 格納用
                    ReferenceDocumentSubItem item = new ReferenceDocumentSubItem();

                    // 書面種類戻り値で切り替え
                    switch (documentType)
                    {
                        case DbConstantInfo.DocumentType.DocumentTypeAlarm:    //警告リスト
                        case DbConstantInfo.DocumentType.DocumentTypeState:    //状態監視リスト
                            //  文字列
                            item.ListName = dto.mstLangRefDocSubListMngLang;
                            item.SrgKey = int.Parse(dto.refDocSubListMng_id);
                            item.AlarmNote = dto.language;
                            break;
                        case DbConstantInfo.DocumentType.DocumentTypeParameter:    //パラメータリスト
                        case DbConstantInfo.DocumentType.DocumentTypeMonitor:  //モニタリスト
                            //  型名
                            item.ParameterNo = dto.mstLangRefDocSubListMngLang;
                            item.SrgKey = int.Parse(dto.refDocSubListMng_id);
                            // パラメータ名
                            item.ListName = dto.parameterName;
                            break;
                        default:
                            break;
                    }

                    // リストに追加
                    if (item.ListName != null)
                    {
                        // Rows without a display name are skipped rather than shown blank. An
                        // example is an alarm sub-list row whose own text, parameter number and
                        // monitor number are all null.
                        documentData.ItemSubList.Add(item);
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetReferenceDocumentSubList() Exception" + e.Message);
            }

            return documentData;
        }

        /////////////////////////////////////////////////////////////////////

        public static ReferenceDocumentData GetReferenceDocumentSelectInfo(int referenceDocumentListSubSrgKey)
        {
            // Returns every detail row for one sub-list entry, whose key is the SrgKey produced by
            // GetReferenceDocumentSubList. Several detail rows give several items, in the order
            // the database returns them.
            ReferenceDocumentData documentData = new ReferenceDocumentData();

            SQLiteDB db = DbApi.OpenDatabase();

            try
            {
                StringBuilder sql = new StringBuilder();
                sql.Append(" SELECT");
                sql.Append("     mstLangConf.language mstLangConfLang,");
                sql.Append("     mstLangDeal.language mstLangDealLang ");
                sql.Append(" FROM");
                sql.Append("     reference_document_detail_manager refDocDetailMng ");
                // The confirmation text is inner-joined, so a detail row without it is dropped.
                // The deal text is left-joined, so Deal is null when it is missing.
                sql.Append("     inner join");
                sql.Append("         master_language mstLangConf");
                sql.Append("     on  mstLangConf._id = refDocDetailMng.confirmation_id");
                sql.Append("     left outer join");
                sql.Append("         master_language mstLangDeal");
                sql.Append("     on  mstLangDeal._id = refDocDetailMng.deal_id");
                sql.Append(" where");
                sql.Append("     refDocDetailMng.reference_document_sub_list_manager_id = ?");

                // sql文　を実行
                foreach (VDbDocumentSelectInfo dto in db.Query<VDbDocumentSelectInfo>(sql.ToString(), new String[] { referenceDocumentListSubSrgKey.ToString() }))
                {
                    // 格納用
                    ReferenceDocumentSubItemInfo item = new ReferenceDocumentSubItemInfo();
                    // 内容
                    item.Confirmation = dto.mstLangConfLang;
                    // 判定又は処置
                    item.Deal = dto.mstLangDealLang;
                    // リストに追加
                    documentData.ItemSubInfoList.Add(item);
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetReferenceDocumentSelectInfo() Exception" + e.Message);
            }

            return documentData;
        }

    }
}
