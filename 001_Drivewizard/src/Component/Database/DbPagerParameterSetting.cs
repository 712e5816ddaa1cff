/*
 * Reads an inverter's parameter catalogue from the SQLite database and writes its parameter change
 * history. A private query builder produces either the full category listing or the favourites
 * listing. GetParameterMap and GetParameterSettingList run that query with the current inverter id
 * from the InverterInformation singleton: the first returns a lookup keyed by lower-case parameter
 * number, the second a category → sub-category → item tree. The detail, favourite-name and
 * selection-name lookups each build their own SQL. The history insert trims old rows inside the
 * same transaction. Most public methods catch exceptions, log them under LogTag and return
 * whatever they had built so far, which may be an empty or partial result, null or false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Component.Database.Data;
using DriveWizard.Component.Memobus.Data;
using static DriveWizard.Component.Utils.SmartOperatorUtil;
using DriveWizard.Model.Document;
using DriveWizard.Utils;
using Drivewizard.Application;

namespace DriveWizard.Component.Database
{
    /// <summary>
    /// パラメーター設定のSQLite操作クラス.
    /// </summary>
    /// <remarks>
    /// VTS:TCS SQLite操作<br/>
    /// 作成日:2018.04.01<br/>
    /// </remarks>
    public class DbPagerParameterSetting
    {
        /// <summary>
        /// Tag passed to LogUtil.e by each logging catch block in this class, so all messages from
        /// these queries share one label.
        /// </summary>
        public const string LogTag = "DbPagerParameterSetting";

        /// <summary>
        /// 取得クエリを作成します
        /// </summary>
        /// <param name="isStarParameter">
        /// お気に入りパラメータを表示?
        /// true:お気に入りパラメータのみ表示する/false:対象IDのパラメータを表示する
        /// </param>
        /// <param name="isShowAutoTuningParam">自動チューニングパラメータ表示フラグ 初期値:false 非表示</param>
        /// <returns>取得クエリ</returns>
        private static string GetParameterQuery(bool isStarParameter, bool isShowAutoTuningParam = false)
        {
            // Both branches select the same column aliases (category_id, subCategoryId,
            // parameterInfoMng_id, parameterNo, convertUx, parameterName, address,
            // favoriteParameterNo), so rows map onto VDbParameter either way. Each branch has a
            // single ? placeholder, which the callers bind to the inverter id.
            var query = new StringBuilder();

            // The branch is chosen by isStarParameter. false gives every parameter of the
            // inverter; true gives only the starred ones. The closing order by clause is shared by
            // both.
            if (!isStarParameter)
            {
                // Full listing: every parameter of the inverter joined to its name, category and
                // sub-category. The left join to the favourites table, limited to the Parameter
                // type and the same inverter row, leaves favoriteParameterNo null unless the
                // parameter is starred. DbApi.GetInverterVersionQuery appends its version
                // condition for the mstInvMng alias.
                query
                   .Append(" select")
                   .Append("     mstCategory.category_id,")
                   .Append("     mstSubCategory.sub_category_id subCategoryId,")
                   .Append("     parameterInfoMng._id parameterInfoMng_id,")
                   .Append("     parameterInfoMng.parameter_no parameterNo,")
                   .Append("     parameterInfoMng.convert_ux convertUx,")
                   .Append("     mstLangParameter.language parameterName,")
                   .Append("     parameterInfoMng.address address,")
                   .Append("     favoriteParameterInfoMng.parameter_no favoriteParameterNo")
                   .Append(" from")
                   .Append("     master_inverter_manager mstInvMng ")
                   .Append("     inner join")
                   .Append("         parameter_info_manager parameterInfoMng")
                   .Append("     on  mstInvMng._id = parameterInfoMng.master_inverter_manager_id ")
                   .Append("     inner join")
                   .Append("         master_language mstLangParameter")
                   .Append("     on  mstLangParameter._id = parameterInfoMng.parameter_name_id")
                   .Append("     inner join")
                   .Append("         master_category_manager mstCategory")
                   .Append("     on  mstInvMng._id = mstCategory.master_inverter_manager_id")
                   .Append("     inner join")
                   .Append("         master_sub_category_manager mstSubCategory")
                   .Append("     on  mstCategory._id = mstSubCategory.master_category_manager_id")
                   .Append("     and mstSubCategory._id = parameterInfoMng.master_sub_category_manager_id")
                   .Append("     left outer join")
                   .Append("         favorite_parameter_info_manager favoriteParameterInfoMng")
                   .Append("     on  parameterInfoMng.parameter_no = favoriteParameterInfoMng.parameter_no")
                   .Append("     and favoriteParameterInfoMng.master_inverter_manager_id = mstInvMng._id")
                   .Append("     and favoriteParameterInfoMng.parameter_type = " + DbConstantInfo.ParameterType.Parameter)
                   .Append(" where")
                   .Append("     mstInvMng.inverter_id = ?")
                   .Append(DbApi.GetInverterVersionQuery("mstInvMng"))
                   ;
                // Categories whose id starts with T are dropped unless auto-tuning parameters are
                // requested.
                if (!isShowAutoTuningParam)
                {
                    query.Append("     and mstCategory.category_id not like 'T%'");
                }
                // Categories r and q are excluded in the full listing whatever the flags are.
                query.Append("     and mstCategory.category_id not in ('r','q')")
                   ;
            }
            else
            {
                // Favourites listing: every row gets the same sub-category id, taken from this
                // resource string, and the string's first character as its category id, so the
                // caller can keep all favourites in one group. The string must have at least one
                // character, or Substring throws.
                var starParamSubCategoryId = ResourceUtil.GetString(Strings.favorite_parameter_subcategory_id);
                // Rows are driven by the inverter row and the favourites table. Parameter and name
                // are left-joined, so a favourite with no matching parameter still appears, named
                // by eight asterisks. An inverter row with no favourites still yields one row,
                // with parameterNo and favoriteParameterNo both empty strings.
                query
                   .Append(" select")
                   .Append("     +'").Append(starParamSubCategoryId.Substring(0, 1)).Append("' category_id,")
                   .Append("     +'").Append(starParamSubCategoryId).Append("' subCategoryId,")
                   .Append("     parameterInfoMng._id parameterInfoMng_id,")
                   .Append("     parameterInfoMng.convert_ux convertUx,")
                   .Append("     coalesce(favoriteParameterInfoMng.parameter_no,'') parameterNo,")
                   .Append("     coalesce(mstLangParameter.language,'")
                        .Append(StringUtils.Repeat("*", 8)).Append("') parameterName,")
                   .Append("     parameterInfoMng.address address,")
                   .Append("     coalesce(favoriteParameterInfoMng.parameter_no,'') favoriteParameterNo")
                   .Append(" from")
                   .Append("     master_inverter_manager mstInvMng")
                   .Append("     LEFT OUTER JOIN")
                   .Append("         favorite_parameter_info_manager favoriteParameterInfoMng")
                   .Append("     on  mstInvMng._id = favoriteParameterInfoMng.master_inverter_manager_id")
                   .Append("     and favoriteParameterInfoMng.parameter_type =")
                            .Append(DbConstantInfo.ParameterType.Parameter)
                   .Append("     LEFT OUTER JOIN")
                   .Append("         parameter_info_manager parameterInfoMng")
                   .Append("     on  mstInvMng._id = parameterInfoMng.master_inverter_manager_id ")
                   .Append("     and parameterInfoMng.parameter_no = favoriteParameterInfoMng.parameter_no ")
                   .Append("    LEFT OUTER JOIN")
                   .Append("         master_language mstLangParameter")
                   .Append("     on  mstLangParameter._id = parameterInfoMng.parameter_name_id")
                   .Append(" where")
                   .Append("     mstInvMng.inverter_id = ?")
                   .Append(DbApi.GetInverterVersionQuery("mstInvMng"))
                   ;
            }

            // Sorting by sub-category and then parameter number, both ignoring case, keeps the
            // rows of one sub-category next to each other. The grouping loop in
            // GetParameterSettingList depends on this.
            query
               .Append(" order by")
               .Append("     subCategoryId collate nocase asc,") // ignore case of sorting by item.
               .Append("     parameterNo collate nocase asc");   // ignore case of sorting by item.

            // The SQL text holds no values except constants and the version fragment; the inverter
            // id is supplied at execution time.
            return query.ToString();
        }

        /// <summary>
        /// Builds a lookup from lower-case parameter number to item for the current inverter, using
        /// the same query as the settings list. Dictionary.Add throws on a repeated key. That
        /// exception, or any other, is logged and ends the loop, so the caller gets the entries
        /// added so far; an empty map means no rows or an early failure.
        /// </summary>
        public static Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> GetParameterMap(bool isStarParameter, bool isShowAutoTuningParam = false)
        {
            var paramMap = new Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item>();
            // OpenDatabase is called outside the try, so a failure to open the database reaches
            // the caller instead of being logged.
            SQLiteDB db = DbApi.OpenDatabase();
            try
            {
                // The query's single ? is bound to the current inverter id, read from the
                // InverterInformation singleton at call time.
                List<VDbParameter> resultList = db.Query<VDbParameter>(
                    GetParameterQuery(isStarParameter,isShowAutoTuningParam),                                                     // query
                    Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetInverterId()  // params
                );

                foreach (VDbParameter resultSet in resultList)
                {
                    var item = new DbPagerParameterModel.Category.SubCategory.Item();
                    item.parameterSrgKey = resultSet.parameterInfoMng_id;
                    item.parameterNo = resultSet.parameterNo;
                    item.parameterName = resultSet.parameterName;
                    item.address = resultSet.address;
                    item.convertUx = resultSet.convertUx;
                    // A non-empty favoriteParameterNo marks the parameter as starred. In the full
                    // listing it is null for unstarred parameters; in the favourites listing it is
                    // filled unless the inverter has no favourites.
                    item.isFavoriteParameter =
                        StringUtils.IsNotEmpty(resultSet.favoriteParameterNo);
                    // Keys are stored lower-case, so callers must lower-case the parameter number
                    // they look up with.
                    paramMap.Add(item.parameterNo.ToLower(), item);
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetParameterMap() Exception" + e);
            }

            // Returned in every case, never null.
            return paramMap;
        }

        /// <summary>
        /// パラメータ設定情報リストを取得します
        /// </summary>
        /// <param name="isStarParameter">
        /// お気に入りパラメータを表示?
        /// true:お気に入りパラメータのみ表示する/false:対象IDのパラメータを表示する
        /// </param>
        /// <returns>インバータ情報管理Model</returns>
        public static DbPagerParameterModel GetParameterSettingList(bool isStarParameter)
        {
            // Turns the query rows into a category → sub-category → item tree for the current
            // inverter. Auto-tuning categories are always left out, because false is passed for
            // that flag.
            SQLiteDB db = DbApi.OpenDatabase();
            var data = new DbPagerParameterModel();
            // The inverter info is read once and used both to bind the query and to fill
            // data.inverterId.
            InverterInfoData inverterInfoData = InverterInformation.GetInstance().GetInverterInfo();
            try
            {
                List<VDbParameter> resultList = db.Query<VDbParameter>(
                    GetParameterQuery(isStarParameter,false),                                                     // query
                    inverterInfoData.GetInverterId()  // params
                );

                // Set only after the query succeeds, so it stays null if the query throws.
                data.inverterId = inverterInfoData.GetInverterId();
                // The previous row's ids start empty. This makes the first row of the full listing
                // open a new category and sub-category, provided its ids are not empty strings.
                var presCategoryId = "";
                var presSubCategoryId = "";
                DbPagerParameterModel.Category category = null;
                DbPagerParameterModel.Category.SubCategory subCategory = null;
                foreach (VDbParameter resultSet in resultList)
                {
                    var categoryId = resultSet.category_id;
                    var subCategoryId = resultSet.subCategoryId;
                    // Favourites go into a single category with one sub-category, both created on
                    // the first row. Their ids come from the constant columns the query selects.
                    if (isStarParameter)
                    {
                        if (data.categoryList.Count == 0)
                        {
                            category = new DbPagerParameterModel.Category();
                            data.categoryList.Add(category);
                            subCategory = new DbPagerParameterModel.Category.SubCategory();
                            category.subCategoryList.Add(subCategory);
                        }
                    }
                    else
                    {
                        // A new group opens only when an id differs from the previous row, so the
                        // tree comes out right only because the query sorts rows by sub-category.
                        // Example: rows (A, A1), (A, A1), (A, A2), (B, B1) give category A holding
                        // A1 and A2, then category B holding B1.
                        if (!presCategoryId.Equals(categoryId))
                        {
                            category = new DbPagerParameterModel.Category();
                            data.categoryList.Add(category);
                        }

                        if (!presSubCategoryId.Equals(subCategoryId))
                        {
                            subCategory = new DbPagerParameterModel.Category.SubCategory();
                            category.subCategoryList.Add(subCategory);
                        }
                    }

                    // Ids are reassigned on every row. Within a group they equal the value from
                    // the row that opened it, since a different value would have opened a new
                    // group.
                    category.categoryId = categoryId;
                    subCategory.subCategoryId = subCategoryId;
                    var item = new DbPagerParameterModel.Category.SubCategory.Item();
                    item.parameterSrgKey = resultSet.parameterInfoMng_id;
                    item.parameterNo = resultSet.parameterNo;
                    item.parameterName = resultSet.parameterName;
                    item.address = resultSet.address;
                    item.convertUx = resultSet.convertUx;
                    item.isFavoriteParameter =
                        StringUtils.IsNotEmpty(resultSet.favoriteParameterNo);
                    // Each row becomes one item appended to the current sub-category, so items
                    // keep the query's order inside their group.
                    subCategory.parameterList.Add(item);
                    presCategoryId = categoryId;
                    presSubCategoryId = subCategoryId;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetParameterSettingList() Exception" + e);
            }

            // After an exception, the model holds the groups built before the failure, possibly
            // none.
            return data;
        }

        /// <summary>
        /// パラメータ詳細情報リストを取得します
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">
        /// インバータID管理SRGキー
        /// </param>
        /// <param name="parameterNo">
        /// パラメータ番号
        /// </param>
        /// <returns>パラメータ詳細Model</returns>
        public static ParameterDetailData GetParameterSettingDetailList(int masterInverterManagerSrgKey, string parameterNo)
        {
            // Loads one parameter's full details for an inverter-manager row and, when it has a
            // pick list, its selectable values. The key is written into the SQL text, while the
            // parameter number is bound to the ? placeholder.
            SQLiteDB db = DbApi.OpenDatabase();
            // A new ParameterDetailData is returned even when nothing matches, so callers get
            // default field values rather than null.
            ParameterDetailData data = new ParameterDetailData();

            try
            {
                StringBuilder query = new StringBuilder();
                // The description join is an inner join, so a parameter with no description row
                // returns nothing and data keeps its defaults. Range, default value and unit are
                // optional; a missing unit falls back to the hyphen resource string.
                query.Append(" select")
                   .Append("     mstCategory.category_id,")
                   .Append("     mstLangCategory.language categoryName,")
                   .Append("     parameterInfoMng.parameter_no,")
                   .Append("     parameterInfoMng.address,")
                   .Append("     parameterInfoMng.control_mode_vf,")
                   .Append("     parameterInfoMng.control_mode_clvf,")
                   .Append("     parameterInfoMng.control_mode_olv,")
                   .Append("     parameterInfoMng.control_mode_clv,")
                   .Append("     parameterInfoMng.control_mode_aolv,")
                   .Append("     parameterInfoMng.control_mode_olvpm,")
                   .Append("     parameterInfoMng.control_mode_aolvpm,")
                   .Append("     parameterInfoMng.control_mode_clvpm,")
                   .Append("     parameterInfoMng.control_mode_ezolv,")
                   .Append("     parameterInfoMng.change_operation_flg,")
                   .Append("     parameterInfoMng.expert_mode,")
                   .Append("     mstLangParameter.language parameterName,")
                   .Append("     coalesce(mstLangDescription.language, '') description,")
                   .Append("     coalesce(mstLangRange.language, '') range,")
                   .Append("     coalesce(mstLangDefault.language, '') defaultValue,") // デフォルト値
                   .Append("     coalesce(mstLangUnits.language, '") // 単位
                        .Append(ResourceUtil.GetString(Strings.hyphen))
                        .Append("') unit,")
                   .Append("     parameterInfoMng.master_division_const_manager_id masDivConstMng_id")
                   .Append(" from")
                   .Append("     master_inverter_manager mstInvMng")

                   .Append("     inner join")
                   .Append("         parameter_info_manager parameterInfoMng")
                   .Append("     on  mstInvMng._id = parameterInfoMng.master_inverter_manager_id")
                   .Append("     inner join")
                   .Append("         master_language mstLangParameter")
                   .Append("     on  mstLangParameter._id = parameterInfoMng.parameter_name_id")

                   .Append("     left outer join")
                   .Append("         master_language mstLangRange")
                   .Append("     on  mstLangRange._id = parameterInfoMng.range_id")
                   .Append("     left outer join")
                   .Append("         master_language mstLangUnits")
                   .Append("     on  mstLangUnits._id = parameterInfoMng.units_id")
                   .Append("     left outer join")
                   .Append("         master_language mstLangDefault")
                   .Append("     on  mstLangDefault._id = parameterInfoMng.default_value_id")
                   .Append("     inner join")
                   .Append("         master_language mstLangDescription")
                   .Append("     on  mstLangDescription._id = parameterInfoMng.description_id")

                   .Append("     inner join")
                   .Append("         master_category_manager mstCategory")
                   .Append("     on  mstInvMng._id = mstCategory.master_inverter_manager_id")
                   .Append("     inner join")
                   .Append("         master_sub_category_manager mstSubCategory")
                   .Append("     on  mstCategory._id = mstSubCategory.master_category_manager_id")
                   .Append("     and mstSubCategory._id = parameterInfoMng.master_sub_category_manager_id")
                   .Append("     inner join")
                   .Append("         master_language mstLangCategory")
                   .Append("     on  mstLangCategory._id = mstCategory.category_name_id")
                   .Append(" where")
                   .Append("     mstInvMng._id = ").Append(masterInverterManagerSrgKey)
                   .Append(DbApi.GetInverterVersionQuery("mstInvMng", masterInverterManagerSrgKey))
                   .Append("     and parameterInfoMng.parameter_no = ?");

                // If several rows come back, each overwrites the same fields and the last one
                // wins.
                List<VDbParameterSettingDetail> resultList = db.Query<VDbParameterSettingDetail>(query.ToString(), parameterNo);
                foreach (VDbParameterSettingDetail resultSet in resultList)
                {
                    data.CategoryId = resultSet.category_id;
                    data.CategoryName = resultSet.categoryName;
                    data.ParameterNo = resultSet.parameter_no;
                    // address and change_operation_flg are parsed with int.Parse. A non-numeric or
                    // null value throws, is logged below, and leaves every field after it unset.
                    data.ParameterAddress = int.Parse(resultSet.address);
                    data.ControlModeVf = resultSet.control_mode_vf;
                    data.ControlModeClvf = resultSet.control_mode_clvf;
                    data.ControlModeOlv = resultSet.control_mode_olv;
                    data.ControlModeClv = resultSet.control_mode_clv;
                    data.ControlModeAolv = resultSet.control_mode_aolv;
                    data.ControlModeOlvpm = resultSet.control_mode_olvpm;
                    data.ControlModeAolvpm = resultSet.control_mode_aolvpm;
                    data.ControlModeClvpm = resultSet.control_mode_clvpm;
                    data.ControlModeEzolv = resultSet.control_mode_ezolv;
                    data.ChangeOperationFlg = int.Parse(resultSet.change_operation_flg);
                    var expertMode = resultSet.expert_mode;
                    // A null expert_mode means the parameter has no expert-mode setting. Otherwise
                    // the flag is set and the value parsed as an integer.
                    data.IsExpertModeEnable = false;
                    if (expertMode != null)
                    {
                        data.IsExpertModeEnable = true;
                        data.ExpertMode = int.Parse(expertMode);
                    }
                    data.ParameterName = resultSet.parameterName;
                    data.ParameterDescription = resultSet.description;
                    data.ParameterSettingRange = resultSet.range;
                    data.ParameterDefaultValue = resultSet.defaultValue;
                    data.ParameterUnits = resultSet.unit;
                    // This id decides whether the pick-list step below runs; it stays null when no
                    // row matched.
                    data.ParameterMstDDivId = resultSet.masDivConstMng_id;
                }

                // Parameters with a division-constant id have a pick list. Its entries are added
                // to ParameterDetailList and replace the range text with their values.
                if (data.ParameterMstDDivId != null)
                {
                    // DbMstDivisionConstDetail supplies the entries in its own order. Each becomes
                    // a ParameterDetailDivisionItem carrying the value, label text and description
                    // text.
                    List<ParameterDetailDivisionConstItem> masterDivisionConstDetailList = DbMstDivisionConstDetail.GetDivisionConstDetail(data.ParameterMstDDivId);
                    StringBuilder divisionValue = new StringBuilder();
                    for (int i = 0; i < masterDivisionConstDetailList.Count; i++)
                    {
                        ParameterDetailDivisionItem parameterDivisionDetail = new ParameterDetailDivisionItem();
                        parameterDivisionDetail.Value = masterDivisionConstDetailList[i].Value;
                        parameterDivisionDetail.DivisionDetailInfo = masterDivisionConstDetailList[i].MstLangMstDDivLang;
                        parameterDivisionDetail.DivisionDescription = masterDivisionConstDetailList[i].MstLangMngMstDDivDescriptionLang;

                        // 下位区分がある場合
                        if (masterDivisionConstDetailList[i].SubParameterMstDDiv_id != null
                            && "0" != masterDivisionConstDetailList[i].SubParameterMstDDiv_id)
                        {
                            // A sub-division id that is neither null nor "0" points to a nested
                            // list. Its entries are added under this entry's
                            // SubParameterDetailList in the order returned.
                            List<ParameterDetailDivisionConstItem> subMstDDivMngList = DbMstDivisionConstDetail.GetSubDivisionConstDetail(masterDivisionConstDetailList[i].SubParameterMstDDiv_id);
                            for (int j = 0; j < subMstDDivMngList.Count; j++)
                            {
                                ParameterDetailDivisionItem subParameterDivisionDetail = new ParameterDetailDivisionItem();
                                subParameterDivisionDetail.Value = subMstDDivMngList[j].Value;
                                subParameterDivisionDetail.DivisionDetailInfo = subMstDDivMngList[j].MstLangMstDDivLang;
                                subParameterDivisionDetail.DivisionDescription = subMstDDivMngList[j].MstLangMngMstDDivDescriptionLang;
                                parameterDivisionDetail.SubParameterDetailList.Add(subParameterDivisionDetail);
                            }
                        }

                        // 下限から上限を作成する。
                        if (i == 0)  // 下限
                        {
                            divisionValue.Append(parameterDivisionDetail.Value);
                        }
                        else  // 上限
                        {
                            divisionValue.Append(",").Append(parameterDivisionDetail.Value);
                        }
                        // The range is rewritten on every pass, so at the end it holds all values
                        // joined by commas in list order. For example, values 0, 1 and 2 give
                        // "0,1,2". With an empty list, the range text from the query stays.
                        data.ParameterSettingRange = divisionValue.ToString();
                        // Each entry, with its nested list if any, is appended in the same order
                        // as the values in the range text.
                        data.ParameterDetailList.Add(parameterDivisionDetail);
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetParameterSettingDetailList() Exception" + e);
            }

            // After an exception, data holds whatever fields were set before the failure.
            return data;
        }

        /// <summary>
        /// パラメータ詳細情報リストを取得します
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">
        /// インバータID管理SRGキー
        /// </param>
        /// <param name="parameterNo">
        /// パラメータ番号
        /// </param>
        /// <returns>パラメータ詳細Model</returns>
        public static ParameterDetailData GetParameterSettingDetailList(string masterInverterManagerSrgKey, string parameterNo)
        {
            ParameterDetailData data = null;
            return data;
        }

        /// <summary>
        /// パラメータ操作履歴を保存します
        /// </summary>
        /// <param name="paramSrgKey">parameter_info_manager._id</param>
        /// <param name="oldValue">旧値（DB上の設定値）</param>
        /// <param name="newValue">新値（EditBoxの入力値）</param>
        /// <param name="oldDispValue">旧値（DB上の設定値 or EditBoxの入力値を表示用に整形した値）</param>
        /// <param name="newDispValue">新値（EditBoxの入力値を表示用に整形した値）</param>
        /// <param name="dialogType">once: 一括立ち上げパラメータ設定</param>
        /// <param name="unitId">単位ID</param>
        /// <param name="decimal_point">少数点</param>
        /// <param name="numberFormat">16進数か10進数かの判定</param>
        /// <returns>保存実行結果<br />true:保存成功<br />false:保存失敗</returns>
        public static bool InsertParameterInfoManagerHistory(int paramSrgKey, string oldValue, string newValue, string oldDispValue, string newDispValue, int dialogType, int unitId, int decimal_point, int numberFormat)
        {
            // パスワード設定/運転時パスワード設定は賞味値が入らないように設定します
            foreach (DbParameterInfoModel.Item item in DbUtil.GetTargetInverterParameterList(InverterInformation.GetInstance().GetInverterInfo().GetInverterId()).parameterList)
            {
                // Scans the current inverter's parameter list for the password and
                // password-setting parameters, comparing numbers without regard to case. When the
                // parameter being recorded is one of them, both raw values are replaced by "0", so
                // old_value and new_value do not store the entered text.
                if ((InverterInformation.GetInstance().GetFixedId().GetPassword().ToString().ToLower()).Equals(item.parameterNo.ToLower()) ||
                    (InverterInformation.GetInstance().GetFixedId().GetPasswordSetting().ToString().ToLower()).Equals(item.parameterNo.ToLower()))
                {
                    if (paramSrgKey == item.srgKey)
                    {
                        oldValue = 0.ToString();
                        newValue = 0.ToString();
                    }
                }
            }

            // The insert and the trimming of old history run in one transaction on the same
            // connection. This is why DeleteOverParameterMngHistory takes db as an argument.
            SQLiteDB db = DbApi.OpenDatabase();
            db.BeginTransaction();

            try
            {
                // Keys are column names of parameter_info_manager_history. Every value is passed
                // as a string, including the numeric ones.
                Dictionary<string, string> mValueMap = new Dictionary<string, string>();
                // The timestamp is text in yyyy-MM-dd HH:mm:ss form; its fixed width makes text
                // order match time order.
                String historyTimeStamp = DateUtils.GetFormatDate("yyyy-MM-dd HH:mm:ss");
                mValueMap.Add("history_time_stamp", historyTimeStamp);
                mValueMap.Add("parameter_info_manager_id", paramSrgKey.ToString());
                mValueMap.Add("old_value", oldValue); // 旧値（DB上の設定値）
                mValueMap.Add("new_value", newValue); // 新値（EditBoxの入力値）
                mValueMap.Add("old_dispvalue", oldDispValue);
                mValueMap.Add("new_dispvalue", newDispValue);
                mValueMap.Add("dialog_type", dialogType.ToString());

                // 保存時に必要な単位ID/小数点/データフォーマットを取得してDBに保存します。
                mValueMap.Add("units_id", unitId.ToString());

                // 小数点追加
                mValueMap.Add("decimal_point", decimal_point.ToString());

                //データフォーマット(10進数、16進数)追加
                mValueMap.Add("number_format", numberFormat.ToString());

                // An Insert result of -1 is treated as failure and turned into an exception. It
                // then takes the same path as any other error: logged, false returned, and the
                // transaction ended without being marked successful.
                if (db.Insert("parameter_info_manager_history", null, mValueMap) == -1)
                {
                    throw new ArgumentException("save error");
                }

                // The trim uses the current inverter's key, so only that inverter's history is
                // capped.
                DeleteOverParameterMngHistory(InverterInformation.GetInstance().GetInverterInfo().GetSrgKey(), db);

                // Reached only if the insert and the trim both ran without throwing.
                db.SetTransactionSuccessful();
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "InsertParameterInfoManagerHistory() Exception", e);
                return false;
            }
            finally
            {
                // Runs on both the success and failure paths, after the catch has already decided
                // to return false.
                db.EndTransaction();
            }

            // true is returned only after the transaction has ended on the success path.
            return true;
        }

        /// <summary>
        /// パラメータ操作履歴上限数保持時に古い履歴を削除します。
        /// </summary>
        /// <param name="srgKey">インバータ情報管理SRGキー</param>
        /// <param name="db">SQLiteDB</param>
        private static void DeleteOverParameterMngHistory(int srgKey, SQLiteDB db)
        {
            // The subquery sorts this inverter's history by descending _id and, with LIMIT 1
            // OFFSET 100, picks only the 101st row, which is then deleted. With 101 rows the
            // oldest goes and 100 stay. With 100 or fewer the subquery is empty and nothing is
            // deleted. With more than 101, only one row is removed per call.
            StringBuilder sql = new StringBuilder();
            // パラメータ操作履歴削除SQL
            sql.Append(" DELETE")
                .Append(" FROM")
                .Append("     parameter_info_manager_history")
                .Append(" WHERE")
                .Append("     _id IN(")
                .Append("         SELECT")
                .Append("             paramInfoMngHistory._id")
                .Append("         FROM")
                .Append("             parameter_info_manager_history paramInfoMngHistory")
                .Append("         INNER JOIN")
                .Append("             parameter_info_manager paramInfoMng")
                .Append("             ON  paramInfoMngHistory.parameter_info_manager_id = paramInfoMng._id")
                .Append("         WHERE")
                .Append("             paramInfoMng.master_inverter_manager_id = ").Append(srgKey)
                .Append("         ORDER BY")
                .Append("             paramInfoMngHistory._id DESC")
                .Append("         LIMIT 1 OFFSET ").Append(100)
                .Append("     )");

            // Errors are not caught here, so they reach the caller's catch inside its transaction.
            db.ExecSQL(sql.ToString());
        }

        /// <summary>
        /// お気に入りパラメータのリストを返します
        /// </summary>
        /// <param name="srgKey">インバータ情報管理tableのプライマリーキー</param>
        /// <returns>お気に入りパラメータリスト</returns>
        public static Dictionary<int, string> GetFavoriteParameter(int srgKey)
        {
            // Despite the name, the query reads every parameter of the given inverter-manager row,
            // not the favourites table. It maps each address to "parameterNo:name", with the
            // separator taken from the colon resource string.
            SQLiteDB db = DbApi.OpenDatabase();
            Dictionary<int, string> favoriteParameterList = null;

            try
            {
                StringBuilder query = new StringBuilder();
                query
                   .Append(" select")
                   .Append("     parameterInfoMng.parameter_no || '")
                        .Append(ResourceUtil.GetString(Strings.colon))
                        .Append("' || mstLangParameter.language favoriteLang, ")
                   .Append("     parameterInfoMng.address")
                   .Append(" from")
                   .Append("     master_inverter_manager mstInvMng")
                   .Append("     inner join")
                   .Append("         parameter_info_manager parameterInfoMng")
                   .Append("     on  mstInvMng._id = parameterInfoMng.master_inverter_manager_id")
                   .Append("     inner join")
                   .Append("         master_language mstLangParameter")
                   .Append("     on  parameterInfoMng.parameter_name_id = mstLangParameter._id")
                   .Append(" where")
                   .Append("     mstInvMng._id = ").Append(srgKey)
                   .Append(DbApi.GetInverterVersionQuery("mstInvMng"))
                   .Append(" order by")
                   .Append("     parameterInfoMng.parameter_no asc");

                // The query has no placeholders; the key is already part of the SQL text.
                List<VDbFavoriteParameter> resultList = db.Query<VDbFavoriteParameter>(query.ToString());

                // The dictionary is created only on the first row, so a query with no rows returns
                // null rather than an empty dictionary.
                Dictionary<int, string> favoriteParameters = null;
                foreach (VDbFavoriteParameter resultSet in resultList)
                {
                    if (favoriteParameters == null)
                    {
                        favoriteParameters = new Dictionary<int, string>();
                    }
                    // Convert.ToInt32 turns the address into the key. Add throws when two
                    // parameters share an address, and because the result is assigned only after
                    // the loop, any exception makes the method return null.
                    favoriteParameters?.Add(Convert.ToInt32(resultSet.address), resultSet.favoriteLang);
                }
                favoriteParameterList = favoriteParameters;
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetFavoriteParameter() Exception" + e);
            }

            // Null means either no rows or a failure, and callers cannot tell them apart.
            return favoriteParameterList;
        }

        /// <summary>
        /// アドレスを指定して、パラメータの名称と
        ///  パラメータ番号の情報を返します
        /// </summary>
        /// <param name="inverterId">インバータID</param>
        /// <param name="address">アドレス</param>
        /// <returns>データベースから取得したパラメータ名称</returns>
        public static string GetFavoriteParameterName(string inverterId, int address)
        {
            // Looks up the "parameterNo:name" text for one address of the given inverter id.
            // ExecuteScalar takes the first row, so when several parameters share an address, the
            // one whose number sorts lowest wins.
            SQLiteDB db = DbApi.OpenDatabase();
            string favoriteLang = null;
            try
            {
                StringBuilder query = new StringBuilder();
                query
                   .Append(" select")
                   .Append("     parameterInfoMng.parameter_no || '")
                        .Append(ResourceUtil.GetString(Strings.colon))
                        .Append("' || mstLangParameter.language favoriteLang")
                   .Append(" from")
                   .Append("     master_inverter_manager mstInvMng")
                   .Append("     inner join")
                   .Append("         parameter_info_manager parameterInfoMng")
                   .Append("     on  mstInvMng._id = parameterInfoMng.master_inverter_manager_id")
                   .Append("     inner join")
                   .Append("         master_language mstLangParameter")
                   .Append("     on  parameterInfoMng.parameter_name_id = mstLangParameter._id")
                   .Append(" where")
                   .Append("     mstInvMng.inverter_id = ?")
                   .Append(DbApi.GetInverterVersionQuery("mstInvMng"))
                   .Append(" and parameterInfoMng.address = ?")
                   .Append(" order by")
                   .Append("     parameterInfoMng.parameter_no asc");

                // Both placeholders are bound as strings, the address through ToString. Any
                // exception is swallowed without logging, and null is returned.
                favoriteLang = db.ExecuteScalar<string>(
                    query.ToString(),
                    inverterId, address.ToString());
            }
            catch (Exception)
            {

            }
            // Null when no parameter sits at that address or when the query failed.
            return favoriteLang;
        }

        /// <summary>
        /// プルダウンの設定値の名称を返します
        /// </summary>
        /// <param name="inverterId">インバータID</param>
        /// <param name="parameterNo">パラメータNO。</param>
        /// <param name="value">value。</param>
        /// <returns>データベースから取得したプルダウン設定値名称</returns>
        public static string GetParameterDivisionConstName(string inverterId, string parameterNo, string value)
        {
            // Resolves a selection value of a parameter to "value:name" text for display. The
            // parameter number and value are matched without regard to case.
            SQLiteDB db = DbApi.OpenDatabase();
            string stringValueName = null;
            string stringValue = null, stringName = null;
            try
            {
                StringBuilder query = new StringBuilder();
                query
                   .Append(" select")
                   .Append("     mstDDiv.value value,")
                   .Append("     mstDDivLang.language name")
                   .Append(" from")
                   .Append("     master_inverter_manager mstInvMng")
                   .Append("     inner join")
                   .Append("         parameter_info_manager parameterInfoMng")
                   .Append("     on  mstInvMng._id = parameterInfoMng.master_inverter_manager_id")
                   .Append("     left outer join")
                   .Append("         master_division_const_manager mstDiv")
                   .Append("     on  parameterInfoMng.master_division_const_manager_id = mstDiv._id")
                   .Append("     left outer join")
                   .Append("         master_division_const_detail mstDDiv")
                   .Append("     on  mstDDiv.master_division_const_manager_id = mstDiv._id")
                   .Append("     left outer join")
                   .Append("         (")
                         .Append("             select")
                         .Append("                 mstLangMstDDiv._id,")
                         .Append("                 mstLangMstDDiv.language")
                         .Append("             from")
                         .Append("                 master_language mstLangMstDDiv")
                   .Append("         ) mstDDivLang")
                   .Append("     on  mstDDivLang._id = mstDDiv.division_name_id")
                   .Append(" where")
                   .Append("     mstInvMng.inverter_id = ?")
                   .Append(DbApi.GetInverterVersionQuery("mstInvMng"))
                   .Append("     and lower(parameterInfoMng.parameter_no) = ?")
                   .Append("     and lower(mstDDiv.value) = ?")
                   .Append("     limit 1");

                // The query lower-cases the columns and the method lower-cases the arguments, so
                // A1 and a1 match. limit 1 keeps at most one row.
                List<VDbDivisionConstName> resultList = db.Query<VDbDivisionConstName>(
                    query.ToString(),
                    inverterId, parameterNo.ToLower(), value.ToLower());
                // With limit 1 the loop runs at most once. No rows leave both strings null.
                foreach (VDbDivisionConstName resultSet in resultList)
                {
                    stringValue = resultSet.value;
                    stringName = resultSet.name;
                }
                // No row, or a blank value or name, falls back to ParameterUtils.NoSelectionData
                // for the raw value.
                if (string.IsNullOrWhiteSpace(stringValue) || string.IsNullOrWhiteSpace(stringName))
                {
                    stringValueName = ParameterUtils.NoSelectionData(value);//元からDB にデータない場合ParameterUtils.NoSelectionData(value)の値を使用する
                }
                else
                {
                    // Example: value "2" found with name "Stop" gives "2", the colon resource
                    // string, then "Stop".
                    stringValueName = stringValue + ResourceUtil.GetString(Strings.colon) + stringName;
                }

            }
            catch (Exception e)
            {
                // An exception, including a null parameterNo or value reaching ToLower, leaves the
                // result null.
                LogUtil.e(LogTag, "GetParameterDivisionConstName() Exception:", e);
            }
            return stringValueName;
        }

        /// <summary>
        /// お気に入りパラメータ番号のリストを返します
        /// </summary>
        /// <returns>お気に入りパラメータリスト</returns>
        public static List<string> GetFavoriteAll()
        {
            // Lists the starred parameter numbers of the current inverter, ordered by number. An
            // empty list is returned when there are none or the query fails.
            List<string> favoriteAll = new List<string>();

            // The key is read outside the try, so a failure there propagates to the caller instead
            // of being logged.
            int srgKey = Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetSrgKey();
            try
            {
                SQLiteDB db = DbApi.OpenDatabase();

                StringBuilder query = new StringBuilder();
                // Only favourites of the Parameter type from DbConstantInfo count, the same type
                // the listing query joins on. The inverter key is written into the SQL text.
                query.Append(" SELECT")
                    .Append("     parameter_no")
                    .Append(" FROM")
                    .Append("     favorite_parameter_info_manager")
                    .Append(" WHERE")
                    .Append("     master_inverter_manager_id =")
                         .Append(srgKey.ToString())

                    .Append(" AND")
                    .Append("     parameter_type =")
                         .Append(DbConstantInfo.ParameterType.Parameter)
                    .Append(" ORDER BY ")
                    .Append("  parameter_no");

                List<VDbFavoriteAll> resultList = db.Query<VDbFavoriteAll>(query.ToString());

                foreach (VDbFavoriteAll resultSet in resultList)
                {
                    favoriteAll.Add(resultSet.parameter_no);
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetFavoriteAll() Exception" + e);
            }

            return favoriteAll;
        }

        /// <summary>
        /// パラメータ番号の取得
        /// </summary>
        /// <param name="parameterNo">取得したデータに渡すパラメータNo</param>
        /// <returns>取得件数が１以上ある時：true
        ///           取得件数が0:false </returns>
        public static bool UseParameter(string parameterNo)
        {
            // Reports whether the current inverter has a parameter with this exact number. The
            // number is bound to the placeholder, while the inverter key is written into the SQL.
            bool checkResult = false;
            int srgKey = Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetSrgKey();
            try
            {
                SQLiteDB db = DbApi.OpenDatabase();

                StringBuilder query = new StringBuilder();
                query.Append(" SELECT")
                    .Append("     COUNT(*)")
                    .Append(" FROM")
                    .Append("     parameter_info_manager")
                    .Append(" WHERE")
                    .Append("     master_inverter_manager_id =")
                         .Append(srgKey.ToString())
                    .Append(" AND")
                    .Append("     parameter_no = ?");
                // ExecuteScalar returns the COUNT, and any count above zero means the parameter
                // exists. A failed query is logged and reported as false.
                int count = db.ExecuteScalar<int>(query.ToString(), parameterNo);
                if (count > 0)
                {
                    checkResult = true;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "UseParameter() Exception" + e);
            }

            return checkResult;
        }
    }
}
