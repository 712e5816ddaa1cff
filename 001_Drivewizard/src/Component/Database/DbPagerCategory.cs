/*
 * Reads the category and subcategory lists for the current drive from the SQLite master tables and
 * turns them into view models or dictionaries for the screens. Each query method opens the
 * database through DbApi.OpenDatabase, builds its SQL with one ? placeholder and binds it to the
 * drive's SrgKey. The two reference-document methods take that key from the passed InverterItem;
 * the others read it from the InverterInformation singleton. When the star-parameter flag is set,
 * the methods return fixed resource strings and never touch the database. Any exception is logged,
 * and the caller receives whatever was built before the failure.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DriveWizard.Component.Database.Data;
using DriveWizard.Model.Document;
using DriveWizard.Model.Basic;
using Drivewizard.Application;
using DriveWizard.Utils;
using static DriveWizard.Application.ResourceDefine;

namespace DriveWizard.Component.Database
{
    /// <summary>
    /// カテゴリー情報に関するデータベース操作クラスです。
    /// </summary>
    class DbPagerCategory
    {
        /// <summary>
        /// ログ出力用のクラス名です。
        /// </summary>
        public const string LogTag = "DbPagerCategory";

        #region 参考資料画面で利用
        /// <summary>
        /// 参考資料のカテゴリ情報を生成して返却する(監視パラメータ)。
        /// </summary>
        /// <returns>ReferenceDocumentCategoryDataクラスのインスタンス</returns>
        public static ReferenceDocumentCategoryData GetDocumentParameterMonitorCategoryList(InverterItem inverterItem)
        {
            // The result is created before the try block, so a failed query still returns an
            // object whose categoryList is empty or partly filled.
            ReferenceDocumentCategoryData viewData = new ReferenceDocumentCategoryData();
            SQLiteDB db = DbApi.OpenDatabase();

            try
            {
                StringBuilder sqlBuilder = new StringBuilder();
                // The model's inverterId takes InverterId, while the query below binds the
                // separate SrgKey to master_inverter_manager_id.
                viewData.inverterId = inverterItem.InverterId;

                sqlBuilder = new StringBuilder();
                sqlBuilder.Append(" SELECT");
                sqlBuilder.Append("     mstCategoryManager.category_id,");
                sqlBuilder.Append("     mstLang.language");
                sqlBuilder.Append(" FROM");
                // The comma join with its condition in WHERE acts as an inner join, so a category
                // whose category_name_id matches no master_language row is left out.
                sqlBuilder.Append("     master_category_manager mstCategoryManager, master_language mstLang");
                sqlBuilder.Append("  WHERE");
                sqlBuilder.Append("     mstCategoryManager.master_inverter_manager_id = ?");
                sqlBuilder.Append("  AND");
                sqlBuilder.Append("     mstCategoryManager.category_name_id = mstLang._id");

                // There is no ORDER BY, so the items keep the row order SQLite happens to return.
                List<VDbParameterMonitorCategory> vDbParameterMonitorCategoryList = db.Query<VDbParameterMonitorCategory>(sqlBuilder.ToString(), inverterItem.SrgKey);
                foreach (VDbParameterMonitorCategory vDbParameterMonitorCategoryData in vDbParameterMonitorCategoryList)
                {
                    ReferenceDocumentCategoryItem categoryData = new ReferenceDocumentCategoryItem();
                    categoryData.categoryId = vDbParameterMonitorCategoryData.category_id;
                    // The category name is the language text found through category_name_id.
                    categoryData.categoryName = vDbParameterMonitorCategoryData.language;
                    viewData.categoryList.Add(categoryData);
                }
            }
            catch (Exception e)
            {
                // Every exception is caught here, and the method returns the items added so far
                // instead of throwing.
                LogUtil.e(LogTag, "getDocumentParameterCategoryList() Exception" + e);
            }

            return viewData;
        }
        /// <summary>
        /// 参考資料のカテゴリ情報を生成して返却する(アラーム情報）。
        /// </summary>
        /// <returns>ReferenceDocumentCategoryDataクラスのインスタンス</returns>
        public static ReferenceDocumentCategoryData GetDocumentAlarmCategoryList(InverterItem inverterItem)
        {
            // As in the monitor method, the model exists before the query so that a failure still
            // returns a usable object.
            ReferenceDocumentCategoryData viewData = new ReferenceDocumentCategoryData();
            SQLiteDB db = DbApi.OpenDatabase();
            string localeId = DbApi.GetSettingLocaleId(inverterItem.SrgKey);

            try
            {
                StringBuilder sqlBuilder = new StringBuilder();
                viewData.inverterId = inverterItem.InverterId;

                sqlBuilder = new StringBuilder();
                sqlBuilder.Append(" SELECT");
                sqlBuilder.Append("     mstAlarmInfoMng.alarm_type,");
                sqlBuilder.Append("     mstLang.language");
                sqlBuilder.Append(" FROM");
                sqlBuilder.Append("     master_alarm_info_manager mstAlarmInfoMng");
                sqlBuilder.Append("     INNER JOIN");
                sqlBuilder.Append("         alarm_type_manager alarmTypeMng");
                sqlBuilder.Append("     ON");
                // Matching on both the type and master_inverter_manager_id keeps an alarm from
                // picking up another drive's type row that has the same type value.
                sqlBuilder.Append("          mstAlarmInfoMng.alarm_type = alarmTypeMng.type");
                sqlBuilder.Append("     AND");
                sqlBuilder.Append("          mstAlarmInfoMng.master_inverter_manager_id = alarmTypeMng.master_inverter_manager_id");
                sqlBuilder.Append("     AND");
                // The drive filter sits in the ON clause; for an inner join this removes the same
                // rows a WHERE clause would.
                sqlBuilder.Append("          mstAlarmInfoMng.master_inverter_manager_id = ?");
                sqlBuilder.Append("     INNER JOIN");
                sqlBuilder.Append("         master_language mstLang");
                sqlBuilder.Append("     ON");
                sqlBuilder.Append("          mstLang._id = alarmTypeMng.master_language_manager_id");
                // Each alarm row of a type produces its own joined row, and grouping on type and
                // language collapses them to one row per alarm type.
                sqlBuilder.Append(" GROUP BY ");
                sqlBuilder.Append("     mstAlarmInfoMng.alarm_type,");
                sqlBuilder.Append("     mstLang.language");
                sqlBuilder.Append(" ORDER BY ");
                // _id is not grouped, so SQLite takes it from one row of each group, and the types
                // are ordered by that value.
                sqlBuilder.Append("     mstAlarmInfoMng._id");

                List<VDbAlarmCategory> vDbAlarmCategoryList = db.Query<VDbAlarmCategory>(sqlBuilder.ToString(), inverterItem.SrgKey);
                foreach (VDbAlarmCategory vDbAlarmCategoryData in vDbAlarmCategoryList)
                {
                    ReferenceDocumentCategoryItem categoryData = new ReferenceDocumentCategoryItem();
                    // The alarm_type value becomes the categoryId, so alarm categories are
                    // identified by type rather than by a category_id.
                    categoryData.categoryId = vDbAlarmCategoryData.alarm_type;
                    categoryData.categoryName = vDbAlarmCategoryData.language;
                    viewData.categoryList.Add(categoryData);
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetDocumentAlarmCategoryList() Exception" + e);
            }

            return viewData;
        }
        #endregion

        #region サマリー画面で利用
        /// <summary>
        /// サブカテゴリ一覧を登録されているサブカテゴリIDの順に格納された辞書型を返却する。
        /// </summary>
        /// <param name="isStarParameter">trueならが星取りパラメータ、falseなら監視パラメータ</param>
        /// <returns>検索されたサブカテゴリ一覧。サブカテゴリID、サブカテゴリ名の順で格納</returns>
        public static Dictionary<string, string> GetSubCategoryList(bool isStarParameter)
        {
            Dictionary<string, string> subCategoryMap = new Dictionary<string, string>();
            if (isStarParameter)
            {
                // The star path returns two fixed entries, the starred monitor parameters and then
                // the starred parameters, with keys and labels taken from resources and no
                // database access.
                subCategoryMap.Add(ResourceUtil.GetString(Strings.favorite_monitor_parameter_subcategory_id), ResourceUtil.GetString(Strings.with_star_monitor_parameter));
                subCategoryMap.Add(ResourceUtil.GetString(Strings.favorite_parameter_subcategory_id), ResourceUtil.GetString(Strings.with_star_parameter));
                return subCategoryMap;
            }
            // The database is opened only on the non-star path.
            SQLiteDB db = DbApi.OpenDatabase();
            try
            {
                StringBuilder sqlBuilder = new StringBuilder();
                sqlBuilder.Append(" select");
                sqlBuilder.Append("     mstSubCategory.sub_category_id,");
                sqlBuilder.Append("     mstLangSubCategory.language");
                sqlBuilder.Append(" from");
                sqlBuilder.Append("     master_category_manager mstCategory");
                sqlBuilder.Append("     inner join");
                sqlBuilder.Append("         master_sub_category_manager mstSubCategory");
                sqlBuilder.Append("     on  mstCategory._id = mstSubCategory.master_category_manager_id");
                sqlBuilder.Append("     inner join");
                sqlBuilder.Append("         master_language mstLangMng");
                sqlBuilder.Append("     on  mstLangMng._id = sub_category_name_id");
                sqlBuilder.Append("     inner join");
                sqlBuilder.Append("         master_language mstLangSubCategory");
                // Both master_language aliases are joined on the same _id, so they reach the same
                // row, and the language is read from the second one.
                sqlBuilder.Append("     on  mstLangMng._id = mstLangSubCategory._id");
                sqlBuilder.Append(" where");
                sqlBuilder.Append("     mstCategory.master_inverter_manager_id = ?");
                sqlBuilder.Append(" order by");
                // lower() makes the order ignore case; for example "b3", "A1" and "a2" come back
                // as A1, a2, b3.
                sqlBuilder.Append("     lower(mstSubCategory.sub_category_id)");

                // The key is the current drive's SrgKey from the InverterInformation singleton,
                // since this method has no InverterItem parameter.
                List<VDbParameterSubCategory> vDbParameterSubCategoryList = db.Query<VDbParameterSubCategory>(sqlBuilder.ToString(), InverterInformation.GetInstance().GetInverterInfo().GetSrgKey());
                foreach (VDbParameterSubCategory vDbParameterSubCategoryData in vDbParameterSubCategoryList)
                {
                    // Dictionary.Add throws on a duplicate key, which would end the loop through
                    // the catch; this check keeps the first row's name for each id. Keys are
                    // compared with case, so "a1" and "A1" are kept as separate entries.
                    if (!subCategoryMap.ContainsKey(vDbParameterSubCategoryData.sub_category_id))
                    {
                        subCategoryMap.Add(vDbParameterSubCategoryData.sub_category_id, vDbParameterSubCategoryData.language);
                    }
                }
            }
            catch (Exception e)
            {
                // After a failure the map still holds the entries added before it.
                LogUtil.e(LogTag, "GetSubCategoryList(bool) Exception" + e);
            }
            
            return subCategoryMap;
        }

        #endregion

        #region サマリー画面、モニタ一覧画面、署名情報、コードジェネレーター、ユーザー定数、ポート情報、アラーム記録、パラメータ設定で利用
        /// <summary>
        /// DbPagerSubCategoryModel情報を生成して返却する。
        /// </summary>
        /// <returns>DbPagerSubCategoryModelクラスのインスタンス</returns>
        public static DbPagerSubCategoryModel GetSubCategoryList()
        {
            SQLiteDB db = DbApi.OpenDatabase();
            // The model is built before the query, so an exception still returns it with whatever
            // categories were already added.
            DbPagerSubCategoryModel viewData = new DbPagerSubCategoryModel();

            try
            {
                StringBuilder sqlBuilder = new StringBuilder();
                sqlBuilder.Append(" SELECT");
                sqlBuilder.Append("     mstCategory.category_id,");
                sqlBuilder.Append("     mstLangCategory.language category_lang,");
                sqlBuilder.Append("     mstSubCategory.sub_category_id,");
                sqlBuilder.Append("     mstLangSubCategory.language subcategory_lang");
                sqlBuilder.Append(" FROM");
                sqlBuilder.Append("         master_category_manager mstCategory");
                sqlBuilder.Append("     INNER JOIN");
                sqlBuilder.Append("         master_language mstLangCategory");
                sqlBuilder.Append("     ON  mstLangCategory._id = category_name_id");
                sqlBuilder.Append("     INNER JOIN");
                sqlBuilder.Append("         master_sub_category_manager mstSubCategory");
                sqlBuilder.Append("     ON  mstCategory._id = mstSubCategory.master_category_manager_id");
                sqlBuilder.Append("     INNER JOIN");
                sqlBuilder.Append("         master_language mstLangSubCategory");
                sqlBuilder.Append("     ON  sub_category_name_id = mstLangSubCategory._id");
                sqlBuilder.Append(" WHERE");
                sqlBuilder.Append("     mstCategory.master_inverter_manager_id = ?");
                // SQLite's LIKE ignores case for ASCII by default, so ids starting with "t" are
                // dropped as well as those starting with "T". NOT IN compares exactly, so only
                // lower-case "r" and "q" are excluded.
                sqlBuilder.Append(" AND mstCategory.category_id NOT LIKE 'T%'");
                sqlBuilder.Append(" AND mstCategory.category_id NOT IN ('r','q')");
                sqlBuilder.Append(" ORDER BY");
                // The loop below groups rows by watching for a change of key, so it depends on all
                // rows of one category, and of one subcategory, arriving next to each other in
                // this order.
                sqlBuilder.Append("     mstCategory.category_id COLLATE nocase ASC,");
                sqlBuilder.Append("     mstSubCategory.sub_category_id COLLATE nocase ASC");

                List<VDbSubCategory> vDbSubCategoryList = db.Query<VDbSubCategory>(sqlBuilder.ToString(), InverterInformation.GetInstance().GetInverterInfo().GetSrgKey());
                // inverterId is set only after the query succeeds; if the query throws, it stays
                // null.
                viewData.inverterId = InverterInformation.GetInstance().GetInverterInfo().GetInverterId();
                // Starting from empty keys means the first row always opens a new category and
                // subcategory, as long as its ids are not empty.
                string oldCategoryKey = "";
                string oldSubCategoryKey = "";
                DbPagerSubCategoryModel.Category category = null;
                DbPagerSubCategoryModel.Category.SubCategory subCategory = null;
                foreach (VDbSubCategory vDbSubCategoryData in vDbSubCategoryList)
                {
                    string categoryId = vDbSubCategoryData.category_id;
                    string categoryLang = vDbSubCategoryData.category_lang;
                    string subCategoryId = vDbSubCategoryData.sub_category_id;
                    string subCategoryLang = vDbSubCategoryData.subcategory_lang;

                    //カテゴリが変わった場合は新しいカテゴリを作成
                    if(!oldCategoryKey.Equals(categoryId))
                    {
                        category = new DbPagerSubCategoryModel.Category();
                        // The category is added to the list at once, and its fields are filled
                        // below on this row and on later rows.
                        viewData.categoryList.Add(category);
                    }

                    //サブカテゴリが変わった場合は新しいサブカテゴリを作成
                    if(!oldSubCategoryKey.Equals(subCategoryId))
                    {
                        subCategory = new DbPagerSubCategoryModel.Category.SubCategory();
                        // The new subcategory is attached to whichever category is current, which
                        // is either the one just created or the one from the previous row.
                        category.subCategoryList.Add(subCategory);
                    }

                    // The ids and names are written again on every row; rows of the same category
                    // carry the same values. For example, rows (A,A1), (A,A2), (B,B1) produce
                    // category A holding A1 and A2, followed by category B holding B1.
                    category.categoryId                     = categoryId;
                    category.categoryName                   = categoryLang;
                    subCategory.subCategoryId         = subCategoryId;
                    subCategory.subCategoryName       = subCategoryLang;

                    // These keys are what the next row is compared against to decide whether to
                    // open new entries.
                    oldCategoryKey = categoryId;
                    oldSubCategoryKey = subCategoryId;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetSubCategoryList() Exception" + e);
            }

            return viewData;
        }
        #endregion

        #region モニタ一覧画面、参考資料画面、パラメータ設定画面で利用
        /// <summary>
        /// モニタ情報のカテゴリを持つDbPagerCategoryModel情報を生成して返却する。
        /// </summary>
        /// <returns>DbPagerCategoryModelクラスのインスタンス</returns>
        public static DbPagerCategoryModel GetMonitorCategoryList(bool isStarParameter)
        {
            DbPagerCategoryModel viewData = new DbPagerCategoryModel();

            if(isStarParameter)
            {
                //星取りパラメータの場合は星取りパラメータのみしか返さない
                DbPagerCategoryModel.Item categoryData = new DbPagerCategoryModel.Item();
                // The single starred entry uses the favourite monitor subcategory id as its
                // categoryId. inverterId is left unset on this path.
                categoryData.categoryId = ResourceUtil.GetString(Strings.favorite_monitor_parameter_subcategory_id);
                categoryData.categoryName = ResourceUtil.GetString(Strings.with_star_monitor_parameter);
                viewData.categoryList.Add(categoryData);
                return viewData;
            }

            // The database is opened only when real categories are needed.
            SQLiteDB db = DbApi.OpenDatabase();
            try
            {
                StringBuilder sqlBuilder = new StringBuilder();
                sqlBuilder.Append(" SELECT");
                sqlBuilder.Append("     mstSubCategory.sub_category_id,");
                sqlBuilder.Append("     mstLangSubCategory.language");
                sqlBuilder.Append(" FROM");
                sqlBuilder.Append("     master_category_manager mstCategory");
                sqlBuilder.Append("     INNER JOIN");
                sqlBuilder.Append("         master_sub_category_manager mstSubCategory");
                sqlBuilder.Append("     ON  mstCategory._id = mstSubCategory.master_category_manager_id");
                sqlBuilder.Append("     INNER JOIN");
                sqlBuilder.Append("         master_language mstLangMngSubCategory");
                sqlBuilder.Append("     ON  mstLangMngSubCategory._id = sub_category_name_id");
                sqlBuilder.Append("     INNER JOIN");
                sqlBuilder.Append("         master_language mstLangSubCategory");
                sqlBuilder.Append("     ON  mstLangMngSubCategory._id = mstLangSubCategory._id");
                sqlBuilder.Append("     INNER JOIN");
                sqlBuilder.Append("         monitor_info_manager monitorInfo");
                // Joining monitor_info_manager yields one row per monitor item. Subcategories with
                // no monitor items therefore disappear, and the GROUP BY below collapses the rest
                // to one row each.
                sqlBuilder.Append("     ON  monitorInfo.master_sub_category_manager_id = mstSubCategory._id");
                sqlBuilder.Append(" WHERE");
                sqlBuilder.Append("     mstCategory.master_inverter_manager_id = ?");
                // Unlike the other category queries, this one does not drop ids starting with "T";
                // only "r" and "q" are removed.
                sqlBuilder.Append(" AND mstCategory.category_id not in ('r','q')");
                sqlBuilder.Append(" GROUP BY");
                sqlBuilder.Append("     mstSubCategory.sub_category_id,");
                sqlBuilder.Append("     mstLangSubCategory.language");
                sqlBuilder.Append(" ORDER BY");
                // This sort uses SQLite's default binary collation, so upper-case ids come before
                // lower-case ones; for example, "Z1" sorts ahead of "a1".
                sqlBuilder.Append("     mstSubCategory.sub_category_id");

                List<VDbCategory> vDbCategoryList = db.Query<VDbCategory>(sqlBuilder.ToString(), InverterInformation.GetInstance().GetInverterInfo().GetSrgKey());

                foreach (VDbCategory vDbCategoryData in vDbCategoryList)
                {
                    DbPagerCategoryModel.Item categoryData = new DbPagerCategoryModel.Item();
                    // Each list item is a subcategory: its sub_category_id fills categoryId, and
                    // its language text fills categoryName.
                    categoryData.categoryId = vDbCategoryData.sub_category_id;
                    categoryData.categoryName = vDbCategoryData.language;
                    viewData.categoryList.Add(categoryData);
                }
            }
            catch (Exception e)
            {
                // On failure the model is returned without inverterId and with the items added
                // before the exception.
                LogUtil.e(LogTag, "GetMonitorCategoryList() Exception" + e);
            }

            return viewData;
        }
        #endregion

        #region アラーム記録、パラメータ設定、星取りパラメータで利用
        /// <summary>
        /// 大文字小文字カテゴリ辞書型を生成して返却する。（星取りパラメータ用）
        /// </summary>
        /// <returns>大文字小文字カテゴリ辞書型インスタンス</returns>
        public static Dictionary<string, bool> GetCategoryIdCollectMap()
        {
            // Keys are lower-case category ids, and each value tells whether an upper-case form of
            // that id exists for this drive.
            Dictionary<string, bool> categoryIdCollectMap = new Dictionary<string, bool>();
            SQLiteDB db = DbApi.OpenDatabase();

            try
            {
                StringBuilder sqlBuilder = new StringBuilder();
                sqlBuilder.Append(" SELECT");
                sqlBuilder.Append("     category_id");
                sqlBuilder.Append(" FROM");
                sqlBuilder.Append("     master_category_manager");
                sqlBuilder.Append(" WHERE");
                sqlBuilder.Append("     master_inverter_manager_id = ?");

                // This reads all of the drive's category ids with no further filter, including the
                // "T", "r" and "q" ids that other queries leave out.
                List<VDbCategoryId> vDbCategoryIdList = db.Query<VDbCategoryId>(sqlBuilder.ToString(), InverterInformation.GetInstance().GetInverterInfo().GetSrgKey());
                foreach(VDbCategoryId vDbCategoryIdData in vDbCategoryIdList)
                {
                    string categoryIdName = vDbCategoryIdData.category_id;
                    // The flag starts as true and is cleared only when lower-casing leaves the id
                    // unchanged, as for "a" or "1".
                    bool useIsLowerToFavorite = true;

                    //参照するカテゴリが小文字か見て、大文字カテゴリに小文字がついてくるようにする
                    if(categoryIdName.Equals(categoryIdName.ToLower()))
                    {
                        // An id with no upper-case letters, including one with no letters at all,
                        // records false.
                        useIsLowerToFavorite = false;
                    }

                    // The key is always lower case and the value records whether the stored id had
                    // any upper-case letter. For example "A" gives ("a", true) and "a" gives ("a",
                    // false). If both "A" and "a" exist for one drive, they share one entry whose
                    // value is true.
                    string lowerKey = categoryIdName.ToLower();
                    // Row order does not change the result. "a" followed by "A" stores false and
                    // then true; "A" followed by "a" stores true and then false OR true, which is
                    // still true.
                    categoryIdCollectMap[lowerKey] = useIsLowerToFavorite || (categoryIdCollectMap.ContainsKey(lowerKey) && categoryIdCollectMap[lowerKey]);
                }
            }
            catch (Exception e)
            {
                // A failure, such as a null category_id reaching ToLower, ends the loop here, and
                // the entries stored so far are returned.
                LogUtil.e(LogTag, "GetMonitorCategoryList() Exception" + e);
            }

            return categoryIdCollectMap;
        }

        /// <summary>
        /// カテゴリ情報を生成して返却する。(パラメータ設定画面用、星取りパラメータ)
        /// </summary>
        /// <returns>DbPagerCategoryModelクラスのインスタンス</returns>
        public static DbPagerCategoryModel GetParameterSettingCategoryList(bool isStarParameter)
        {
            DbPagerCategoryModel viewData = new DbPagerCategoryModel();

            // The label is the starred-parameter text and the id is the favourite parameter
            // subcategory id.
            if (isStarParameter)
            {
                // Unlike the monitor method, the star path here also sets inverterId from the
                // current drive.
                viewData.inverterId = InverterInformation.GetInstance().GetInverterInfo().GetInverterId();
                DbPagerCategoryModel.Item categoryData = new DbPagerCategoryModel.Item();
                // The starred entry uses the favourite parameter subcategory id as its categoryId
                // and the starred-parameter text as its label.
                categoryData.categoryId = ResourceUtil.GetString(Strings.favorite_parameter_subcategory_id);
                categoryData.categoryName = ResourceUtil.GetString(Strings.with_star_parameter);
                viewData.categoryList.Add(categoryData);
                return viewData;
            }

            // The database is opened only on the non-star path.
            SQLiteDB db = DbApi.OpenDatabase();

            //パラメータが存在するサブカテゴリを持つカテゴリのみ表示する
            try
            {
                StringBuilder sqlBuilder = new StringBuilder();
                sqlBuilder.Append(" select");
                sqlBuilder.Append("     mstCategory.category_id,");
                sqlBuilder.Append("     mstLangCategory.language");
                sqlBuilder.Append(" from");
                sqlBuilder.Append("     master_category_manager mstCategory");
                sqlBuilder.Append("     inner join");
                sqlBuilder.Append("         master_language mstLangMng");
                sqlBuilder.Append("     on  mstLangMng._id = category_name_id");
                sqlBuilder.Append("     inner join");
                sqlBuilder.Append("         master_language mstLangCategory");
                sqlBuilder.Append("     on  mstLangMng._id = mstLangCategory._id");
                sqlBuilder.Append("     inner join");
                sqlBuilder.Append("         master_sub_category_manager mstSubCategory");
                sqlBuilder.Append("     on  mstCategory._id = mstSubCategory.master_category_manager_id");
                sqlBuilder.Append("     inner join");
                sqlBuilder.Append("         parameter_info_manager mstParameter");
                // Joining parameter_info_manager produces one row per parameter, so a category
                // appears only if at least one of its subcategories has parameters. The GROUP BY
                // then reduces this to one row per category.
                sqlBuilder.Append("     on  mstParameter.master_sub_category_manager_id = mstSubCategory._id");
                sqlBuilder.Append(" where");
                sqlBuilder.Append("     mstCategory.master_inverter_manager_id = ?");
                sqlBuilder.Append(" and mstCategory.category_id not like 'T%'");
                // The same exclusions as the subcategory model apply here: ids starting with "T"
                // or "t", and the exact ids "r" and "q".
                sqlBuilder.Append(" and mstCategory.category_id not in ('r','q')");
                sqlBuilder.Append(" group by");
                sqlBuilder.Append("     mstCategory.category_id,");
                sqlBuilder.Append("     mstLangCategory.language");
                sqlBuilder.Append(" order by");
                // lower() gives a case-insensitive order. Grouping keeps case, so "A" and "a" stay
                // as two items that end up next to each other.
                sqlBuilder.Append("     lower(mstCategory.category_id)");

                List<VDbCategory> vDbCategoryList = db.Query<VDbCategory>(sqlBuilder.ToString(), InverterInformation.GetInstance().GetInverterInfo().GetSrgKey());
                // inverterId is set only after the query returns; if the query throws, it stays
                // null.
                viewData.inverterId = InverterInformation.GetInstance().GetInverterInfo().GetInverterId();

                foreach (VDbCategory vDbCategoryData in vDbCategoryList)
                {
                    DbPagerCategoryModel.Item categoryData = new DbPagerCategoryModel.Item();
                    // Here categoryId holds a real category_id, unlike the monitor list, which
                    // puts subcategory ids in the same field.
                    categoryData.categoryId = vDbCategoryData.category_id;
                    categoryData.categoryName = vDbCategoryData.language;
                    viewData.categoryList.Add(categoryData);
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetParameterSettingCategoryList() Exception" + e);
            }

            // Both paths return a model; on failure the categoryList may be empty.
            return viewData;
        }
        #endregion
    }
}
