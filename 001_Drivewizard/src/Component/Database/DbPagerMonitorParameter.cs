/*
 * Reads monitor-parameter metadata for the current or a given inverter from the local database and
 * turns it into the shapes the paged parameter screens use: a category, sub-category and item
 * tree, detail records, bit-label lists, division-constant lookups and favourite lists.
 * GetMonitorParameterList runs the query built by GetMonitorQuery, groups the sorted rows into the
 * tree, and then passes the tree to the private GetMonitorParameterBitInfo, which fills in bit
 * labels for each item that has any. Every public method opens its own connection through DbApi,
 * catches any exception, logs it under LogTag and returns a default value: null, 0, an empty
 * collection or a partly filled object. The inverter key comes either from the caller or from the
 * InverterInformation singleton, and each query is scoped to that key.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DriveWizard.Application;
using Drivewizard.Application;
using DriveWizard.Component.Database;
using DriveWizard.Component.Database.Data;
using DriveWizard.Component.Utils;
using static DriveWizard.Component.Utils.SmartOperatorUtil;
using DriveWizard.Model.Document;
using DriveWizard.Utils;
using static DriveWizard.Component.Database.DbConstantInfo;
using Strings = DriveWizard.Application.ResourceDefine.Strings;

namespace DriveWizard.Component.Database
{
    public class DbPagerMonitorParameter
    {
        /// <summary>
        /// Parameter Operation Log Tag
        /// </summary>
        public const string LogTag = "DbPagerMonitorParameter";

        /// <summary>
        /// GetMonitorQuery static method
        /// </summary>
        /// <param name="isStarParameter"></param>
        /// <returns></returns>
        private static string GetMonitorQuery(bool isStarParameter)
        {
            //Produce query
            StringBuilder sb = new StringBuilder ();

            // The first branch yields one row per monitor parameter of the inverter bound to the
            // '?' below. Grouping by parameter_no collapses the extra rows that the left join to
            // the bit table produces, one for each bit definition.
            sb.Append (" SELECT");
            sb.Append ("     mstCategory.category_id categoryId,");
            sb.Append ("     mstSubCategory.sub_category_id subCategoryId,");
            sb.Append ("     monInfoMng.parameter_no parameterNo,");
            sb.Append ("     mstLangMonitor.language parameterName,");
            sb.Append ("     monInfoMng.address address,");
            sb.Append ("     mstLangUnits.language units,");
            // count() skips NULLs, so a parameter with no bit rows gets bitCount 0, while one with
            // three bit rows gets 3; the bit-info pass later queries only items above 0.
            sb.Append ("     count(monInfoMngBitMng.bit_position) bitCount,");
            sb.Append ("     favoriteMonInfoMng.parameter_no favoriteParameterNo");
            sb.Append (" FROM");
            sb.Append ("     master_inverter_manager mstInvMng");
            sb.Append ("     INNER JOIN");
            sb.Append ("         monitor_info_manager monInfoMng");
            sb.Append ("     ON  mstInvMng._id = monInfoMng.master_inverter_manager_id");
            sb.Append ("     INNER JOIN");
            sb.Append ("         master_language mstLangMonitor");
            sb.Append ("     ON  monInfoMng.parameter_name_id = mstLangMonitor._id");
            sb.Append ("     INNER JOIN");
            sb.Append ("         master_language mstLangUnits");
            sb.Append ("     ON  monInfoMng.units_id = mstLangUnits._id");
            sb.Append ("     INNER JOIN");
            sb.Append ("         master_category_manager mstCategory");
            sb.Append ("     ON  mstInvMng._id = mstCategory.master_inverter_manager_id");
            sb.Append ("     INNER JOIN");
            sb.Append ("         master_sub_category_manager mstSubCategory");
            sb.Append ("     ON  mstCategory._id = mstSubCategory.master_category_manager_id");
            sb.Append ("     AND mstSubCategory._id = monInfoMng.master_sub_category_manager_id");
            sb.Append ("     LEFT OUTER JOIN");
            sb.Append ("         monitor_info_bit_manager monInfoMngBitMng");
            sb.Append ("     ON  monInfoMng._id = monInfoMngBitMng.monitor_info_manager_id");
            // favoriteParameterNo is non-null only when the same parameter number is marked
            // favourite for this inverter with the monitor parameter type; GetMonitorParameterList
            // turns that into isFavoriteParameter.
            sb.Append ("     LEFT OUTER JOIN");
            sb.Append ("         favorite_parameter_info_manager favoriteMonInfoMng");
            sb.Append ("     ON  monInfoMng.parameter_no = favoriteMonInfoMng.parameter_no");
            sb.Append ("     AND favoriteMonInfoMng.master_inverter_manager_id = mstInvMng._id");
            sb.Append ("     AND favoriteMonInfoMng.parameter_type = " + ParameterType.MonitorParameter);
            sb.Append (" WHERE");
            sb.Append ("     mstInvMng._id = ?");
            // Rows in categories 'r' and 'q' are excluded from the list.
            sb.Append (" AND mstCategory.category_id not in ('r','q')");
            sb.Append (" GROUP BY");
            sb.Append ("     monInfoMng.parameter_no");

            //*****Check if the star parameter is present
            if (isStarParameter) {
                // The favourites branch is appended after the GROUP BY, so it is not grouped. It
                // yields one row per favourite monitor parameter of the current inverter, all under
                // category U and sub-category U0. Both branches must return the same eight columns
                // in the same order, because UNION ALL matches columns by position.
                sb.Append (" UNION ALL");
                sb.Append (" SELECT");
                sb.Append ("     'U' categoryId,");
                sb.Append ("     'U0' subCategoryId,");
                sb.Append ("     coalesce(favoriteMonInfoMng.parameter_no,'') parameterNo,");
                sb.Append ("     coalesce(mstLangMonitor.language,'" +
                           StringUtils.Repeat ("*", 8) + "') parameterName,");
                sb.Append ("     '' address,");
                sb.Append ("     '' units,");
                // This unnamed empty column fills the bitCount position of the first branch.
                sb.Append ("     '',");
                sb.Append ("     coalesce(favoriteMonInfoMng.parameter_no,'') favoriteParameterNo");
                sb.Append (" FROM");
                sb.Append ("     master_inverter_manager mstInvMng");
                // Because the inverter row is the left side of these outer joins, this branch
                // returns at least one row for an existing inverter. With no favourites that row
                // has '' as parameterNo and favoriteParameterNo, and a favourite with no matching
                // monitor row shows eight asterisks as its name.
                sb.Append ("     LEFT OUTER JOIN");
                sb.Append ("         favorite_parameter_info_manager favoriteMonInfoMng");
                sb.Append ("     ON  mstInvMng._id = favoriteMonInfoMng.master_inverter_manager_id");
                sb.Append ("     AND favoriteMonInfoMng.parameter_type =" + ParameterType.MonitorParameter);
                sb.Append ("     LEFT OUTER JOIN");
                sb.Append ("         monitor_info_manager monInfoMng");
                sb.Append ("     ON  favoriteMonInfoMng.parameter_no = monInfoMng.parameter_no");
                sb.Append ("     AND monInfoMng.master_inverter_manager_id = mstInvMng._id");
                sb.Append ("     LEFT OUTER JOIN");
                sb.Append ("         master_language mstLangMonitor");
                sb.Append ("     ON  monInfoMng.parameter_name_id = mstLangMonitor._id");
                sb.Append (" WHERE");
                // In SQLite the first bare '?' is parameter 1, so '?1' reuses it, and the single
                // srgKey string passed by GetMonitorParameterList fills both placeholders.
                sb.Append ("     mstInvMng._id = ?1");
            }

            // This ORDER BY sorts the combined union, so the 'U0' favourite rows fall among the
            // other sub-categories by string order. GetMonitorParameterList needs rows with equal
            // sub-category ids to be adjacent.
            sb.Append (" ORDER BY");
            sb.Append ("     subCategoryId,");
            sb.Append ("     parameterNo asc");
            return sb.ToString ();
        }

        /// <summary>
        /// GetMonitorSettingDetailList static method
        /// </summary>
        /// <param name="masterInverterManagerSrgKey"></param>
        /// <param name="parameterNo"></param>
        /// <returns></returns>
        public static ParameterDetailData GetMonitorSettingDetailList (int masterInverterManagerSrgKey,
            string parameterNo)
        {
            // Returns the detail record of one monitor parameter, with its division-constant
            // entries attached when it has any.
            var db = DbApi.OpenDatabase ();
            ParameterDetailData data = new ParameterDetailData ();
            try {
                var sb = new StringBuilder ();
                sb.Append (GetMonitorDetailQuery ());
                sb.Append (" where");
                // The inverter key is inlined as a number. The parameter number is bound, and both
                // sides are lower-cased, so "AB-01" matches a stored "ab-01".
                sb.Append ("     mstInvMng._id = " + masterInverterManagerSrgKey);
                sb.Append (DbApi.GetInverterVersionQuery ("mstInvMng"));
                sb.Append (" and lower(monInfoMng.parameter_no) =  ?");
                // With limit 1 the loop below runs at most once; when nothing matches, the
                // returned object keeps its constructor defaults and the division step is skipped
                // unless the constructor sets ParameterMstDDivId.
                sb.Append (" limit 1");

                var ret = db.Query<VDbMonitorSettingDetail> (sb.ToString (), parameterNo.ToLower ());

                foreach (var item in ret) {
                    data.InverterId = item.inverterId;
                    data.CategoryId = item.sub_category_id;
                    data.CategoryName = item.category;
                    data.ParameterNo = item.parameter_no;
                    data.ParameterName = item.parameterLang;
                    data.ParameterUnits = item.unit;
                    data.ParameterDescription = item.language;

                    // Parameter Setting Range
                    data.ParameterSettingRange = item.settingRange;
                    // Monitor parameters always get the hyphen string as default value. The
                    // setting range arrives as a hyphen from the detail query as well.
                    data.ParameterDefaultValue =
                        ResourceUtil.GetString (Strings.hyphen);
                    data.ParameterMstDDivId = item.master_division_const_manager_id;
                    // int.Parse throws on a null or non-numeric address; the catch then returns
                    // the object with only the fields set so far.
                    data.ParameterAddress = int.Parse (item.address);
                    var expm = item.expert_mode;
                    data.IsExpertModeEnable = false;
                    // A null expert_mode leaves expert mode disabled; any non-null value enables
                    // it and must parse as an integer.
                    if (expm != null) {
                        data.IsExpertModeEnable = true;
                        data.ExpertMode = int.Parse (expm);
                    }
                }

                // The parameter references a division-constant table, so each detail row becomes
                // an item with its value, label and description, added in the order
                // DbMstDivisionConstDetail returns them.
                if (data.ParameterMstDDivId != null) {
                    // divition constant table to detail
                    var item = DbMstDivisionConstDetail.GetDivisionConstDetail (data.ParameterMstDDivId);
                    for (int i = 0; i < item.Count; i++) {
                        var list = new ParameterDetailDivisionItem ();
                        list.Value = item[i].Value;
                        list.DivisionDetailInfo = item[i].MstLangMstDDivLang;
                        list.DivisionDescription = item[i].MstLangMngMstDDivDescriptionLang;
                        data.ParameterDetailList.Add (list);
                    }
                }
            } catch (Exception e) {
                // Errors are only logged; the caller always gets an object, possibly partial, and
                // never an exception.
                LogUtil.e (LogTag, "GetMonitorSettingDetailList() Exception" + e);
            }

            return data;
        }

        /// <summary>
        /// GetMonitorSettingDetailQuery static method
        /// </summary>
        /// <returns></returns>
        private static string GetMonitorDetailQuery ()
        {
            // Produces a select with joins but no where clause; the caller must append one
            // beginning with " where". Inner joins leave out any monitor parameter that lacks a
            // name, unit, description, sub-category or category row.
            var sb = new StringBuilder ();
            sb.Append (" select");
            sb.Append ("     mstInvMng.inverter_id inverterId,");
            sb.Append ("     mstSubCategory.sub_category_id,");
            sb.Append ("     mstLangSubCategory.language category,");
            sb.Append ("     monInfoMng.parameter_no,");
            sb.Append ("     mstLangMonitor.language parameterLang,");
            // A NULL or empty unit text is shown as the hyphen string instead.
            sb.Append ("     case coalesce(mstLangUnits.language, '') when '' then '" +
                       ResourceUtil.GetString (Strings.hyphen) + "' else mstLangUnits.language end unit,");
            sb.Append ("     mstLangDescription.language,");
            // The hyphen resource text is placed inside single quotes without escaping, so the
            // query stays valid only while that text contains no quote character.
            sb.Append ("     '" + ResourceUtil.GetString (Strings.hyphen) + "' settingRange,");
            sb.Append ("     monInfoMng.master_division_const_manager_id,");
            sb.Append ("     monInfoMng.address,");
            sb.Append ("     monInfoMng.expert_mode");
            sb.Append (" from");
            sb.Append ("     master_inverter_manager mstInvMng");
            sb.Append ("     inner join");
            sb.Append ("         monitor_info_manager monInfoMng");
            sb.Append ("     on  mstInvMng._id = monInfoMng.master_inverter_manager_id ");
            sb.Append ("     inner join");
            sb.Append ("         master_language mstLangMonitor");
            sb.Append ("     on  mstLangMonitor._id = monInfoMng.parameter_name_id");
            sb.Append ("     inner join");
            sb.Append ("         master_language mstLangUnits");
            sb.Append ("     on  mstLangUnits._id = monInfoMng.units_id");
            sb.Append ("     inner join");
            sb.Append ("         master_language mstLangDescription");
            sb.Append ("     on  mstLangDescription._id = monInfoMng.description_id");
            sb.Append ("     inner join");
            sb.Append ("         master_sub_category_manager mstSubCategory");
            sb.Append ("     on  mstSubCategory._id = monInfoMng.master_sub_category_manager_id");
            sb.Append ("     inner join");
            sb.Append ("         master_language mstLangSubCategory");
            sb.Append ("     on  mstLangSubCategory._id = sub_category_name_id");
            sb.Append ("     inner join");
            sb.Append ("         master_category_manager mstCategory");
            sb.Append ("     on  mstCategory._id = mstSubCategory.master_category_manager_id");
            return sb.ToString ();
        }

        /// <summary>
        /// GetMonitorParameterList static method
        /// </summary>
        /// <param name="isStarParameter"></param>
        /// <returns></returns>
        public static DbPagerParameterModel GetMonitorParameterList (bool isStarParameter)
        {
            // The key of the current inverter is read once and used both as the bound query
            // argument, as a string, and for the later bit-info pass.
            var db = DbApi.OpenDatabase ();
            var model = new DbPagerParameterModel ();
            var srgKey = InverterInformation.GetInstance ().GetInverterInfo ().GetSrgKey ();
            try {
                var ret = db.Query<VDbMonitor> (GetMonitorQuery (isStarParameter), new [] { srgKey.ToString () });

                model.inverterId = InverterInformation.GetInstance ().GetInverterInfo ().GetInverterId ();
                // These hold the category and sub-category ids of the previous row; they start
                // empty so that the first row creates both nodes.
                var CategoryIdTmp = "";
                var SubCategoryIdTmp = "";
                DbPagerParameterModel.Category CategoryTmp = null;
                DbPagerParameterModel.Category.SubCategory SubCategoryTmp = null;
                string CategoryId;
                string SubCategoryId;

                foreach (var data in ret) {
                    CategoryId = data.categoryId;
                    SubCategoryId = data.subCategoryId;
                    // A new node is started only when the id differs from the previous row's. For
                    // rows (A, A1, p1), (A, A1, p2), (A, A2, p3), p1 creates category A and
                    // sub-category A1, p2 joins A1, and p3 creates A2 under the same A.
                    if (!CategoryIdTmp.Equals (CategoryId)) {
                        CategoryTmp = new DbPagerParameterModel.Category ();
                        model.categoryList.Add (CategoryTmp);
                    }
                    if (!SubCategoryIdTmp.Equals (SubCategoryId)) {
                        SubCategoryTmp = new DbPagerParameterModel.Category.SubCategory ();
                        CategoryTmp.subCategoryList.Add (SubCategoryTmp);
                    }

                    //Fill in the Module
                    CategoryTmp.categoryId = CategoryId;

                    SubCategoryTmp.subCategoryId = SubCategoryId;

                    // Item
                    var Item = new DbPagerParameterModel.Category.SubCategory.Item ();
                    Item.parameterNo = data.parameterNo;
                    Item.parameterName = data.parameterName;
                    Item.address = data.address;
                    Item.units = data.units;
                    Item.bitCount = data.bitCount;
                    // An empty or null favourite number means the parameter is not a favourite.
                    Item.isFavoriteParameter = StringUtils.IsNotEmpty (data.favoriteParameterNo);
                    SubCategoryTmp.parameterList.Add (Item);

                    // Combine the loop conditions
                    CategoryIdTmp = CategoryId;
                    // Storing the ids after the item is added lets the next row compare against
                    // this row.
                    SubCategoryIdTmp = SubCategoryId;
                }
            } catch (Exception e) {
                LogUtil.e (LogTag, "GetMonitorParameterList() Exception" + e);
            }

            // The bit pass runs even when the list query failed, and then it walks an empty or
            // partly built tree.
            return GetMonitorParameterBitInfo (srgKey, model);
        }

        /// <summary>
        /// Obtaining bit information of Monitor Parameter List
        /// </summary>
        /// <param name="srgKey"></param>
        /// <param name="model"></param>
        /// <returns>The model with the bit information filled in</returns>
        private static DbPagerParameterModel GetMonitorParameterBitInfo (int srgKey, DbPagerParameterModel model)
        {
            // Issues one query per item whose bitCount is above 0 and appends each item's bits in
            // ascending bit_position order. An exception stops the remaining items, but the tree
            // is still returned with what was filled.
            var db = DbApi.OpenDatabase ();
            try {
                foreach (var CategoryTmp in model.categoryList) {
                    foreach (var SubCategoryTmp in CategoryTmp.subCategoryList) {
                        foreach (var ItemTmp in SubCategoryTmp.parameterList) {
                            if (ItemTmp.bitCount > 0) {
                                var sb = new StringBuilder ();
                                sb.Append (" SELECT");
                                sb.Append ("     monitorInfoBitMng.bit_position,");
                                sb.Append ("     mastLang.language");
                                sb.Append (" FROM");
                                sb.Append ("     monitor_info_manager monitorInfoMng");
                                sb.Append ("     INNER JOIN");
                                sb.Append ("         monitor_info_bit_manager monitorInfoBitMng");
                                sb.Append ("     ON  monitorInfoMng._id = monitorInfoBitMng.monitor_info_manager_id");
                                sb.Append ("     INNER JOIN");
                                sb.Append ("         master_language mastLang");
                                sb.Append ("     ON  monitorInfoBitMng.master_language_manager_id = mastLang._id");
                                sb.Append (" WHERE");
                                // The inverter key is inlined, and the parameter number is bound
                                // at the '?' below.
                                sb.Append ("     monitorInfoMng.master_inverter_manager_id = " + srgKey);
                                sb.Append (" AND");
                                sb.Append ("     monitorInfoMng.parameter_no = ?");
                                sb.Append (" ORDER BY");
                                sb.Append ("     monitorInfoBitMng.bit_position");

                                // A null parameter number is bound as an empty string instead of
                                // null.
                                var ret =
                                    db.Query<VDbMonitorParameterBitInfo> (sb.ToString (), ItemTmp.parameterNo ?? string.Empty);
                                //Database query result stored in class
                                foreach (var item in ret) {
                                    var BitInfo = new DbPagerParameterModel.Category.SubCategory.Item.BitInfo ();
                                    BitInfo.bitPosition = item.bit_position;
                                    BitInfo.bitDesc = item.language;
                                    ItemTmp.bitInfoList.Add (BitInfo);
                                }
                            }
                        }
                    }
                }
            } catch (Exception e) {
                LogUtil.e (LogTag, "GetMonitorParameterBitInfo() Exception" + e);
            }

            return model;
        }

        /// <summary>
        /// Retrieve the monitoring parameter bitmap information list
        /// </summary>
        /// <param name="srgKey"></param>
        /// <param name="parameterNo"></param>
        /// <returns></returns>
        public static List<DbPagerParameterModel.Category.SubCategory.Item.BitInfo> GetMonitorParameterBitInfo (
            int srgKey, string parameterNo)
        {
            // Single-parameter form of the bit lookup; it returns an empty list when the parameter
            // has no bit rows or the query fails.
            var model = new List<DbPagerParameterModel.Category.SubCategory.Item.BitInfo> ();
            var db = DbApi.OpenDatabase ();
            try {
                var sb = new StringBuilder ();
                sb.Append (" SELECT");
                sb.Append ("     monitorInfoBitMng.bit_position,");
                sb.Append ("     mastLang.language");
                sb.Append (" FROM");
                sb.Append ("     monitor_info_manager monitorInfoMng");
                sb.Append ("     INNER JOIN");
                sb.Append ("         monitor_info_bit_manager monitorInfoBitMng");
                sb.Append ("     ON  monitorInfoMng._id = monitorInfoBitMng.monitor_info_manager_id");
                sb.Append ("     INNER JOIN");
                sb.Append ("         master_language mastLang");
                sb.Append ("     ON  monitorInfoBitMng.master_language_manager_id = mastLang._id");
                sb.Append (" WHERE");
                sb.Append ("     monitorInfoMng.master_inverter_manager_id = " + srgKey);
                sb.Append (" AND");
                sb.Append ("     monitorInfoMng.parameter_no = ?");
                sb.Append (" ORDER BY");
                sb.Append ("     monitorInfoBitMng.bit_position");

                // A null parameter number is bound as an empty string.
                var ret =
                    db.Query<VDbMonitorParameterBitInfo> (sb.ToString (), parameterNo ?? string.Empty);
                //Database query result stored in class
                foreach (var item in ret) {
                    var BitInfo = new DbPagerParameterModel.Category.SubCategory.Item.BitInfo ();
                    BitInfo.bitPosition = item.bit_position;
                    BitInfo.bitDesc = item.language;
                    model.Add (BitInfo);
                }
            } catch (Exception e) {
                LogUtil.e (LogTag, "GetMonitorParameterBitInfo() Exception" + e);
            }

            return model;
        }


        /// <summary>
        /// Division constant ids of the monitor parameters
        /// </summary>
        /// <param name="srgKey">master_inverter_manager SrgKey</param>
        public static Dictionary<string, int> GetParameterDivision (int srgKey)
        {
            var db = DbApi.OpenDatabase ();
            // Returns null, not an empty dictionary, when the inverter has no monitor rows or any
            // step throws.
            Dictionary<string, int> data = null;

            try {
                var sb = new StringBuilder ();
                sb.Append (" select");
                sb.Append ("     monitorInfoMng.master_division_const_manager_id, ");
                sb.Append ("     monitorInfoMng.parameter_no");
                sb.Append (" from");
                sb.Append ("     master_inverter_manager mstInverterMng");
                sb.Append ("     inner join");
                sb.Append ("         monitor_info_manager monitorInfoMng");
                sb.Append ("     on  mstInverterMng._id = monitorInfoMng.master_inverter_manager_id");
                sb.Append (" where");
                sb.Append ("     mstInverterMng._id = " + srgKey);
                sb.Append (DbApi.GetInverterVersionQuery ("mstInverterMng"));

                // The full query text is logged at error level on every call, before it runs.
                LogUtil.e (LogTag, "CheckParameterDivisionConstValue() Query:" + sb.ToString ());

                var ret = db.Query<VDbParameterDivision> (sb.ToString ());
                Dictionary<string, int> tmp = null;
                foreach (var item in ret) {
                    if (tmp == null) {
                        tmp = new Dictionary<string, int> ();
                    }
                    // Keys are lower-cased parameter numbers. If two numbers differ only in case,
                    // Add throws ArgumentException, and because the assignment to data comes after
                    // the loop, the method then returns null.
                    tmp?.Add (item.parameter_no.ToLower (), Convert.ToInt32 (item.master_division_const_manager_id));
                }

                data = tmp;
            } catch (Exception e) {
                LogUtil.e (LogTag, "GetParameterDivision() Exception" + e);
            }

            return data;
        }

        /// <summary>
        /// CheckParameterDivisionConstValue static method
        /// </summary>
        /// <param name="parameterNo"></param>
        /// <returns></returns>
        public static int CheckParameterDivisionConstValue (int inverterManagerSrgKey, string parameterNo)
        {
            var db = DbApi.OpenDatabase ();
            // Returns 0 when no row matches, when the column is NULL, or on any exception.
            var data = 0;

            try {
                var sb = new StringBuilder ();
                sb.Append (" select");
                sb.Append ("     master_division_const_manager_id");
                sb.Append (" from");
                sb.Append ("     monitor_info_manager");
                sb.Append (" where");
                sb.Append ("     master_inverter_manager_id = " + inverterManagerSrgKey);
                sb.Append (DbApi.GetInverterVersionQuery ("mstInverterMng"));
                sb.Append (" and lower(parameter_no) = ?");

                // ExecuteScalar returns the first column of the first row, or null when there is
                // none; a non-null result must parse as an integer.
                var tmp = db.ExecuteScalar<string> (sb.ToString (), parameterNo ?? string.Empty);
                if (tmp != null) {
                    data = int.Parse (tmp);
                }
            } catch (Exception e) {
                LogUtil.e (LogTag, "CheckParameterDivisionConstValue() Exception" + e);
            }

            return data;
        }

        /// <summary>
        /// GetParameterDivisionConstName static method
        /// </summary>
        /// <param name="inverterManagerSrgKey"></param>
        /// <param name="parameterNo"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetParameterDivisionConstName (int inverterManagerSrgKey, string parameterNo, string value)
        {
            var db = DbApi.OpenDatabase ();
            // Returns null when no label matches or on error; a null parameterNo makes ToLower
            // throw, and the catch then also returns null.
            string data = null;

            try {
                var sb = new StringBuilder ();

                sb.Append (" select");
                sb.Append ("     mstDDivLang.language parameterDisplayValue");
                sb.Append (" from");
                sb.Append ("     monitor_info_manager monitorInfoMng");
                sb.Append ("     left outer join");
                sb.Append ("         master_division_const_manager mstDiv");
                sb.Append ("     on  monitorInfoMng.master_division_const_manager_id = mstDiv._id");
                sb.Append ("     left outer join");
                sb.Append ("         master_division_const_detail mstDDiv");
                sb.Append ("     on  mstDDiv.master_division_const_manager_id = mstDiv._id");
                sb.Append ("     left outer join");
                sb.Append ("         (");
                sb.Append ("             select");
                sb.Append ("                 mstLangMstDDiv._id,");
                sb.Append ("                 mstLangMstDDiv.language");
                sb.Append ("             from");
                sb.Append ("                 master_language mstLangMstDDiv");
                sb.Append ("         ) mstDDivLang");
                sb.Append ("     on  mstDDivLang._id = mstDDiv.division_name_id");
                sb.Append (" where");
                sb.Append ("     monitorInfoMng.master_inverter_manager_id = " + inverterManagerSrgKey);
                sb.Append ("     and lower(monitorInfoMng.parameter_no) = ?");
                // The joins are outer, but this condition on the detail value drops every row
                // without a matching detail, so only a defined value yields a label, the language
                // text of its division name.
                sb.Append ("     and mstDDiv.value = ?");
                sb.Append ("     limit 1");

                data = db.ExecuteScalar<string> (sb.ToString (), parameterNo.ToLower (), value);
            } catch (Exception e) {
                LogUtil.e (LogTag, "GetParameterDivisionConstName() Exception" + e);
            }

            return data;
        }

        /// <summary>
        /// Query all bit information of the parameters to be monitored
        /// </summary>
        /// <returns>Key: Parameter parameters Value: Monitor parameter bit definition collection</returns>
        public static Dictionary<string, List<string>> GetMonitorParameterBitInfoAll ()
        {
            // Maps each bit-carrying monitor parameter number of the current inverter to its bit
            // labels.
            var db = DbApi.OpenDatabase ();
            var data = new Dictionary<string, List<string>> ();

            try {
                var sb = new StringBuilder ();
                sb.Append (" SELECT");
                sb.Append ("     monitorInfo.parameter_no,");
                sb.Append ("     monitorBitInfo.bit_position,");
                sb.Append ("     mstLang.language");
                sb.Append (" FROM");
                sb.Append ("     monitor_info_manager monitorInfo");
                sb.Append ("     INNER JOIN");
                sb.Append ("         monitor_info_bit_manager monitorBitInfo");
                sb.Append ("     ON  monitorInfo._id = monitorBitInfo.monitor_info_manager_id");
                sb.Append ("     INNER JOIN");
                sb.Append ("         master_language mstLang");
                sb.Append ("     ON  mstLang._id = monitorBitInfo.master_language_manager_id");
                sb.Append (" WHERE");
                sb.Append (
                    "     monitorInfo.master_inverter_manager_id =" + InverterInformation.GetInstance ()
                        .GetInverterInfo ().GetSrgKey ());
                // Sorting by parameter number and then bit position makes each parameter's rows
                // adjacent and puts them in bit order, which the grouping loop below relies on.
                sb.Append (" ORDER BY ");
                sb.Append ("  monitorInfo.parameter_no,");
                sb.Append ("  monitorBitInfo.bit_position ");

                var ret =
                    db.Query<VDbMonitorParameterBitInfo> (sb.ToString ());
                // The loop stores a finished list when the parameter number changes. For rows
                // (p1,0,a), (p1,2,c), (p2,1,x) it yields p1 mapped to [a, c] and p2 mapped to [x].
                // Positions are dropped, so list index 1 of p1 holds bit 2.
                var ParameterNoTmp = "";
                List<string> tmp = null;
                foreach (var item in ret) {
                    if (!ParameterNoTmp.Equals (item.parameter_no)) {
                        // On the first row the previous number is still empty, so nothing is
                        // stored; rows with a blank parameter number are never stored under their
                        // own key.
                        if (!string.IsNullOrWhiteSpace (ParameterNoTmp) && tmp != null) {
                            data.Add (ParameterNoTmp, tmp);
                        }
                        tmp = new List<string> ();

                        ParameterNoTmp = item.parameter_no;
                    }
                    tmp?.Add (item.language);
                }
                // The last group has no following change to flush it, so it is stored here.
                if (!string.IsNullOrWhiteSpace (ParameterNoTmp) && tmp != null) {
                    data.Add (ParameterNoTmp, tmp);
                }
            } catch (Exception e) {
                // On failure the groups stored so far are returned.
                LogUtil.e (LogTag, "GetMonitorParameterBitInfoAll() Exception" + e);
            }

            return data;
        }

        /// <summary>
        /// Search all favorite monitor parameters
        /// </summary>
        /// <returns>Favorite parameter parameters. List</returns>
        public static List<string> GetFavoriteAll ()
        {
            // Returns the current inverter's favourite monitor parameter numbers in ascending
            // order; the list is empty when there are none or on any error.
            var data = new List<string> ();
            var srgKey = InverterInformation.GetInstance ().GetInverterInfo ().GetSrgKey ();

            try {
                // Opening the database inside the try means a failure to open is also caught and
                // logged here.
                var db = DbApi.OpenDatabase ();

                var sb = new StringBuilder ();
                sb.Append (" SELECT");
                sb.Append ("     parameter_no");
                sb.Append (" FROM");
                sb.Append ("     favorite_parameter_info_manager");
                sb.Append (" WHERE");
                sb.Append ("     master_inverter_manager_id =" + srgKey);
                sb.Append (" AND");
                sb.Append ("     parameter_type =" + ParameterType.MonitorParameter);
                sb.Append (" ORDER BY ");
                sb.Append ("  parameter_no");

                var ret = db.Query<VDbFavoriteAll> (sb.ToString ());

                foreach (var item in ret) {
                    data.Add (item.parameter_no);
                }
            } catch (Exception e) {
                LogUtil.e (LogTag, "GetFavoriteAll() Exception" + e);
            }

            return data;
        }
    }
}
