/*
 * Searches the reference documents of one inverter model for a keyword, across alarm, parameter
 * and abnormal-state documents, and returns the hits with per-type and total counts.
 * SearchReferenceDocument first escapes the keyword for SQL LIKE. It then runs the alarm/state
 * query twice, once per document type, and runs the parameter/monitor query once. Each query
 * method opens the database, builds its SQL, binds the escaped keyword as a parameter and maps
 * each row into a ReferenceDocumentOrderData. Each list is sorted and capped at 100 rows. A
 * failure while querying or parsing is logged, and the method returns whatever rows were mapped
 * before it.
 */
using DriveWizard.Component.Database.Data;
using DriveWizard.Model.Document;
using DriveWizard.Utils;
using System;
using System.Collections.Generic;
using System.Text;

namespace DriveWizard.Component.Database
{
    /// <summary>
    /// 参考资料の検索
    /// </summary>
    public class DbReferenceDocumentSearch
    {

        /// <summary>
        /// LogTag
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public const string LogTag = "DbReferenceDocumentSearch";

        /// <summary>
        /// 参考资料の検索
        /// </summary>
        /// <param name="srgKey">モデルstg_key</param>
        /// <param name="keyWord">検索キーワード</param>
        /// <returns></returns>
        public static ReferenceDocumentSearchResultData SearchReferenceDocument(int srgKey, string keyWord)
        {
            // When the keyword is null this object is returned as constructed, and no query runs.
            var result = new ReferenceDocumentSearchResultData();

            // After escaping, the keyword is safe for the `escape '$'` clause that both queries
            // use.
            keyWord = CheckKeyWord(keyWord);

            // An empty, non-null keyword still runs the queries. It turns into the pattern '%%',
            // so every row with a non-null name can match, up to 100 per list.
            if (keyWord != null)
            {
                // Alarms and abnormal states share one query method. Only the document type
                // differs, and that type also decides whether the alarm code is part of the
                // searched text.
                result.Alarm = SearchReferenceDocumentAlarmAndState(DbConstantInfo.DocumentType.DocumentTypeAlarm, srgKey, keyWord);
                result.AlarmHitCount = result.Alarm.Count;

                // The parameter query does not use the document type passed in to filter rows.
                // Each row's DocumentType is read from the database, so this list can hold both
                // parameter and monitor entries.
                result.Param = SearchReferenceDocumentParameterCategory
                    (DbConstantInfo.DocumentType.DocumentTypeParameter, srgKey, keyWord);
                result.ParamHitCount = result.Param.Count;

                result.Trouble = SearchReferenceDocumentAlarmAndState(DbConstantInfo.DocumentType.DocumentTypeState, srgKey, keyWord);
                result.TroubleHitCount = result.Trouble.Count;

                // Each list holds at most 100 rows, so the total is at most 300. For example, 3
                // alarms, 100 parameters and 0 states give 103.
                result.TotalHitCount = result.AlarmHitCount + result.ParamHitCount + result.TroubleHitCount;
            }

            return result;
        }

        /// <summary>
        /// 検索キーワードのチェック
        /// </summary>
        /// <param name="keyWord"></param>
        /// <returns></returns>
        private static string CheckKeyWord(string keyWord)
        {
            if (keyWord == null)
            {
                return null;
            }

            // "$" must be doubled first. If it came later, the "$" characters added for "%" and
            // "_" would be doubled again. Example: "a_5%" becomes "a$_5$%", which LIKE reads as
            // the literal text "a_5%".
            return keyWord.Replace("$", "$$").Replace("%", "$%").Replace("_", "$_");
        }

