/*
 * Reads and edits favorite parameters and category lookups in the local database, with every query
 * limited to the key returned by InverterInformation's current inverter info. Each method opens
 * the database through DbApi on its own, so no connection or state is kept between calls.
 * InsertFavoriteParameter runs the registration check first and refuses duplicates. Writes run in
 * a transaction that is marked successful only after the write does not report -1. Failures inside
 * the try blocks are logged under logTag and returned as false, -1 or a partly filled map instead
 * of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DriveWizard.Component.Database.Data;
using DriveWizard.Utils;
using Drivewizard.Application;
using static DriveWizard.Application.ResourceDefine;

namespace DriveWizard.Component.Database
{
    public class DbPagerParameterCommonProcessing
    {
        /// <summary>
        /// Tag passed to every LogUtil.e call in this class, taken from the class name.
        /// </summary>
        private static readonly string logTag = typeof(DbPagerParameterCommonProcessing).Name;

        /// <summary>
        /// Fixed cap of 100 favorites, exposed for other code; InsertFavoriteParameter does not
        /// compare against it.
        /// </summary>
        public const int FavoriteLimitCount = 100;

        /// <summary>
        /// カテゴリに対する最初のサブカテゴリ取得
        /// </summary>
        /// <returns>Dictionary(category,firstSubCategory)</returns>
        public static Dictionary<string,string> GetCategoryFirstSubCategoryMap()
        {
            var retList = new Dictionary<string, string>();

            var db = DbApi.OpenDatabase();
            // Both calls sit outside the try block, so a failure here reaches the caller instead
            // of producing an empty map.
            var srgKey = InverterInformation.GetInstance().GetInverterInfo().GetSrgKey();

            try
            {
                // The first SELECT maps each category except 'U' to its lowest sub_category_id, so
                // a category "A" with subcategories "A1" and "A3" yields ("A", "A1"). The second
                // SELECT maps each subcategory of 'U' to itself, so 'U' never appears as a key.
                StringBuilder filter = new StringBuilder();
                filter.Append(" SELECT");
                filter.Append("     category.category_id category,");
                filter.Append("     min(subCategory.sub_category_id) firstSubcategory");
                filter.Append(" FROM");
                filter.Append("     master_category_manager category");
                filter.Append("     INNER JOIN");
                filter.Append("         master_sub_category_manager subCategory");
                filter.Append("     ON  category._id = subCategory.master_category_manager_id");
                filter.Append(" WHERE");
                filter.Append("     category.master_inverter_manager_id = " + srgKey);
                filter.Append("     AND");
                filter.Append("         category.category_id <> 'U'");
                filter.Append(" GROUP BY");
                filter.Append("     category.category_id");
                filter.Append(" UNION");
                filter.Append(" SELECT");
                filter.Append("     subCategory.sub_category_id,");
                filter.Append("     subCategory.sub_category_id firstSubcategory");
                filter.Append(" FROM");
                filter.Append(" master_category_manager category");
                filter.Append(" INNER JOIN");
                filter.Append("     master_sub_category_manager subCategory");
                filter.Append(" ON  category._id = subCategory.master_category_manager_id");
                filter.Append(" WHERE");
                filter.Append("     category.master_inverter_manager_id = " + srgKey);
                filter.Append("     AND");
                filter.Append("         category.category_id = 'U'");

                List<VDbCategoryFirstSubCategory> cateTaskList =
                    db.Query<VDbCategoryFirstSubCategory>(filter.ToString());

                // The two favorite entries are added once, before the first row, so an empty query
                // result returns an empty map with no favorite entries.
                bool isFavorite = true;

                foreach (VDbCategoryFirstSubCategory cate in cateTaskList)
                {
                    /* お気に入りのSubCate取得 */
                    if (isFavorite)
                    {
                        // The monitor favorite id is stored lowercased as both key and value.
                        string monitorFavKey = ResourceUtil.GetString((Strings.favorite_monitor_parameter_subcategory_id))
                            .ToLower();
                        retList.Add(monitorFavKey, monitorFavKey);

                        // The key is only the first character of the parameter favorite id,
                        // lowercased, while the value is the whole id lowercased.
                        string paramFavKey = ResourceUtil.GetString((Strings.favorite_parameter_subcategory_id))
                            .Substring(0, 1).ToLower();
                        retList.Add(paramFavKey, ResourceUtil.GetString((Strings.favorite_parameter_subcategory_id)).ToLower());

                        isFavorite = false;
                    }

                    // Keys are lowercased before Dictionary.Add, which throws on a duplicate key;
                    // the catch then returns whatever entries were added before the clash.
                    retList.Add(cate.category.ToLower(),  cate.firstSubcategory.ToLower());
                }
            }
            catch (Exception ex)
            {
                LogUtil.e(logTag, "GetCategoryFirstSubCategoryMap() Exception " + ex);
            }

            return retList;
        }

        /// お気に入り情報登録
        public static bool InsertFavoriteParameter(string parameterNo, string parameterType)
        {
            bool ret = false;

            // The check returns false when its own query fails, so in that case the insert still
            // goes ahead.
            if (IsFavoriteParameterRegisterCheck(parameterNo, parameterType))
            {
                return false;
            }

            var db = DbApi.OpenDatabase();

            try
            {
                // The transaction is opened inside try and closed in finally, so every path after
                // this point ends it.
                db.BeginTransaction();

                /* インバータIDを取得 */
                int srgKey = InverterInformation.GetInstance().GetInverterInfo().GetSrgKey();

                Dictionary<string, string> values = new Dictionary<string, string>();
                /* ドライブID */
                values.Add("master_inverter_manager_id", srgKey.ToString());
                /* パラメータNo */
                values.Add("parameter_no", parameterNo);
                /* パラメータタイプ */
                values.Add("parameter_type", parameterType);

                // Throwing here on -1 skips SetTransactionSuccessful, so the transaction is ended
                // without being marked successful and the method returns false.
                if (-1 == db.Insert("favorite_parameter_info_manager", null, values))
                {
                    throw new ArgumentException("save error");
                }

                db.SetTransactionSuccessful();

                ret = true;
            }
            catch (Exception ex)
            {
                LogUtil.e(logTag, "InsertFavoriteParameter() Exception:" +ex);
                ret = false;
            }
            finally
            {
                db.EndTransaction();
            }
            return ret;
        }

        /// お気に入り情報削除
        public static bool DeleteFavoriteParameter(string parameterNo, string parameterType)
        {
            var db = DbApi.OpenDatabase();
            bool ret = false;
            try
            {
                db.BeginTransaction();

                /* インバータIDを取得 */
                int srgKey = InverterInformation.GetInstance().GetInverterInfo().GetSrgKey();

                Dictionary<string,string> whereArgs = new Dictionary<string, string>();
                /* ドライブID */
                whereArgs.Add("master_inverter_manager_id", srgKey.ToString());
                /* パラメータNo */
                whereArgs.Add("parameter_no", parameterNo);
                /* パラメータタイプ */
                whereArgs.Add("parameter_type", parameterType);

                // Only -1 is treated as failure; any other return value marks the transaction
                // successful and returns true.
                if (-1 == db.Delete("favorite_parameter_info_manager", whereArgs))
                {
                    ret = false;
                }
                else
                {
                    db.SetTransactionSuccessful();
                    ret = true;
                }
            }
            catch (Exception ex)
            {
                LogUtil.e(logTag, "DeleteFavoriteParameter() Exception:" + ex);
                ret = false;
            }
            finally
            {
                db.EndTransaction();
            }
            return ret;
        }

        /// <summary>
        /// お気に入り情報件数取得
        /// </summary>
        /// <returns>件数</returns>
        public static int GetFavoriteParameterCount()
        {
            // -1 stays as the result when the query throws, which keeps a failure distinct from a
            // real count of zero.
            int count = -1;

            var db = DbApi.OpenDatabase();

            try
            {
                StringBuilder filter = new StringBuilder();
                filter.Append("SELECT COUNT (*) ");
                filter.Append(" FROM ");
                filter.Append("   favorite_parameter_info_manager");
                // Counts every favorite of the current inverter regardless of parameter_type.
                filter.Append(" WHERE master_inverter_manager_id = " + InverterInformation.GetInstance().GetInverterInfo().GetSrgKey());

                count = db.ExecuteScalar<int>(filter.ToString());
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "GetFavoriteParameterCount() Exception:", e);
            }

            return count;
        }

        /// お気に入り登録済みチェック
        public static bool IsFavoriteParameterRegisterCheck(string parameterNo, string parameterType)
        {
            var db = DbApi.OpenDatabase();

            try
            {
                /* インバータIDを取得 */
                int srgKey = InverterInformation.GetInstance().GetInverterInfo().GetSrgKey();


                StringBuilder filter = new StringBuilder();
                filter.Append(" SELECT");
                filter.Append("    Count(*)");
                filter.Append(" FROM");
                filter.Append("     favorite_parameter_info_manager");
                filter.Append(" WHERE");
                filter.Append("     master_inverter_manager_id = " + srgKey);
                filter.Append("     AND");
                // parameter_no and parameter_type are bound as ? arguments in that order, while
                // the inverter key is written into the SQL text.
                filter.Append("     parameter_no = ?");
                filter.Append("     AND");
                filter.Append("     parameter_type = ?");

                var count = db.ExecuteScalar<int>(filter.ToString(), parameterNo, parameterType);
                /* 登録済みの場合 */
                if (0 < count)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogUtil.e(logTag, "isFavoriteParameterRegisterCheck() Exception:" + ex);
            }

            return false;
        }

    }
}
