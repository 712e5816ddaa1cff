/*
 * Loads the selectable values of a division constant and of a sub division constant, with
 * localized names and descriptions taken from master_language. Each method builds one query, maps
 * its rows to ParameterDetailDivisionConstItem, and keeps only rows whose combined value-and-name
 * label is non-empty. GetDivisionConstDetail also returns each value's
 * master_sub_division_const_manager_id, the same column GetSubDivisionConstDetail filters on.
 * Errors are logged, and an empty or partial list is returned.
 */
namespace DriveWizard.Component.Database
{
    using static DriveWizard.Application.ResourceDefine;
    using DriveWizard.Component.Database.Data;
    using DriveWizard.Model.Document;
    using DriveWizard.Utils;
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// DivisionConst detail information processing class
    /// </summary>
    internal class DbMstDivisionConstDetail
    {
        public const string LogTag = "DbMstDivisionConstDetail";

        /// <summary>
        /// Get DivisionConst detail information
        /// </summary>
        /// <param name="MasterDivisionConstMngId">DivisionConst management SRG</param>
        /// <returns>Search result</returns>
        public static List<ParameterDetailDivisionConstItem> GetDivisionConstDetail(string MasterDivisionConstMngId)
        {
            var db = DbApi.OpenDatabase();
            var retDataList = new List<ParameterDetailDivisionConstItem>();
            try
            {
                // SQL sentence creation for acquiring DivisionConst details
                var builder = new StringBuilder();
                builder.Append(" select");
                builder.Append("     mstDDiv.value,");
                // Builds the display label in SQL as the value, the localized colon resource, then
                // the division name; value 5 with name Run gives 5, the colon text, then Run. If
                // the name row is missing, the left join yields NULL and the whole concatenation
                // becomes NULL.
                builder.Append("     mstDDiv.value || '").Append(ResourceUtil.GetString(Strings.colon)).Append("' || mstLangDivisionName.language mstLangDivisionName,");
                builder.Append("     mstLangDescriptionName.language mstLangDescriptionName,");
                builder.Append("     mstDDiv.master_sub_division_const_manager_id");
                builder.Append(" from");
                builder.Append("     master_division_const_manager mstDiv ");
                builder.Append("     inner join");
                builder.Append("         master_division_const_detail mstDDiv");
                builder.Append("     on  mstDDiv.master_division_const_manager_id = mstDiv._id ");
                // The left joins keep values that have no name or description row, so empty labels
                // are removed in code rather than by SQL.
                builder.Append("     left outer join");
                builder.Append("         master_language mstLangDivisionName");
                builder.Append("     on  mstLangDivisionName._id = mstDDiv.division_name_id");
                builder.Append("     left outer join");
                builder.Append("         master_language mstLangDescriptionName");
                builder.Append("     on  mstLangDescriptionName._id = mstDDiv.description_id");
                builder.Append(" where");
                builder.Append("     mstDiv._id = ?");
                builder.Append(" order by");
                // Values are returned in ascending detail key order.
                builder.Append("     mstDDiv._id");

                // Get DivisionConst management detailed information
                var listDivisionConstDetail = db.Query<VDbDivisionConstDetail>(builder.ToString(), MasterDivisionConstMngId);

                // Clone and register data
                foreach (var model in listDivisionConstDetail)
                {
                    var retData = new ParameterDetailDivisionConstItem();
                    retData.Value = model.value;
                    retData.MstLangMstDDivLang = model.mstLangDivisionName;
                    retData.MstLangMngMstDDivDescriptionLang = model.mstLangDescriptionName;
                    retData.SubParameterMstDDiv_id = model.master_sub_division_const_manager_id;
                    // Rows whose label came back null or empty are dropped, so a value with no
                    // division name never reaches the caller.
                    if (!string.IsNullOrEmpty(retData.MstLangMstDDivLang))
                    {
                        retDataList.Add(retData);
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetDivisionConstDetail() Exception" + e.Message);
            }

            return retDataList;
        }

        /// <summary>
        /// Get subDivisionConst detail information
        /// </summary>
        /// <param name="MasterSubDivisionConstMngId">Sub DivisionConst management SRG</param>
        /// <returns>Search result</returns>
        public static List<ParameterDetailDivisionConstItem> GetSubDivisionConstDetail(string MasterSubDivisionConstMngId)
        {
            var db = DbApi.OpenDatabase();
            var retDataList = new List<ParameterDetailDivisionConstItem>();
            try
            {
                // SQL sentence creation for acquiring sub DivisionConst details
                var builder = new StringBuilder();
                builder.Append(" select");
                builder.Append("     mstSDDiv.value,");
                // Same label construction as the main query: the value, the colon resource, then
                // the division name.
                builder.Append("     mstSDDiv.value || '").Append(ResourceUtil.GetString(Strings.colon)).Append("' || mstLangDivisionName.language mstLangDivisionName,");
                builder.Append("     mstLangDescriptionName.language mstLangDescriptionName");
                builder.Append(" from");
                builder.Append("     master_division_const_manager mstDiv ");
                builder.Append("     inner join");
                builder.Append("         master_sub_division_const_detail mstSDDiv");
                // The division manager row is matched on the sub manager key, and the where clause
                // filters on that same key. The argument therefore returns rows only if it also
                // exists as an _id in master_division_const_manager.
                builder.Append("     on  mstSDDiv.master_sub_division_const_manager_id = mstDiv._id ");
                // Unlike the main query, the name join is inner, so SQL already removes values
                // without a name row. The description join stays optional.
                builder.Append("     inner join");
                builder.Append("         master_language mstLangDivisionName");
                builder.Append("     on  mstLangDivisionName._id = mstSDDiv.division_name_id");
                builder.Append("     left outer join");
                builder.Append("         master_language mstLangDescriptionName");
                builder.Append("     on  mstLangDescriptionName._id = mstSDDiv.description_id");
                builder.Append(" where");
                builder.Append("     mstSDDiv.master_sub_division_const_manager_id = ?");
                builder.Append(" order by");
                builder.Append("     mstSDDiv._id");
                // Get DivisionConst management detailed information
                var listDivisionConstDetail = db.Query<VDbDivisionConstDetail>(builder.ToString(), MasterSubDivisionConstMngId);

                // Clone and register data
                foreach (var model in listDivisionConstDetail)
                {
                    var retData = new ParameterDetailDivisionConstItem();
                    retData.Value = model.value;
                    retData.MstLangMstDDivLang = model.mstLangDivisionName;
                    // This query does not select master_sub_division_const_manager_id, so
                    // SubParameterMstDDiv_id is left unset on these items.
                    retData.MstLangMngMstDDivDescriptionLang = model.mstLangDescriptionName;
                    if (!string.IsNullOrEmpty(retData.MstLangMstDDivLang))
                    {
                        retDataList.Add(retData);
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetSubDivisionConstDetail() Exception" + e.Message);
            }

            // A failure part-way through returns the rows mapped so far.
            return retDataList;
        }
    }
}