        /// <summary>
        /// アラームまたは異常状態保留より参考資料を検索します。
        /// </summary>
        /// <param name="documentType">ドキュメントタイプ</param>
        /// <param name="srgKey">モデルstg_key</param>
        /// <param name="keyWord">検索キーワード</param>
        /// <returns></returns>
        private static List<ReferenceDocumentOrderData> SearchReferenceDocumentAlarmAndState(
            int documentType, int srgKey, string keyWord)
        {
            // The database is opened outside the try block, so a failure to open reaches the
            // caller instead of being logged here.
            var db = DbApi.OpenDatabase();
            var datas = new List<ReferenceDocumentOrderData>();

            try
            {
                ReferenceDocumentOrderData data;
                var sb = new StringBuilder();
                sb.Append(" select");
                sb.Append("     *");
                sb.Append(" from");
                sb.Append("     (");
                sb.Append("         select");
                sb.Append("             mstInvMng.inverter_name InverterId,");
                sb.Append("             mstInvMng._id,");
                sb.Append("             refDocVerMng.document_type,");

                // For alarms, the searched and displayed name is the alarm code, a space and the
                // list name, so the keyword can match the code as well. In SQLite, concatenating
                // with NULL yields NULL, so an alarm row with no matching alarm info gets a NULL
                // name that LIKE never matches.
                if (DbConstantInfo.DocumentType.DocumentTypeAlarm == documentType)
                {
                    sb.Append("             mstAlarmInfoMng.alarm_code || ' ' ||mstLangRefDocListMng.language mstLangRefDocListMngLang,");
                }
                else
                {
                    sb.Append("             mstLangRefDocListMng.language mstLangRefDocListMngLang,");
                }

                sb.Append("             refDocListMng._id refDocListMng_id,");
                sb.Append("             refDocVerMng._id refDocVerMng_id,");
                sb.Append("             inverterMstLang.language");

                sb.Append("         from");
                sb.Append("             master_inverter_manager mstInvMng ");
                sb.Append("             inner join");
                sb.Append("                 master_language inverterMstLang");
                sb.Append("             on  inverterMstLang._id = mstInvMng.inverter_supplementary_id");
                sb.Append("             inner join");
                sb.Append("                 reference_document_version_manager refDocVerMng");
                sb.Append("             on  mstInvMng._id = refDocVerMng.master_inverter_manager_id ");
                // The document type and model key are integers written straight into the SQL text.
                // Only the keyword is bound as a parameter.
                sb.Append("             and refDocVerMng.document_type = " + documentType);
                sb.Append("             inner join");
                sb.Append("                 reference_document_list_manager refDocListMng");
                sb.Append("             on  refDocListMng.reference_Document_version_manager_id = refDocVerMng._id");
                sb.Append("             inner join");
                sb.Append("                 master_language mstLangRefDocListMng");
                sb.Append("             on  mstLangRefDocListMng._id = refDocListMng.list_name_id");
                sb.Append("             left outer join");
                sb.Append("                 master_alarm_info_manager mstAlarmInfoMng");
                sb.Append("             on  mstAlarmInfoMng._id = refDocListMng.master_alarm_info_manager_id");
                sb.Append("             where");
                // The inner query is limited to one inverter model, so every hit belongs to
                // srgKey.
                sb.Append("             mstInvMng._id = " + srgKey);
                sb.Append("     )");
                sb.Append(" where");
                // The filter sits on the outer query because it tests the alias computed in the
                // inner select. The single ? is bound to keyWord, and '$' is the escape character
                // set up by CheckKeyWord.
                sb.Append("     mstLangRefDocListMngLang like '%' || ? || '%' escape '$'");
                sb.Append(" order by");
                sb.Append("     mstLangRefDocListMngLang asc");
                // Sorting happens before the limit, so the 100 rows kept are the first 100 names
                // in ascending order.
                sb.Append(" limit 100");

                // Values come back as strings. int.Parse throws on a null or non-numeric id, which
                // jumps to the catch and drops the remaining rows.
                foreach (VDbSearchDocumentAlarmState vo in db.Query<VDbSearchDocumentAlarmState>(sb.ToString(), keyWord))
                {
                    data = new ReferenceDocumentOrderData();
                    // The display name takes the form "inverter name(supplementary language
                    // text)".
                    data.InverterModelName = vo.InverterId + "(" + vo.language + ")";
                    data.MasterInverterManagerSrgKey = int.Parse(vo._id);
                    // The type is taken from the argument because the SQL already restricted rows
                    // to it.
                    data.DocumentType = documentType;
                    data.ListName = vo.mstLangRefDocListMngLang;
                    data.ReferenceDocumentListSrgKey = int.Parse(vo.refDocListMng_id);
                    data.ReferenceDocumentVersionSrgKey = int.Parse(vo.refDocVerMng_id);
                    datas.Add(data);
                }
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so the caller cannot tell an error
                // from a search with few or no hits.
                LogUtil.e(LogTag, "SearchReferenceDocumentAlarmAndState() Exception" + e.Message);
            }

            return datas;
        }

