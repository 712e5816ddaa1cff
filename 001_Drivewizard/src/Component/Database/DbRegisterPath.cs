/*
 * Loads the reference document link entries into the public list when an instance is created, one
 * Item per document version row. Each Item holds the product model, document type, content URL and
 * base URL. The parameterless constructor selects, across all models, the documents whose version
 * changed on update or whose versions are all zero. The integer constructor selects the documents
 * of one model in that model's configured locale. Errors are logged, and the list keeps whatever
 * rows were added before the failure.
 */
using DriveWizard.Component.Database.Data;
using DriveWizard.Utils;
using System;
using System.Collections.Generic;
using System.Text;


namespace DriveWizard.Component.Database
{
    /// <summary>
    /// 参考資料インポート用
    /// </summary>
    public class DbRegisterPath
    {
        /// <summary>
        /// ログ用タグ
        /// </summary>
        // ReSharper disable once InconsistentNaming
        public const string LogTag = "DbRegisterPath";

        /// <summary>
        /// 型号項目
        /// </summary>
        public class Item
        {
            /// <summary>
            /// URL
            /// </summary>
            public string url = string.Empty;
            /// <summary>
            /// ベースURL
            /// </summary>
            public string base_url = string.Empty;
            /// <summary>
            /// 資料タイプ
            /// </summary>
            public int documentType = -1;
            /// <summary>
            /// 型号名
            /// </summary>
            public string productModel = string.Empty;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public Item()
            {
                // These assignments repeat the field initializers. A documentType of -1 marks an
                // item not yet filled from a row.
                this.url = string.Empty;
                this.documentType = -1;
                this.productModel = string.Empty;
                this.base_url = string.Empty;
            }
        }

