/*
 * Reads parameter data for the inverter currently selected in InverterInformation from the SQLite
 * database and turns it into view models. Each public method opens the database through DbApi,
 * builds SQL text and maps the returned rows into model objects. If an exception is thrown inside
 * a method's try block, the method logs the message and returns whatever it had built so far
 * instead of throwing. The inverter key is read from InverterInformation on every call, so results
 * follow whichever inverter is selected at that moment. The two tuning readers share one query
 * from GetTuningParameterQuery and must bind its inverter placeholder before their own subcategory
 * placeholder.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static DriveWizard.Component.Utils.SmartOperatorUtil;
using DriveWizard.Component.Memobus.Data;
using Drivewizard.Application;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Component.Database.Data;
using DriveWizard.Utils;
using Exception = System.Exception;

namespace DriveWizard.Component.Database
{
    /// <summary>
    /// Database operation class of parameter setting
    /// </summary>
    public class DbOperationParameterSetting
    {
        /// <summary>
        /// Tag passed to LogUtil.e by every catch block in this class.
        /// </summary>
        private static readonly string LogTag = typeof(DbInverterConnectionInfo).Name;

        /// <summary>
        /// Get Parameter setting history list
        /// </summary>
        /// <returns>DbOperationParameterSettingModel list</returns>
        public static DbOperationParameterSettingModel GetParameterSettingHistoryList()
        {
            // Opened outside the try, so a failure to open propagates to the caller, while
            // everything after it is caught. The method returns at most 100 history rows for the
            // current inverter, highest history id first, each with display strings for the new
            // and old value.
            SQLiteDB database = DbApi.OpenDatabase();
            DbOperationParameterSettingModel dbOperationParameterModel = new DbOperationParameterSettingModel();
            try
            {
                StringBuilder selectSql = new StringBuilder();
                selectSql.Append(" select");
                selectSql.Append("     parameterMngHistory._id historyId,");
                selectSql.Append("     mstInvMng.inverter_name inverter_name,");
                selectSql.Append("     parameterInfoMng.parameter_no parameterNo,");
                selectSql.Append("     parameterInfoMng._id segKey,");
                selectSql.Append("     parameterInfoMng.address address,");
                selectSql.Append("     parameterInfoMng.convert_ux convertUx,");
                selectSql.Append("     mstLangParameter.language parameterName,");
                selectSql.Append("     parameterMngHistory.dialog_type dialogType,");
                // displayNowValue depends on dialog_type. Types 0 and 2 show the stored display
                // text as is. Type 1 appends the colon resource and the division label matched to
                // new_value. Type 3 shows the number and name of the parameter whose address
                // equals new_value. In SQLite, || with a NULL operand yields NULL, so a missing
                // label or unmatched address, like any other dialog_type, falls through coalesce
                // to an empty string.
                selectSql.Append("     coalesce(");
                selectSql.Append("         case");
                selectSql.Append("             when parameterMngHistory.dialog_type = 0 then parameterMngHistory.new_dispvalue");
                // The colon text comes from the resources and is spliced into the SQL as a quoted
                // literal. For new_dispvalue '3' and label 'Label', the column becomes '3', then
                // the colon, then 'Label'. The C# code below looks for the same colon to tell a
                // labelled value from a bare one.
                selectSql.Append("             when parameterMngHistory.dialog_type = 1 then parameterMngHistory.new_dispvalue || '" + ResourceUtil.GetString(Strings.colon) + "' || mstDDivLang.language");
                selectSql.Append("             when parameterMngHistory.dialog_type = 2 then parameterMngHistory.new_dispvalue");
                selectSql.Append("             when parameterMngHistory.dialog_type = 3 then ParameterInfoMngFavorite.parameter_no || '" + ResourceUtil.GetString(Strings.colon) + "' || mstLangParameterFavorite.language");
                selectSql.Append("         end,");
                selectSql.Append("         ''");
                selectSql.Append("     ) displayNowValue,");
                selectSql.Append("     parameterMngHistory.new_value newValue,");
                // Same choice for the old value, using the second set of joins, which match
                // old_value instead of new_value.
                selectSql.Append("     coalesce(");
                selectSql.Append("         case");
                selectSql.Append("             when parameterMngHistory.dialog_type = 0 then parameterMngHistory.old_dispvalue");
                selectSql.Append("             when parameterMngHistory.dialog_type = 1 then parameterMngHistory.old_dispvalue || '" + ResourceUtil.GetString(Strings.colon) + "' || mstDDivLang_History.language");
                selectSql.Append("             when parameterMngHistory.dialog_type = 2 then parameterMngHistory.old_dispvalue");
                selectSql.Append("             when parameterMngHistory.dialog_type = 3 then parameterInfoMngFavoriteHistory.parameter_no || '" + ResourceUtil.GetString(Strings.colon) + "' || mstLangParameterFavoriteHistory.language");
                selectSql.Append("         end,");
                selectSql.Append("         ''");
                selectSql.Append("     ) displayOldValue,");
                selectSql.Append("     parameterMngHistory.old_value oldValue,");
                selectSql.Append("     parameterMngHistory.units_id units,");
                // SQLite formats the timestamp as year/month/day hour:minute, so seconds are
                // dropped from the text handed to the model.
                selectSql.Append("     strftime('%Y/%m/%d %H:%M', parameterMngHistory.history_time_stamp) historyTimeStamp,");
                selectSql.Append("     parameterMngHistory.decimal_point decimalPoint,");
                selectSql.Append("     parameterMngHistory.number_format numberFormat,");
                // The raw display texts are also returned without any label, so the C# side can
                // fall back to them.
                selectSql.Append("     parameterMngHistory.new_dispvalue strNewValue,");
                selectSql.Append("     parameterMngHistory.old_dispvalue strOldValue");
                selectSql.Append(" from");
                selectSql.Append("     master_inverter_manager mstInvMng");
                selectSql.Append("     inner join");
                selectSql.Append("         parameter_info_manager parameterInfoMng");
                // These inner joins drop history rows whose parameter has no language entry for
                // its name or whose inverter row is missing.
                selectSql.Append("     on  mstInvMng._id = parameterInfoMng.master_inverter_manager_id ");
                selectSql.Append("     inner join");
                selectSql.Append("         master_language mstLangParameter");
                selectSql.Append("     on  parameterInfoMng.parameter_name_id = mstLangParameter._id");
                selectSql.Append("     inner join");
                selectSql.Append("         parameter_info_manager_history parameterMngHistory");
                selectSql.Append("     on  parameterInfoMng._id = parameterMngHistory.parameter_info_manager_id");
                selectSql.Append("     left outer join");
                selectSql.Append("         master_division_const_manager mstDivConstMng");
                selectSql.Append("     on  parameterInfoMng.master_division_const_manager_id = mstDivConstMng._id");
                selectSql.Append("     left outer join");
                selectSql.Append("         master_division_const_detail mstDDiv");
                selectSql.Append("     on  mstDDiv.master_division_const_manager_id = mstDivConstMng._id");
                // Matches the division entry whose value equals the recorded new value, ignoring
                // letter case. If none matches, the label stays NULL and the type 1 branch becomes
                // empty through coalesce.
                selectSql.Append("     and mstDDiv.value COLLATE nocase = parameterMngHistory.new_value");
                selectSql.Append("     left outer join");
                // Derived table over master_language that exposes only _id and language; it is
                // joined on the division entry's name id to supply the label.
                selectSql.Append("         (");
                selectSql.Append("             select");
                selectSql.Append("                 mstLangMstDDiv._id,");
                selectSql.Append("                 mstLangMstDDiv.language");
                selectSql.Append("             from");
                selectSql.Append("                 master_language mstLangMstDDiv");
                selectSql.Append("         ) mstDDivLang");
                selectSql.Append("     on  mstDDivLang._id = mstDDiv.division_name_id");
                selectSql.Append("     left outer join");
                selectSql.Append("         parameter_info_manager ParameterInfoMngFavorite");
                // The address is compared with new_value only for dialog_type 3. For other types
                // the case yields NULL, which equals nothing, so this join and the name join after
                // it stay empty. The match is also kept to the same inverter as the history row's
                // parameter.
                selectSql.Append("     on  ParameterInfoMngFavorite.address = (");
                selectSql.Append("             case");
                selectSql.Append("                 when parameterMngHistory.dialog_type = 3 then parameterMngHistory.new_value");
                selectSql.Append("             end");
                selectSql.Append("         )");
                selectSql.Append("     and ParameterInfoMngFavorite.master_inverter_manager_id = parameterInfoMng.master_inverter_manager_id");
                selectSql.Append("     left outer join");
                selectSql.Append("         master_language mstLangParameterFavorite");
                selectSql.Append("     on  ParameterInfoMngFavorite.parameter_name_id = mstLangParameterFavorite._id");
                selectSql.Append("     left outer join");
                // Second copy of the division joins, aliased separately so the old value gets its
                // own label lookup.
                selectSql.Append("         master_division_const_manager mstDivConstMngHistory");
                selectSql.Append("     on  parameterInfoMng.master_division_const_manager_id = mstDivConstMngHistory._id ");
                selectSql.Append("     left outer join");
                selectSql.Append("         master_division_const_detail mstDDiv_History");
                selectSql.Append("     on  mstDDiv_History.master_division_const_manager_id = mstDivConstMngHistory._id");
                selectSql.Append("     and mstDDiv_History.value COLLATE nocase = parameterMngHistory.old_value");
                selectSql.Append("     left outer join");
                selectSql.Append("         (");
                selectSql.Append("             select");
                selectSql.Append("                 mstLangMstDDiv._id,");
                selectSql.Append("                 mstLangMstDDiv.language");
                selectSql.Append("             from");
                selectSql.Append("                 master_language mstLangMstDDiv");
                selectSql.Append("         ) mstDDivLang_History");
                selectSql.Append("     on  mstDDivLang_History._id = mstDDiv_History.division_name_id ");
                selectSql.Append("     left outer join");
                selectSql.Append("         parameter_info_manager parameterInfoMngFavoriteHistory");
                // Mirrors the new-value favorite join, keyed on old_value for dialog_type 3.
                selectSql.Append("     on  parameterInfoMngFavoriteHistory.address = (");
                selectSql.Append("             case");
                selectSql.Append("                 when parameterMngHistory.dialog_type = 3 then parameterMngHistory.old_value");
                selectSql.Append("             end");
                selectSql.Append("         )");
                selectSql.Append("     and parameterInfoMngFavoriteHistory.master_inverter_manager_id = parameterInfoMng.master_inverter_manager_id");
                selectSql.Append("     left outer join");
                selectSql.Append("         master_language mstLangParameterFavoriteHistory");
                selectSql.Append("     on  parameterInfoMngFavoriteHistory.parameter_name_id = mstLangParameterFavoriteHistory._id");
                selectSql.Append(" where");
                // Limits rows to the inverter selected in InverterInformation when the query is
                // built.
                selectSql.Append("     mstInvMng._id = " + Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetSrgKey());
                // Appends the version condition that DbApi builds for the mstInvMng alias.
                selectSql.Append(DbApi.GetInverterVersionQuery("mstInvMng"));
                // Leaves out parameters whose number begins with T. SQLite's LIKE ignores ASCII
                // case, so a leading t is left out as well.
                selectSql.Append("     and parameterInfoMng.parameter_no not like 'T%'");
                selectSql.Append(" order by");
                // Highest history ids come first, and only 100 rows are kept; older history is not
                // returned.
                selectSql.Append("     parameterMngHistory._id desc limit " + 100);
                List<VDbParameterSettingHistoryList> queryResult = database.Query<VDbParameterSettingHistoryList>(selectSql.ToString());
                foreach (var resultData in queryResult)
                {
                    // Copies one row into an Item; numeric columns go through Convert.ToInt32.
                    DbOperationParameterSettingModel.Item parameterOperatiponInfo = new DbOperationParameterSettingModel.Item();
                    parameterOperatiponInfo.historyId = resultData.historyId;
                    parameterOperatiponInfo.inverterName = resultData.inverter_name;
                    parameterOperatiponInfo.parameterNo = resultData.parameterNo;
                    parameterOperatiponInfo.parameterSrgKey = Convert.ToInt32(resultData.segKey);
                    parameterOperatiponInfo.address = Convert.ToInt32(resultData.address);
                    parameterOperatiponInfo.parameterName = resultData.parameterName;
                    parameterOperatiponInfo.dialogType = Convert.ToInt32(resultData.dialogType);
                    parameterOperatiponInfo.displayNewValue = resultData.displayNowValue;
                    parameterOperatiponInfo.nowValue = resultData.newValue;
                    parameterOperatiponInfo.displayOldValue = resultData.displayOldValue;
                    parameterOperatiponInfo.oldValue = resultData.oldValue;
                    parameterOperatiponInfo.oldDigitValue = resultData.strOldValue;
                    parameterOperatiponInfo.newDigitValue = resultData.strNewValue;
                    // Only a convert_ux value of 1 sets the flag; any other number leaves it
                    // false.
                    parameterOperatiponInfo.isConvertUx = Convert.ToInt32(resultData.convertUx) == 1;

                    // Only dialog type 1 rewrites the display text here; the other types keep what
                    // the SQL built.
                    if (parameterOperatiponInfo.dialogType == 1)
                    {
                        // With the flag set, both display values are recomputed from the raw
                        // values through NumericalUtils.ConvertUparam, replacing the labelled text
                        // from SQL.
                        if (parameterOperatiponInfo.isConvertUx)
                        {
                            parameterOperatiponInfo.displayNewValue = NumericalUtils.ConvertUparam(parameterOperatiponInfo.nowValue);
                            parameterOperatiponInfo.displayOldValue = NumericalUtils.ConvertUparam(parameterOperatiponInfo.oldValue);
                        }
                        else
                        {
                            // If SQL produced no text, or text without the colon, the raw display
                            // value is passed through ParameterUtils.NoSelectionData instead.
                            // Example: a new_value with no matching division entry gives NULL from
                            // the case and an empty string from coalesce, so this branch runs.
                            if (StringUtils.IsEmpty(parameterOperatiponInfo.displayNewValue) || parameterOperatiponInfo.displayNewValue.IndexOf(ResourceUtil.GetString(Strings.colon)) == -1)
                            {
                                parameterOperatiponInfo.displayNewValue = ParameterUtils.NoSelectionData(resultData.strNewValue);
                            }
                            // The same fallback is applied separately to the old value, so one
                            // side may be labelled and the other not.
                            if (StringUtils.IsEmpty(parameterOperatiponInfo.displayOldValue) || parameterOperatiponInfo.displayOldValue.IndexOf(ResourceUtil.GetString(Strings.colon)) == -1)
                            {
                                parameterOperatiponInfo.displayOldValue = ParameterUtils.NoSelectionData(resultData.strOldValue);
                            }
                        }
                    }

                    parameterOperatiponInfo.units = Convert.ToInt32(resultData.units);
                    parameterOperatiponInfo.historyTimeStamp = resultData.historyTimeStamp;
                    parameterOperatiponInfo.decimalPoint = Convert.ToInt32(resultData.decimalPoint);
                    parameterOperatiponInfo.numberFormat = Convert.ToInt32(resultData.numberFormat);
                    dbOperationParameterModel.parameterOperationList.Add(parameterOperatiponInfo);
                }
            }
            catch (Exception e)
            {
                // Rows mapped before the failure stay in the returned model, so a caller can
                // receive a partial list; the log is the only sign of the error.
                LogUtil.e(LogTag, "GetParameterSettingHistoryList() Exception" + e.Message);
            }

            return dbOperationParameterModel;
        }

        /// <summary>
        /// Get parameter master key by parameter number
        /// </summary>
        /// <param name="parameterNo">The parameter number</param>
        /// <returns>parameter master key</returns>
        public static int GetParameterSrgKey(string parameterNo)
        {
            // Stays 0 when the lookup throws, so 0 is also what a failed lookup returns.
            int parameterSrgKey = 0;
            try
            {
                // Unlike the other readers, this opens the database inside the try, so a failure
                // to open also returns 0.
                SQLiteDB database = DbApi.OpenDatabase();
                StringBuilder selectSql = new StringBuilder();
                selectSql.Append(" SELECT");
                selectSql.Append(" _id");
                selectSql.Append(" FROM");
                selectSql.Append(" parameter_info_manager");
                selectSql.Append(" where");
                selectSql.Append(" master_inverter_manager_id= " + Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetSrgKey());
                // Both sides are lowered, so input that differs only in letter case finds the same
                // row. The number itself is bound through the ? placeholder.
                selectSql.Append(" and lower(parameter_no) = ?");

                string query = selectSql.ToString();
                // A null parameterNo throws NullReferenceException at ToLower, which the catch
                // below handles, returning 0.
                object[] queryArgs = { parameterNo.ToLower() };
                // Reads the first column of the first row as an int.
                parameterSrgKey = database.ExecuteScalar<int>(query, queryArgs);
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetParameterSrgKey() Exception" + e.Message);
            }

            return parameterSrgKey;
        }

        /// <summary>
        /// Get All Parameter Name
        /// </summary>
        /// <returns>list Parameter Name</returns>
        public static Dictionary<string, List<object>> GetAllParameterName()
        {
            // Builds a map from the lowered parameter number to a two-item list: the parameter's
            // name text, then a bool telling whether a favorite entry exists.
            SQLiteDB database = DbApi.OpenDatabase();
            Dictionary<string, List<object>> listParameterName = new Dictionary<string, List<object>>();
            try
            {
                StringBuilder selectSql = new StringBuilder();
                selectSql.Append(" select");
                selectSql.Append("     paramInfoMng.parameter_no,");
                selectSql.Append("     mstLang.language,");
                selectSql.Append("     favoriteMonInfoMng.parameter_no favorite_parameter_no");
                selectSql.Append(" from");
                selectSql.Append("     parameter_info_manager paramInfoMng");
                selectSql.Append("     inner join");
                selectSql.Append("         master_language mstLang");
                selectSql.Append("     on  paramInfoMng.parameter_name_id = mstLang._id");
                selectSql.Append("     left outer join");
                // The favorite join is kept to the same inverter and to entries of the parameter
                // type, so favorites of other kinds do not mark a parameter.
                selectSql.Append("         favorite_parameter_info_manager favoriteMonInfoMng");
                selectSql.Append("     on  paramInfoMng.parameter_no = favoriteMonInfoMng.parameter_no");
                selectSql.Append("     and favoriteMonInfoMng.master_inverter_manager_id = paramInfoMng.master_inverter_manager_id");
                selectSql.Append("     and favoriteMonInfoMng.parameter_type = " + DbConstantInfo.ParameterType.Parameter);
                selectSql.Append(" where");
                // No version condition is appended here, unlike in the history query.
                selectSql.Append("     paramInfoMng.master_inverter_manager_id = " + Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetSrgKey());

                List<VDbAllParameterName> queryResult = database.Query<VDbAllParameterName>(selectSql.ToString());
                foreach (var resultData in queryResult)
                {
                    List<object> list = new List<object>();
                    list.Add(resultData.language);
                    // A matched favorite row yields its parameter number and a missed left join
                    // yields NULL, so IsNotEmpty turns the match into true or false.
                    list.Add(StringUtils.IsNotEmpty(resultData.favorite_parameter_no));
                    // Uses indexer assignment, so if two rows lower to the same number the later
                    // row replaces the earlier one; Add would throw instead.
                    listParameterName[resultData.parameter_no.ToLower()] = list;
                }
            }
            catch (Exception e)
            {
                // Entries added before a failure are still returned.
                LogUtil.e(LogTag, "GetAllParameterName() Exception" + e.Message);
            }

            return listParameterName;
        }

        /// <summary>
        /// Get All Parameter No
        /// </summary>
        /// <returns>list of all parameter numbers</returns>
        public static List<string> GetAllParameterNo()
        {
            SQLiteDB database = DbApi.OpenDatabase();
            List<string> listParameterNo = new List<string>();
            try
            {
                StringBuilder selectSql = new StringBuilder();
                selectSql.Append(" select");
                selectSql.Append("     paramInfoMng.parameter_no");
                selectSql.Append(" from");
                selectSql.Append("     parameter_info_manager paramInfoMng");
                selectSql.Append(" where");
                selectSql.Append("     paramInfoMng.master_inverter_manager_id = " + Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetSrgKey());
                // Reuses the VDbAllParameterName row type with only parameter_no selected. There
                // is no ORDER BY, so the list follows the order SQLite returns.
                List<VDbAllParameterName> queryResult = database.Query<VDbAllParameterName>(selectSql.ToString());
                foreach (var resultData in queryResult)
                {
                    listParameterNo.Add(resultData.parameter_no);
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetAllParameterNo() Exception" + e.Message);
            }

            return listParameterNo;
        }

        /// <summary>
        /// Get parameter list Tuning data tab
        /// </summary>
        /// <param name="targetSubCategory">sub category C1</param>
        /// <returns>parameter list</returns>
        public static DbPagerParameterModel GetTuningParameterList(string targetSubCategory)
        {
            // Builds a category, subcategory and item tree from the tuning query, for one
            // subcategory of the current inverter.
            SQLiteDB database = DbApi.OpenDatabase();
            DbPagerParameterModel model = new DbPagerParameterModel();

            try
            {
                StringBuilder selectSql = new StringBuilder();
                selectSql.Append(GetTuningParameterQuery());
                selectSql.Append("     and lower(mstSubCategory.sub_category_id) = ?");
                // Arguments bind in placeholder order: first the inverter key for mstInvMng._id =
                // ? in the shared query, then the lowered subcategory for the condition appended
                // above.
                List<VDbTuningParameter> queryResult = database.Query<VDbTuningParameter>(selectSql.ToString(), Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetSrgKey().ToString(), targetSubCategory.ToLower());
                // inverterId is set only after the query returns, so it keeps its default if the
                // query throws.
                model.inverterId = Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetInverterId();
                // Ids of the previous row; a change between consecutive rows starts a new group.
                String categoryIdTemp = string.Empty;
                String subCategoryIdTemp = string.Empty;

                DbPagerParameterModel.Category category = null;
                DbPagerParameterModel.Category.SubCategory subCategory = null;

                foreach (var resultData in queryResult)
                {
                    var categoryId = resultData.category_id;
                    var subCategoryId = resultData.subCategoryId;
                    // A new Category is added whenever category_id differs from the previous
                    // row's, so grouping relies on rows with equal ids arriving next to each
                    // other. Example: ids T1, T1, T2 give two categories, the first holding two
                    // parameters.
                    if (!categoryIdTemp.Equals(categoryId))
                    {
                        category = new DbPagerParameterModel.Category();
                        model.categoryList.Add(category);
                    }

                    // A new SubCategory is added under the current category when subCategoryId
                    // differs from the previous row's.
                    if (!subCategoryIdTemp.Equals(subCategoryId))
                    {
                        subCategory = new DbPagerParameterModel.Category.SubCategory();
                        category.subCategoryList.Add(subCategory);
                    }

                    // cascate data
                    category.categoryId = categoryId;
                    // The ids are reassigned on every row, but they are the same within a group.
                    subCategory.subCategoryId = subCategoryId;
                    DbPagerParameterModel.Category.SubCategory.Item parameter = new DbPagerParameterModel.Category.SubCategory.Item();
                    parameter.parameterSrgKey = Convert.ToInt32(resultData.parameterInfoMng_id);
                    parameter.parameterNo = resultData.parameterNo;
                    parameter.parameterName = resultData.parameterName;
                    parameter.address = Convert.ToInt32(resultData.address);
                    subCategory.parameterList.Add(parameter);

                    categoryIdTemp = categoryId;
                    subCategoryIdTemp = subCategoryId;
                }
            }
            catch (Exception e)
            {
                // A model returned after a failure keeps any groups built so far.
                LogUtil.e(LogTag, "GetTuningParameterList() Exception" + e.Message);
            }

            return model;
        }
        
        /// <summary>
        /// Get auto tuning parameters (query by sub category C1)
        /// </summary>
        /// <param name="targetSubCategory">sub category C1</param>
        /// <returns>auto tuning parameters</returns>
        public static Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> GetAutoTuningParameterMap(string targetSubCategory)
        {
            // Keyed by lowered parameter number. Unlike GetTuningParameterList, this keeps
            // convert_ux and drops the category grouping.
            Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> autoTuningParameterMap = new Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item>();

            SQLiteDB database = DbApi.OpenDatabase();
            
            try
            {
                StringBuilder selectSql = new StringBuilder();
                selectSql.Append(GetTuningParameterQuery());
                selectSql.Append("     and lower(mstSubCategory.sub_category_id) = ?");
                // Same argument order as GetTuningParameterList: inverter key first, lowered
                // subcategory second.
                List<VDbTuningParameter> queryResult = database.Query<VDbTuningParameter>(selectSql.ToString(), Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetSrgKey().ToString(), targetSubCategory.ToLower());
                
                foreach (var resultData in queryResult)
                {
                    DbPagerParameterModel.Category.SubCategory.Item parameter = new DbPagerParameterModel.Category.SubCategory.Item();
                    parameter.parameterSrgKey = Convert.ToInt32(resultData.parameterInfoMng_id);
                    parameter.parameterNo = resultData.parameterNo;
                    parameter.parameterName = resultData.parameterName;
                    parameter.address = Convert.ToInt32(resultData.address);
                    parameter.convertUx = Convert.ToInt32(resultData.convertUx);
                    // A later row with the same lowered number overwrites the earlier one.
                    autoTuningParameterMap[parameter.parameterNo.ToLower()] = parameter;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetAutoTuningParameterMap() Exception" + e.Message);
            }
            return autoTuningParameterMap;
        }

        /// <summary>
        /// Returns the shared tuning SELECT, ending with its where clause, so callers can append
        /// further 'and' conditions. It holds one ? for the inverter key, which callers must bind
        /// first.
        /// </summary>
        private static string GetTuningParameterQuery()
        {
            StringBuilder selectSql = new StringBuilder();
            selectSql.Append(" select");
            selectSql.Append("     mstCategory.category_id,");
            selectSql.Append("     mstSubCategory.sub_category_id subCategoryId,");
            selectSql.Append("     parameterInfoMng._id parameterInfoMng_id,");
            selectSql.Append("     parameterInfoMng.parameter_no parameterNo,");
            selectSql.Append("     parameterInfoMng.convert_ux convertUx,");
            selectSql.Append("     mstLangParameter.language parameterName,");
            selectSql.Append("     parameterInfoMng.address address");
            selectSql.Append(" from");
            selectSql.Append("     master_inverter_manager mstInvMng ");
            selectSql.Append("     inner join");
            selectSql.Append("         parameter_info_manager parameterInfoMng");
            selectSql.Append("     on  mstInvMng._id = parameterInfoMng.master_inverter_manager_id ");
            selectSql.Append("     inner join");
            selectSql.Append("         master_language mstLangParameter");
            selectSql.Append("     on  parameterInfoMng.parameter_name_id = mstLangParameter._id");
            selectSql.Append("     inner join");
            selectSql.Append("         master_category_manager mstCategory");
            selectSql.Append("     on  mstInvMng._id = mstCategory.master_inverter_manager_id");
            selectSql.Append("     inner join");
            selectSql.Append("         master_sub_category_manager mstSubCategory");
            selectSql.Append("     on  mstCategory._id = mstSubCategory.master_category_manager_id");
            // The subcategory must both belong to a category of this inverter and be the
            // parameter's own subcategory, which links each parameter to its category.
            selectSql.Append("     and mstSubCategory._id = parameterInfoMng.master_sub_category_manager_id");
            selectSql.Append("     left outer join");
            // This favorite join adds no selected column. It is limited to this inverter's
            // favorites, which hold each number once, so it repeats no row.
            selectSql.Append("         favorite_parameter_info_manager favoriteParameterInfoMng");
            selectSql.Append("     on  parameterInfoMng.parameter_no = favoriteParameterInfoMng.parameter_no");
            selectSql.Append("     and favoriteParameterInfoMng.master_inverter_manager_id = mstInvMng._id");
            selectSql.Append("     and favoriteParameterInfoMng.parameter_type = " + DbConstantInfo.ParameterType.Parameter);
            selectSql.Append(" where");
            selectSql.Append("     mstInvMng._id = ?");
            // Version condition from DbApi, as in the history query.
            selectSql.Append(DbApi.GetInverterVersionQuery("mstInvMng"));
            // Only categories whose id starts with T, or t, since SQLite's LIKE ignores ASCII
            // case, are returned.
            selectSql.Append("     and mstCategory.category_id like 'T%'");
            return selectSql.ToString();
        }
    }
}