        /// <summary>
        /// パラメーターまたはモニターよりカテゴリーを検索します。
        /// </summary>
        /// <param name="documentType">ドキュメントタイプ</param>
        /// <param name="srgKey">モデルstg_key</param>
        /// <param name="keyWord">検索キーワード</param>
        /// <returns></returns>
        private static List<ReferenceDocumentOrderData> SearchReferenceDocumentParameterCategory(
            int documentType, int srgKey, string keyWord)
        {
            // As in the alarm/state query, opening the database is not covered by the catch below.
            var db = DbApi.OpenDatabase();
            var datas = new List<ReferenceDocumentOrderData>();

            try
            {

                ReferenceDocumentOrderData data;

                var sb = new StringBuilder();
                sb.Append(" select");
                sb.Append("     inverterName,");
                sb.Append("     master_inverter_manager_id,");
                sb.Append("     document_type,");
                sb.Append("     parameter_no,");
                sb.Append("     parameter_name,");
                sb.Append("     refDocListMng_id,");
                sb.Append("     refDocVerMng_id,");
                sb.Append("     refDocSubListMng._id refDocSubListMng_id,");
                sb.Append("     inverterDesc");
                sb.Append(" from");
                sb.Append("     (");
                sb.Append("         select");
                sb.Append("             mstInvMng.inverter_name inverterName,");
                sb.Append("             mstInvMng._id master_inverter_manager_id,");
                sb.Append("             refDocVerMng.document_type,");
                // Parameter and monitor tables are both left-joined on the subcategory. coalesce
                // takes the parameter value when one exists and otherwise the monitor value.
                sb.Append("             coalesce(paramInfoManager.parameter_no, monitorInfoManager.parameter_no) parameter_no,");
                sb.Append("             coalesce(parameterLang.language, monitorLang.language) parameter_name,");
                sb.Append("             refDocListMng._id refDocListMng_id,");
                sb.Append("             refDocVerMng._id refDocVerMng_id,");
                // srgKey is the id of the matched parameter or monitor row. The outer join uses it
                // to find the sub-list entry.
                sb.Append("             coalesce(paramInfoManager._id, monitorInfoManager._id) srgKey,");
                sb.Append("             inverterMstLang.language inverterDesc");

                sb.Append("         from");
                sb.Append("             master_inverter_manager mstInvMng");
                sb.Append("             inner join");
                sb.Append("                 master_language inverterMstLang");
                sb.Append("             on  inverterMstLang._id = mstInvMng.inverter_supplementary_id");
                sb.Append("             inner join");
                sb.Append("                 master_sub_category_manager mstSubCategoryMng");
                sb.Append("             on  mstSubCategoryMng.master_inverter_manager_id = mstInvMng._id ");
                sb.Append("             inner join");
                sb.Append("                 reference_document_version_manager refDocVerMng");
                sb.Append("             on  mstInvMng._id = refDocVerMng.master_inverter_manager_id ");
                sb.Append("             inner join");
                sb.Append("                 reference_document_list_manager refDocListMng");
                sb.Append("             on  refDocListMng.reference_document_version_manager_id = refDocVerMng._id");
                // A list entry must belong both to this version record and to this subcategory,
                // which ties each document entry to its category.
                sb.Append("             and mstSubCategoryMng._id = refDocListMng.master_sub_category_manager_id ");
                sb.Append("             left outer join");
                sb.Append("                 parameter_info_manager paramInfoManager");
                sb.Append("             on  paramInfoManager.master_sub_category_manager_id = mstSubCategoryMng._id");
                sb.Append("             left outer join");
                sb.Append("                 master_language parameterLang");
                sb.Append("             on  parameterLang._id = paramInfoManager.parameter_name_id");
                sb.Append("             left outer join");
                sb.Append("                 monitor_info_manager monitorInfoManager");
                sb.Append("             on  monitorInfoManager.master_sub_category_manager_id = mstSubCategoryMng._id");
                sb.Append("             left outer join");
                sb.Append("                 master_language monitorLang");
                sb.Append("             on  monitorLang._id = monitorInfoManager.parameter_name_id");
                sb.Append("             where");
                sb.Append("             mstInvMng._id = " + srgKey);
                sb.Append("     )");
                // The sub-list row is chosen by document type. Parameter rows match on
                // parameter_info_manager_id and monitor rows on monitor_info_manager_id. For any
                // other type the CASE yields NULL, nothing joins, and refDocSubListMng_id stays
                // null.
                sb.Append("     left outer join");
                sb.Append("         reference_document_sub_list_manager refDocSubListMng");
                sb.Append("     on  case");
                sb.Append("             when document_type = " + DbConstantInfo.DocumentType.DocumentTypeParameter + " then srgKey = refDocSubListMng.parameter_info_manager_id");
                sb.Append("             when document_type = " + DbConstantInfo.DocumentType.DocumentTypeMonitor + " then srgKey = refDocSubListMng.monitor_info_manager_id");
                sb.Append("         end");
                sb.Append(" where");
                // The keyword is tested against both the number and the name. The two ?
                // placeholders are bound in order to the same keyword.
                sb.Append("     parameter_no like '%' || ? || '%' escape '$'");
                sb.Append(" or  parameter_name like '%' || ? || '%' escape '$'");
                sb.Append(" order by ");
                // Sorting is by parameter number as text, so "10" comes before "9".
                sb.Append("     parameter_no asc");
                sb.Append(" limit 100");

                // keyWord is passed twice, once for each placeholder in the WHERE clause.
                foreach (VDbSearchDocumentParameterMonitor vo in db.Query<VDbSearchDocumentParameterMonitor>(sb.ToString(), keyWord, keyWord))
                {
                    data = new ReferenceDocumentOrderData();
                    data.InverterModelName = vo.inverterName + "(" + vo.inverterDesc + ")";
                    data.MasterInverterManagerSrgKey = int.Parse(vo.master_inverter_manager_id);
                    // Unlike the alarm/state query, the type is parsed from each row, because this
                    // query returns both parameter and monitor rows.
                    data.DocumentType = int.Parse(vo.document_type);
                    // The list name is the parameter number, the colon string from resources and
                    // the parameter name.
                    data.ListName = vo.parameter_no + ResourceUtil.GetString(Application.ResourceDefine.Strings.colon) + vo.parameter_name;
                    data.ReferenceDocumentListSrgKey = int.Parse(vo.refDocListMng_id);
                    data.ReferenceDocumentVersionSrgKey = int.Parse(vo.refDocVerMng_id);

                    // The sub-list id comes from a left outer join and can be null; the key then
                    // keeps its default value.
                    if (vo.refDocSubListMng_id != null)
                    {
                        // This parse runs only when a sub-list row was joined.
                        data.ReferenceDocumentListSubSrgKey = int.Parse(vo.refDocSubListMng_id);
                    }
                    datas.Add(data);
                }
            }
            catch (Exception e)
            {
                // As in the other query, a failure is logged and the rows already mapped are
                // returned.
                LogUtil.e(LogTag, "SearchReferenceDocumentParameterCategory() Exception" + e.Message);
            }

            return datas;
        }
    }
}