        /// <summary>
        /// 取得リストのモデル一覧
        /// </summary>
        public List<Item> list = new List<Item>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DbRegisterPath()
        {
            //すべてのインバーター
            var db = DbApi.OpenDatabase();
            // The database is opened just above, outside this try, so a failure to open is not
            // logged here.
            try
            {
                var strSql = new StringBuilder();
                // DEVICE EC対応
                // 1.	改廃によりバージョンが更新されているかどうかを判定する画面のリクエスト元である場合
                strSql.Append(" select");
                // The same four columns are selected as in CommonQuery, so both constructors map
                // rows through VDbRegisterPath the same way.
                strSql.Append("     mstInverterMng.product_model,");
                strSql.Append("     refDocVersionMng.document_type,");
                strSql.Append("     refDocVersionMng.content_url,");
                strSql.Append("     refDocVersionMng.base_url");
                strSql.Append(" from");
                strSql.Append("     master_inverter_manager mstInverterMng");
                strSql.Append("     inner join");
                strSql.Append("         reference_document_version_manager refDocVersionMng");
                strSql.Append("     on  mstInverterMng._id = refDocVersionMng.master_inverter_manager_id");
                strSql.Append("     inner join");
                strSql.Append("         master_locale_manager mstLocalMng");
                // This join is not used for filtering here. It only drops version rows whose
                // locale id has no master_locale_manager entry.
                strSql.Append("     on  mstLocalMng._id = refDocVersionMng.master_locale_manager_id");
                strSql.Append(" where");
                strSql.Append("  (");
                strSql.Append("     (");
                // A row is selected when the pre-update and current versions differ in major or
                // minor. Example: pre 1.2 and current 1.3 is selected, while 1.2 and 1.2 is not.
                strSql.Append("         refDocVersionMng.pre_update_major_version <> refDocVersionMng.major_version");
                strSql.Append("     or  refDocVersionMng.pre_update_minor_version <> refDocVersionMng.minor_version");
                strSql.Append("     )");
                strSql.Append(" or  (");
                strSql.Append("         (");
                // A row is also selected when all four version numbers are zero, as in pre 0.0 and
                // current 0.0.
                strSql.Append("             refDocVersionMng.pre_update_major_version = 0");
                strSql.Append("         and refDocVersionMng.major_version = 0");
                strSql.Append("         )");
                strSql.Append("     and  (");
                strSql.Append("             refDocVersionMng.pre_update_minor_version = 0");
                strSql.Append("         and refDocVersionMng.minor_version = 0");
                strSql.Append("         )");
                strSql.Append("     )");
                strSql.Append("  )");
                strSql.Append(" order by ");
                // Rows are grouped by model, then locale, then document type, and the list keeps
                // that order.
                strSql.Append("     mstInverterMng._id");
                strSql.Append("     ,refDocVersionMng.master_locale_manager_id");
                strSql.Append("     ,refDocVersionMng.document_type");
                // No parameters are bound, because this query has no placeholders.
                foreach (VDbRegisterPath vo in db.Query<VDbRegisterPath>(strSql.ToString()))
                {
                    Item item = new Item();
                    item.productModel = vo.product_model;
                    // int.Parse throws on a null or non-numeric type. The catch below then stops
                    // the loop, and earlier items stay in the list.
                    item.documentType = int.Parse(vo.document_type);
                    item.base_url = vo.base_url;
                    item.url = vo.content_url;
                    this.list.Add(item);
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DbRegisterPath() Exception:" + e.Message);
            }

        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inverterManagerId">型號のstg_key</param>
        public DbRegisterPath(int inverterManagerId)
        {
            var db = DbApi.OpenDatabase();
            try
            {
                // The SQL comes from the integer overload of CommonQuery, which filters by model
                // id and by that model's locale.
                foreach (VDbRegisterPath vo in db.Query<VDbRegisterPath>(CommonQuery(inverterManagerId)))
                {
                    Item item = new Item();
                    item.productModel = vo.product_model;
                    item.documentType = int.Parse(vo.document_type);
                    // DEVICE EC対応
                    item.url = vo.content_url;
                    item.base_url = vo.base_url;
                    this.list.Add(item);
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DbRegisterPath(inverterManagerId) Exception:" + e.Message);
            }
        }
// DEVICE EC対応
        private string CommonQuery(int inverterManagerId)
        {
            // This overload builds the query for the integer constructor.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT");
            strSql.Append("     mstInverterMng.product_model,");
            strSql.Append("     refDocVersionMng.document_type,");
            strSql.Append("     refDocVersionMng.content_url,");
            strSql.Append("     refDocVersionMng.base_url");
            strSql.Append(" FROM");
            strSql.Append("     master_inverter_manager mstInverterMng");
            strSql.Append("     INNER JOIN");
            strSql.Append("         reference_document_version_manager refDocVersionMng");
            strSql.Append("     ON  mstInverterMng._id = refDocVersionMng.master_inverter_manager_id");
            strSql.Append("     INNER JOIN");
            strSql.Append("         master_locale_manager mstLocalMng");
            strSql.Append("     ON  mstLocalMng._id = refDocVersionMng.master_locale_manager_id");
            strSql.Append(" WHERE");
            // The locale comes from the model's setting. Single quotes are doubled so that the
            // value stays inside the SQL string literal.
            strSql.Append("     mstLocalMng.locale_name = '" + DbApi.GetSettingLocaleName(inverterManagerId)?.Replace("'", "''") + "'");
            // The model id is an integer and is written straight into the SQL.
            strSql.Append("     and mstInverterMng._id = " + inverterManagerId);
            strSql.Append(" ORDER BY ");
            // Here rows are ordered by product model and not by id, which differs from the
            // parameterless constructor.
            strSql.Append("     mstInverterMng.product_model");
            strSql.Append("     ,refDocVersionMng.master_locale_manager_id");
            strSql.Append("     ,refDocVersionMng.document_type");
            return strSql.ToString();
        }

        /// <summary>
        /// 取得
        /// </summary>
        /// <param name="inverterId">型號</param>
        private string CommonQuery(string inverterId)
        {
            //システム環境
            string locale = LocaleUtil.GetLanguageSetting();

            //取得リストのモデル一覧
            StringBuilder strSql = new StringBuilder();
            // This overload filters by the locale from LocaleUtil.GetLanguageSetting and by the
            // inverter_id text, instead of by numeric id.
            strSql.Append(" select");
            strSql.Append("     mstInverterMng.product_model,");
            strSql.Append("     refDocVersionMng.document_type,");
            strSql.Append("     refDocVersionMng.content_url,");
            strSql.Append("     refDocVersionMng.base_url");
            strSql.Append(" from");
            strSql.Append("     master_inverter_manager mstInverterMng");
            strSql.Append("     inner join");
            strSql.Append("         reference_document_version_manager refDocVersionMng");
            strSql.Append("     on  mstInverterMng._id = refDocVersionMng.master_inverter_manager_id");
            strSql.Append("     inner join");
            strSql.Append("         master_locale_manager mstLocalMng");
            strSql.Append("     on  mstLocalMng._id = refDocVersionMng.master_locale_manager_id");
            strSql.Append(" where");
            // Both string values have their single quotes doubled before they are placed inside
            // the quoted literals.
            strSql.Append("     mstLocalMng.locale_name = '" + locale?.Replace("'", "''") + "'");
            strSql.Append("     and mstInverterMng.inverter_id = '" + inverterId?.Replace("'", "''") + "'");
            strSql.Append(" order by ");
            strSql.Append("     mstInverterMng.product_model");
            strSql.Append("     ,refDocVersionMng.master_locale_manager_id");
            strSql.Append("     ,refDocVersionMng.document_type");

            return strSql.ToString();
        }

        /// <summary>
        /// 資料リンクリストを取得します。
        /// </summary>
        /// <param name="inverterId">型号</param>
        private void GetDbRegisterPath(string inverterId)
        {

        }
    }
}
