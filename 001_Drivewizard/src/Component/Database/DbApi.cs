/*
 * Opens and caches the app's SQLite connection through ApplicationInformation. It answers locale
 * and document-download lookups against it. It also migrates the schema from the version stored in
 * preferences up to NOW_DB_VERSION. Setup disposes any cached connection and reopens it. It then
 * calls UpgradeDatabase, which runs a platform chain (iOS or Android) and then the shared version
 * 10 and 11 steps. Each step runs in its own transaction, and most steps rebuild the whole
 * database through InitDb and ClearAllDb when they fail; the lookup methods call OpenDatabase
 * first and fall back to -1 or an empty string on exceptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DriveWizard.Application;
using DriveWizard.Component.Database.Data;
using static DriveWizard.Component.Utils.SmartOperatorUtil;
using DriveWizard.DependencyServices;
using DriveWizard.Utils;
using Xamarin.Forms;

namespace DriveWizard.Component.Database
{
    /// <summary>
    ///     DBアクセス
    /// </summary>
    public sealed class DbApi
    {
        #region Params

        /// <summary>
        ///   ログTAG
        /// </summary>
        private static readonly string LogTag = typeof(DbApi).Name;

        /// <summary>
        ///   DBバージョン用定数(WP-8用 +バックアップ一覧の詳細情報保持)
        /// </summary>
        private const int DB_VERSION2 = 2;

        /// <summary>
        ///   DBバージョン用定数(iOS 用 + 公知情報取得性能改善)
        /// </summary>
        private const int DB_VERSION3 = 3;

        /// <summary>
        ///  DBバージョン用定数(iOS 用 + 公知情報取得性能改善)
        /// </summary>
        private const int DB_VERSION4 = 4;

        /// <summary>
        ///   DBバージョン用定数(Not Support Doument Check)
        /// </summary>
        public const int DB_VERSION10 = 10;

        /// <summary>
        ///   DBバージョン用定数(allow update Analyze Troubleshoot)
        /// </summary>
        public const int DB_VERSION11 = 11;

        /// <summary>
        ///   現在のDBバージョン
        /// </summary>
        public const int NOW_DB_VERSION = 11;

        /// <summary>
        /// DBの作成を待つ回数
        /// </summary>
        public const int WaitCreateDbCount = 300;

        /// <summary>
        /// DBの作成を待つSleepTime
        /// </summary>
        public const int WaitCreateDbSleepTime = 100;

        #endregion

        #region Constructor

        /// <summary>
        /// The private constructor means the class is never instantiated. Every member is static
        /// and is reached as DbApi.Member, so no instance state exists; the only shared state is
        /// the connection held in ApplicationInformation and the values kept by the IPreference
        /// service.
        /// </summary>
        private DbApi()
        {
        }
        #endregion

        #region Method

        /// <summary>
        ///     DBをオープンする
        /// </summary>
        /// <returns>成功:true、失敗:false</returns>
        public static bool Setup()
        {
            // ret becomes true as soon as OpenDatabase returns, before UpgradeDatabase runs. An
            // exception thrown during the upgrade is therefore logged by the catch below while
            // Setup still reports true. A false result means the connection itself could not be
            // opened.
            var ret = false;
            try
            {
                if (ApplicationInformation.GetInstance().GetDatabase() != null)
                {
                    var currDb = ApplicationInformation.GetInstance().GetDatabase();
                    currDb.Dispose();
                    ApplicationInformation.GetInstance().SetDatabase(null);
                    LogUtil.d("DbApi", "データベース解除");
                }
                var db = OpenDatabase();
                LogUtil.d("DbApi", "database open!!");
                ret = true;
                LogUtil.d("DbApi", "database ready!!");
                // UpgradeDatabase has to follow OpenDatabase. For a brand-new file, OpenDatabase
                // has already stored NOW_DB_VERSION, so the version comparison finds nothing to
                // migrate. Only files that existed before are walked through the upgrade steps.
                UpgradeDatabase(db);
            }
            catch (Exception ex)
            {
                LogUtil.e("DbApi", ex.ToString());
            }

            return ret;
        }

        /// <summary>
        ///     DBを取得する
        /// </summary>
        /// <returns>DBを返す</returns>
        public static SQLiteDB OpenDatabase()
        {
            SQLiteDB db;

            // The connection is created lazily, once, and cached in ApplicationInformation. Every
            // later call from the lookup methods reuses the cached object, so they share one
            // connection and whatever transaction is open on it.
            if (ApplicationInformation.GetInstance().GetDatabase() == null)
            {
                db = new SQLiteDB();
                LogUtil.e("OpenDatabase", "database ReOpen!!  db:" + db);
                // For a newly created file, InitDatabase builds the schema and the preference
                // version is set to the current one straight away. That early write is what keeps
                // UpgradeDatabase from replaying old migration steps on a fresh install.
                if( db!=null && db.isNew)
                {
                    LogUtil.e("OpenDatabase", "isNew:" + db.isNew);
                    db.InitDatabase();
                    // Prefernceを更新する
                    var preference = DependencyService.Get<IPreference>();
                    preference.PutDatabaseVersion(NOW_DB_VERSION);
                }
                ApplicationInformation.GetInstance().SetDatabase(db);
            }
            // Whether it was just created or reused, the object returned is the one stored in
            // ApplicationInformation. InitDb reads that slot directly, so a rebuild triggered by
            // an upgrade step works on the same connection the step was given.
            db = ApplicationInformation.GetInstance().GetDatabase();
            // This runs on every call, including when the cached connection is reused. SQLite then
            // does not enforce the FOREIGN KEY clauses declared in the schema on this connection,
            // including during the rename, copy and drop sequences of the upgrade steps.
            db.ExecSQL("PRAGMA foreign_keys=false");

            return db;
        }
        #endregion

        #region DB

        /// <summary>
        /// マスターLocale_ID取得
        /// </summary>
        /// <param name="locale_name"></param>
        /// <returns></returns>
        public static int GetMasterLocaleId(string locale_name)
        {
            var db = OpenDatabase();
            // -1 remains only when the query throws. Otherwise the result is whatever
            // ExecuteScalar yields for the lookup. GetTroubleshootDownloadStatus and
            // isAnotherLangProductInfo pass it straight into GetReferenceVersionManagerNum, where
            // -1 matches no document rows.
            int id = -1;
            try
            {
                var query = new StringBuilder();
                query.Append(" SELECT _id FROM master_locale_manager where locale_name = ?");
                // The locale name is bound to the ? placeholder, so it is compared exactly as
                // stored in master_locale_manager. The name comes from
                // LocaleUtil.GetLanguageSetting in the callers.
                id = db.ExecuteScalar<int>(query.ToString(), locale_name);
            }
            catch (Exception ex)
            {
                LogUtil.e(LogTag, "GetMasterLocaleId Exception:" + ex.Message);
            }
            return id;
        }

        /// <summary>
        /// マスターLocale名取得
        /// </summary>
        /// <param name="locale_id"></param>
        /// <returns></returns>
        public static string GetMasterLocaleName(int locale_id)
        {
            var db = OpenDatabase();
            // An empty string is the fallback when the query throws. GetTroubleshootDownloadStatus
            // and isAnotherLangProductInfo call Contains on this result, so the fallback has to
            // stay a non-null string.
            string locale = "";
            try
            {
                var query = new StringBuilder();
                query.Append(" SELECT locale_name FROM master_locale_manager where _id =" + locale_id);
                locale = db.ExecuteScalar<string>(query.ToString());

            }
            catch (Exception ex)
            {
                LogUtil.e(LogTag, "GetMasterLocaleName Exception:" + ex.Message);
            }
            return locale;
        }

        /// <summary>
        /// デフォルト言語のマスターLocale_ID(ロケール名)を取得
        /// </summary>
        /// <param name="master_inverter_manager_id"></param>
        /// <returns></returns>
        public static string getDefaultLocaleName(int master_inverter_manager_id)
        {
            var db = OpenDatabase();
            // Reads default_locale_name of one master_inverter_manager row. GetSettingLocaleId,
            // GetSettingLocaleName, GetTroubleshootDownloadStatus and isAnotherLangProductInfo use
            // it as their fallback language. An exception leaves the empty string.
            var locale = "";
            try
            {
                var query = new StringBuilder();
                query.Append(" SELECT");
                query.Append("     default_locale_name");
                query.Append(" FROM");
                query.Append("     master_inverter_manager");
                query.Append(" WHERE");
                query.Append("     _id = " + master_inverter_manager_id);
                locale = db.ExecuteScalar<string>(query.ToString());
            }
            catch (Exception ex)
            {
                LogUtil.e(LogTag, "getDefaultLocaleName Exception:" + ex.Message);
            }

            return locale;
        }

        /// <summary>
        /// 端末設定言語のマスターLocale_ID(ロケール名)を取得
        /// </summary>
        /// <param name="master_inverter_manager_id"></param>
        /// <returns></returns>
        public static string GetSettingLocaleId(int master_inverter_manager_id)
        {
            var db = OpenDatabase();
            // Returns a master_locale_manager _id as a string. It prefers the device language and
            // falls back to the inverter's default language when the device language has no
            // document-version rows for this inverter. An empty string means no lookup produced an
            // id, or the first one threw.
            var locale = "";

            try
            {
                var localeName = LocaleUtil.GetLanguageSetting();
                var localeId = db.ExecuteScalar<string>(" select _id from master_locale_manager where locale_name = ?", localeName);
                if (!string.IsNullOrWhiteSpace(localeId))
                {
                    locale = localeId;
                }
                // GetReferenceVersionManagerNum counts reference_document_version_manager rows for
                // the locale and inverter pair. A count of 0, or -1 from a failed query, both mean
                // no documents and trigger the fallback below.
                int isMaster = -1;
                if (!string.IsNullOrWhiteSpace(locale))
                {
                    isMaster = GetReferenceVersionManagerNum(int.Parse(locale), master_inverter_manager_id);
                }
                // Example: the device language has _id 3, but the inverter has 0 rows for locale
                // 3, so the default locale name is looked up. If that lookup gives an id, the
                // result becomes it. If it gives nothing, the device id 3 is returned unchanged.
                if (string.IsNullOrWhiteSpace(locale)
                    || isMaster <= 0)
                {
                    localeName = getDefaultLocaleName(master_inverter_manager_id);
                    localeId = db.ExecuteScalar<string>(" select _id from master_locale_manager where locale_name = ?", localeName);
                    if (!string.IsNullOrWhiteSpace(localeId))
                    {
                        locale = localeId;
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.e(LogTag, "GetSettingLocaleId Exception:" + ex.Message);
            }

            return locale;
        }

        /// <summary>
        /// 端末設定言語のマスターLocale_ID(ロケール名)を取得
        /// </summary>
        /// <param name="master_inverter_manager_id"></param>
        /// <returns></returns>
        public static string GetSettingLocaleName(int master_inverter_manager_id)
        {
            var db = OpenDatabase();
            // Makes the same decision as GetSettingLocaleId but returns a locale name. The result
            // is the device language name when it exists in master_locale_manager and has document
            // rows for the inverter. Otherwise it is the inverter's default_locale_name.
            var locale = string.Empty;

            try
            {
                // ロケール名を取得する (JAPAN,CHINA,KOREAN,TAIWAN,その他はUSA)
                var localeName = LocaleUtil.GetLanguageSetting();
                int localeId = -1;
                var localeIdTemp = db.ExecuteScalar<string>(" select _id from master_locale_manager where locale_name = ?", localeName);
                if (!string.IsNullOrEmpty(localeIdTemp))
                {
                    locale = localeName;
                    localeId = int.Parse(localeIdTemp);
                }
                int isMaster = -1;
                if (!string.IsNullOrWhiteSpace(locale))
                {
                    isMaster = GetReferenceVersionManagerNum(localeId, master_inverter_manager_id);
                }
                if (string.IsNullOrWhiteSpace(locale)
                    || isMaster <= 0)
                {
                    // Unlike GetSettingLocaleId, the fallback overwrites locale unconditionally.
                    // If the default-name lookup yields nothing usable, the device name found
                    // above is replaced by that result.
                    locale = getDefaultLocaleName(master_inverter_manager_id);
                }
            }
            catch (Exception ex)
            {
                LogUtil.e(LogTag, "GetSettingLocaleName Exception:" + ex);
            }

            return locale;
        }

        /// <summary>
        /// デフォルト言語のマスターLocale_ID(ロケール名)を取得
        /// </summary>
        /// <param name="master_inverter_manager_id"></param>
        /// <returns></returns>
        public static string GetDefaultLocaleName(int master_inverter_manager_id)
        {
            // Runs the same query as getDefaultLocaleName and gives the same result for the same
            // id. SQL keywords are case-insensitive, so the mixed-case SELECt parses like SELECT.
            var db = OpenDatabase();
            var locale = "";
            try
            {
                var query = new StringBuilder();
                query.Append(" SELECt");
                query.Append("     default_locale_name");
                query.Append(" FROM");
                query.Append("     master_inverter_manager");
                query.Append(" WHERE");
                query.Append("     _id = " + master_inverter_manager_id);
                locale = db.ExecuteScalar<string>(query.ToString());
            }
            catch (Exception ex)
            {
                LogUtil.e(LogTag, "GetDefaultLocaleName Exception:" + ex.Message);
            }

            return locale;
        }

        /// <summary>
        /// Check for update Analyze Troubleshoot document
        /// </summary>
        /// <returns>true:update</returns>
        public static bool AnalyzeTroubleshoot()
        {
            return false;
        }

        /// <summary>
        ///     プレデータチェック有無
        /// </summary>
        /// <returns>true:あり、false:なし</returns>
        public static bool IsPreDataCheck()
        {
            // Counts document-version rows for one fixed inverter_id whose document_type is 1 and
            // whose update_count is above 1. The count is restricted to the locale whose name
            // matches the device language. Any count above zero gives true.
            var db = OpenDatabase();
            bool result = false;
            int isRowQuery = -1;

            try
            {
                var query = new StringBuilder();

                query.Append(" select");
                query.Append("     count(*)");
                query.Append(" from");
                query.Append("     master_inverter_manager mstInverterMng");
                query.Append("     inner join");
                query.Append("         reference_document_version_manager refDocVerMng");
                query.Append("     on  mstInverterMng._id = refDocVerMng.master_inverter_manager_id");
                query.Append("     and mstInverterMng.inverter_id = ?");
                query.Append("     and refDocVerMng.document_type = ?");
                query.Append("     and refDocVerMng.update_count > 1");
                query.Append("     inner join");
                query.Append("         master_locale_manager mstLocaleMng");
                query.Append("     on  mstLocaleMng._id = refDocVerMng.master_locale_manager_id");
                query.Append("     and mstLocaleMng.locale_name = ?");

                // 端末の言語名を取得
                var localeName = LocaleUtil.GetLanguageSetting();
                // The three values bind in order to the ? placeholders: inverter_id of
                // master_inverter_manager, then document_type, then locale_name of
                // master_locale_manager.
                var param = new string[]
                {
                    "0A70",
                    "1",
                    localeName
                };
                isRowQuery = db.ExecuteScalar<int>(query.ToString(), param);
            }
            catch (Exception) { }

            // An exception is swallowed and leaves isRowQuery at -1. A failed query therefore
            // reads as false, the same as no matching rows.
            if (0 < isRowQuery)
            {
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// インバータのバージョンアップチェックSQL文取得
        /// </summary>
        /// <param name="srgKey"></param>
        /// <returns></returns>
        public static string GetInverterVersionQuery(string tableCustomName, params int[] srgKey)
        {
            return "";
        }

        /// <summary>
        /// 最適制御 ダウンロード状態取得
        /// </summary>
        /// <returns></returns>
        public static int GetTroubleshootDownloadStatus(int docType, int inverterManagerId)
        {
            var db = OpenDatabase();
            // Return codes, as traced below: -2 before the first login; -1 when the inverter is
            // not in DbInverterList's product list; 0 when no non-default language row exists; 1
            // ready; 3 while update_status is 1; 2 when the downloaded language does not match the
            // device language.
            int result = -2;
            // ClearDbExceptBackup and ClearAllDb store false for this flag. After either rebuild,
            // this method returns -2 until the flag is set to true again.
            if (!DependencyService.Get<IPreference>().GetFirstLogin()) // 初回ログイン判定
            {
                return result; // まだ初回ログインしていません。処理中止
            }
            try
            {
                //初期化
                result = -1;

                //F型タイプのインバーターならダウンロード状態取得
                if (DbInverterList.isProductList(inverterManagerId))
                {

                    //初期化
                    result = 0;

                    // nowLocalId stays -1 when the first query yields no row. That skips the
                    // status decision in step 3 and leaves result at 0.
                    int nowLocalId = -1;
                    int status = 0;

                    // デフォルト以外の言語チェック
                    var query = new StringBuilder();

                    /// １．デフォルト以外の言語IDを取得
                    query.Append(" SELECT");
                    query.Append(" ml.master_locale_manager_id");
                    query.Append(" FROM");
                    query.Append(" master_language ml");
                    query.Append(" INNER JOIN");
                    query.Append(" master_inverter_manager mim");
                    query.Append("     ON");
                    query.Append(" ml.master_inverter_manager_id = mim._id");
                    query.Append(" WHERE");
                    query.Append(" mim._id = " + inverterManagerId);
                    query.Append(" AND");
                    // Rows whose master_language _id equals the inverter's
                    // inverter_supplementary_id are excluded, so only other language rows count.
                    // Their master_locale_manager_id is what the later steps compare.
                    query.Append(" ml._id <> mim.inverter_supplementary_id");

                    // クエリ実行
                    List<VDbTrobleshootState> dt = db.Query<VDbTrobleshootState>(query.ToString());
                    // The loop takes the first row and breaks. With several non-default languages,
                    // the one SQLite returns first decides the locale used in steps 2 and 3.
                    foreach (var item in dt)
                    {
                        nowLocalId = item.master_locale_manager_id;
                        break;
                    }

                    /// ２．デフォルト以外の言語ロケールのダウンロードステータスを取得
                    query = new StringBuilder();
                    query.Append(" SELECT");
                    query.Append(" update_status");
                    query.Append(" FROM");
                    query.Append(" reference_document_version_manager");
                    query.Append(" WHERE");
                    query.Append(" master_inverter_manager_id = " + inverterManagerId);
                    query.Append(" AND");
                    query.Append(" master_locale_manager_id = " + nowLocalId);

                    // A docType of -1 drops the document_type filter. The first status row of any
                    // document type for this inverter and locale is then used.
                    if (docType != -1)
                    {
                        query.Append("     AND");
                        query.Append("     document_type = " + docType);
                    }

                    // クエリ実行
                    dt = db.Query<VDbTrobleshootState>(query.ToString());
                    // With no matching status row, status stays 0, which ends as result 1 below. A
                    // status of 1 turns the result into 3 unless the language check then sets 2.
                    foreach (var item in dt)
                    {
                        status = item.update_status;
                        break;
                    }

                    /// ３．DL状態判定
                    if (-1 != nowLocalId)
                    {
                        // 結果初期化
                        result = 1; // DLOK
                        if (1 == status)
                        {
                            result = 3; //　BG DL　中
                        }

                        // ログインユーザの言語取得
                        // ロケール名を取得する (JAPAN,CHINA,KOREAN,TAIWAN,その他はUSA)
                        string localeName = GetMasterLocaleName(nowLocalId);
                        string locale = LocaleUtil.GetLanguageSetting();
                        // GetMasterLocaleId gives -1 on failure, and no document row carries that
                        // id, so the count is 0. nativeLocal above 0 means the device language has
                        // document rows for this inverter.
                        int nativeLocal = GetReferenceVersionManagerNum(GetMasterLocaleId(locale), inverterManagerId);

                        // && binds tighter than ||. Result 2 therefore needs the stored locale
                        // name not to contain the device locale, plus one of two cases: device
                        // documents exist, or none exist and the name also lacks the default
                        // locale. Example: stored name eng, device locale fra with 2 rows gives 2,
                        // even over a 3.
                        if (!localeName.Contains(locale)
                            && nativeLocal <= 0
                            && !localeName.Contains(getDefaultLocaleName(inverterManagerId))
                            || (!localeName.Contains(locale)
                            && 0 < nativeLocal))
                        {
                            result = 2; //　DL言語切替　and　BG DLなし
                        }
                    }//if
                }//if
            }
            catch (Exception ex)
            {
                // On an exception the result keeps whatever value was set before the throw (-1, 0,
                // 1 or 3), so callers can get a partial answer rather than an error code.
                LogUtil.e(LogTag, "GetTroubleshootDownloadStatus()" + ex.Message);
            }
            return result;
        }

        public static bool isAnotherLangProductInfo(int inverterManagerId)
        {
            var db = OpenDatabase();
            bool ret = false;
            // As in GetTroubleshootDownloadStatus, the first-login flag gates the work. After
            // ClearDbExceptBackup or ClearAllDb resets that flag, this method returns false.
            if (!DependencyService.Get<IPreference>().GetFirstLogin()) // 初回ログイン判定
            {
                return ret; // まだ初回ログインしていません。処理中止
            }

            try
            {
                //F型タイプのインバーターならダウンロード状態取得
                if (DbInverterList.isProductList(inverterManagerId))
                {
                    int nowLocalId = -1;

                    var query = new StringBuilder();
                    query.Append(" select");
                    query.Append("     master_locale_manager_id");
                    query.Append(" from");
                    query.Append("     master_language");
                    query.Append(" where");
                    // Unlike GetTroubleshootDownloadStatus, this query does not exclude the
                    // inverter_supplementary_id row. ExecuteScalar reads the first column of
                    // whichever row SQLite returns first.
                    query.Append("     master_inverter_manager_id = " + inverterManagerId);

                    //ダウンロード状態を取得
                    nowLocalId = db.ExecuteScalar<int>(query.ToString());

                    // デフォルト以外の言語IDが存在するか
                    if (-1 != nowLocalId)
                    {
                        // ログインユーザの言語取得
                        // ロケール名を取得する (JAPAN,CHINA,KOREAN,TAIWAN,その他はUSA)
                        string localeName = GetMasterLocaleName(nowLocalId);
                        string locale = LocaleUtil.GetLanguageSetting();
                        int nativeLocal = GetReferenceVersionManagerNum(GetMasterLocaleId(locale), inverterManagerId);

                        // True when the stored locale name contains the device locale. Otherwise
                        // it is true when the device language has no documents and the name
                        // contains the default locale. Example: stored eng, device fra with 0 rows
                        // and default eng gives true; with 1 fra row it gives false.
                        if (localeName.Contains(locale)
                            || (nativeLocal <= 0 && localeName.Contains(getDefaultLocaleName(inverterManagerId))))
                        {
                            //Native DL判定
                            ret = true;
                        }
                    }//if
                }//if
            }
            catch (Exception ex)
            {
                LogUtil.e(LogTag, "isAnotherLangProductInfo()" + ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// Inverter、言語の組み合わせ件数
        /// </summary>
        /// <param name="localeId"></param>
        /// <param name="MasterInverterManagerSrgKey"></param>
        /// <returns></returns>
        public static int GetReferenceVersionManagerNum(int localeId, int MasterInverterManagerSrgKey)
        {
            var db = OpenDatabase();
            // -1 is returned only on an exception. Every caller tests <= 0, so a failed query and
            // zero rows lead to the same default-language fallback.
            var cnt = -1;

            try
            {
                var query = new StringBuilder();
                query.Append(" select");
                query.Append("    count(*)");
                query.Append(" from");
                query.Append("     reference_document_version_manager");
                query.Append(" where");
                query.Append("     master_inverter_manager_id = " + MasterInverterManagerSrgKey);
                query.Append("     and master_locale_manager_id = " + localeId);

                cnt = db.ExecuteScalar<int>(query.ToString());
            }
            catch (Exception ex)
            {
                LogUtil.e(LogTag, "GetReferenceVersionManagerNum()" + ex.Message);
            }

            return cnt;
        }
        #endregion

        #region Upgrade

        /// <summary>
        ///  DBの版数を上げる
        /// </summary>
        /// <param name="db"></param>
        private static void UpgradeDatabase(SQLiteDB db)
        {
            // Compares the version recorded in preferences with NOW_DB_VERSION. When the stored
            // one is lower, the platform chain runs first, then steps 10 and 11, each gated by the
            // stored version. The new version is written only after all of them succeed.
            var preference = DependencyService.Get<IPreference>();
            var lastVersion = preference.GetDatabaseVersion();

            var nowVersion = NOW_DB_VERSION;
            LogUtil.e(LogTag, "UpgradeDatabase() lastVersion:" + lastVersion + " nowVersion:" + nowVersion);
            var ret = true;
            // Example on iOS with stored version 4: UpgradeDatabaseiOS skips steps 2 to 4,
            // UpgradeDBVersion10 and UpgradeDBVersion11 run, and 11 is stored. With stored version
            // 10, only UpgradeDBVersion11 runs; with 11, nothing runs.
            if (lastVersion < nowVersion)
            {
                // The two platforms use different step methods for the same version numbers 2 to
                // 4, so a file's history depends on which platform's chain created it.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // IOSのアップグレード処理
                    ret = UpgradeDatabaseiOS(db);
                }
                else
                {
                    // Androidのアップグレード処理
                    ret = UpgradeDatabaseAndroid(db);
                }

                // On any failed step the method returns before PutDatabaseVersion. The failed
                // step has already rebuilt the database through InitDb, which stores the current
                // version, so the steps do not run again on the next Setup.
                if (!ret)
                {
                    return;
                }

                // lastVersion was read before the chain ran, and preferences are not updated until
                // the end, so these gates still see the original stored version after the platform
                // steps have changed the schema.
                if (lastVersion < DB_VERSION10)
                {
                    ret = UpgradeDBVersion10(db);
                    if (!ret)
                    {
                        return;
                    }
                }

                // Step 11 follows step 10. It alters backup_parameter_manager and etc_manager,
                // which the earlier steps may have rebuilt.
                if (lastVersion < DB_VERSION11)
                {
                    ret = UpgradeDBVersion11(db);
                    if (!ret)
                    {
                        return;
                    }
                }

                //いずれかの版数から現在の版数まで変更できたならば保持しているDBの版数変更
                preference.PutDatabaseVersion(nowVersion);
            }
        }

        /// <summary>
        /// IOSのアップグレード処理
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        private static bool UpgradeDatabaseiOS(SQLiteDB db)
        {
            // Reads the stored version again. It is still the pre-upgrade value, because
            // UpgradeDatabase writes the new one only at the end.
            var preference = DependencyService.Get<IPreference>();
            var lastVersion = preference.GetDatabaseVersion();

            // Steps run in ascending order, and the first failure returns false at once, skipping
            // the rest. Example: stored 2 runs UpgradeDBVersion3 then UpgradeDBVersion4; stored 0
            // runs all three.
            if (lastVersion < DbApi.DB_VERSION2)   // Version 1.5.0
            {
                if (!UpgradeDBVersion2(db))
                {
                    return false;
                }
            }

            if (lastVersion < DbApi.DB_VERSION3)  // Version 1.6.0
            {
                if (!UpgradeDBVersion3(db))
                {
                    return false;
                }
            }

            if (lastVersion < DbApi.DB_VERSION4)  // Version 1.7.0
            {
                if (!UpgradeDBVersion4(db))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Androidのアップグレード処理
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        private static bool UpgradeDatabaseAndroid(SQLiteDB db)
        {
            // The whole Android chain is gated by a stored version below 10, so a stored 10
            // returns true without work. Inside the gate, connection-history passwords are
            // re-encrypted first, then the native steps for thresholds 2 to 7 run in order, and
            // UpgradeDBVersion3 and UpgradeDBVersion4 run at the end.
            var preference = DependencyService.Get<IPreference>();
            var lastVersion = preference.GetDatabaseVersion();

            var ret = true;

            if (lastVersion < DbApi.DB_VERSION10)
            {
                // Runs for every stored version below 10. Because a successful chain ends with
                // version 11 stored, the passwords are re-encrypted once per file and not again on
                // later starts.
                ret = NativeToXamarinUpdateBluetoothId(db);
                if (!ret)
                {
                    return false;
                }
                if (lastVersion < DbApi.DB_VERSION2)   // Version 1.7.0
                {
                    ret = NativeOnUpgradeVersion2(db);
                    if (!ret)
                    {
                        return false;
                    }
                }
                if (lastVersion < DbApi.DB_VERSION3)  // Version 1.8.0
                {
                    ret = NativeOnUpgradeVersion3(db);
                    if (!ret)
                    {
                        return false;
                    }
                }
                if (lastVersion < DbApi.DB_VERSION4)  // Version 1.9.0
                {
                    ret = NativeOnUpgradeVersion4(db);
                    if (!ret)
                    {
                        return false;
                    }
                }
                // Example: stored 4 runs NativeOnUpgradeVersion5, 6 and 7 here, then
                // UpgradeDBVersion3 and UpgradeDBVersion4 below, before UpgradeDatabase continues
                // with steps 10 and 11.
                if (lastVersion < 5)  // Version 2.0.0
                {
                    ret = NativeOnUpgradeVersion5(db);
                    if (!ret)
                    {
                        return false;
                    }
                }
                if (lastVersion < 6)  // Version 2.0.0
                {
                    ret = NativeOnUpgradeVersion6(db);
                    if (!ret)
                    {
                        return false;
                    }
                }
                if (lastVersion < 7)  // Version 2.1.0
                {
                    ret = NativeOnUpgradeVersion7(db);
                    if (!ret)
                    {
                        return false;
                    }
                }

                // These two steps run for any stored version below 10, with no per-step gate.
                // UpgradeDBVersion4 follows UpgradeDBVersion3, so the display columns receive the
                // converted values.
                ret = UpgradeDBVersion3(db);
                if (!ret)
                {
                    return false;
                }
                ret = UpgradeDBVersion4(db);
                if (!ret)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// DBアップグレード(1.4.0→1.5.0)
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        private static bool UpgradeDBVersion2(SQLiteDB db)
        {
            // Adds master_inverter_manager_id and update_soft_version to master_units with plain
            // ALTER TABLE. Unlike AddColumns, there is no existence check here, so a column that
            // is already present throws and the step ends in InitDb.
            var ret = true;

            LogUtil.d(LogTag, "UpgradeDBVersion2()");

            // The transaction wraps both the ALTERs and any InitDb rebuild.
            // SetTransactionSuccessful is called on both paths before EndTransaction, so whichever
            // outcome happened is marked successful.
            db.BeginTransaction();
            // カラム追加
            try
            {
                db.ExecSQL("ALTER TABLE " +
                            "   master_units " +
                            " ADD COLUMN " +
                            "   master_inverter_manager_id " +
                            "   INTEGER default 0 NOT NULL");

                db.ExecSQL("ALTER TABLE " +
                            "   master_units " +
                            " ADD COLUMN " +
                            "   update_soft_version " +
                            "   TEXT");
            }
            catch (Exception ex)
            {
                ret = false;
                LogUtil.e(LogTag, "UpgradeDBVersion2() Exception:", ex);
            }

            // InitDb rebuilds through the connection cached in ApplicationInformation. When called
            // from Setup, that is the same object as db, so the rebuild runs inside the
            // transaction opened above.
            if (!ret)
            {
                InitDb();
            }

            db.SetTransactionSuccessful();
            db.EndTransaction();

            return ret;
        }

        /// <summary>
        /// DBアップグレード(1.5.0→1.6.0)
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        private static bool UpgradeDBVersion3(SQLiteDB db)
        {
            // Rewrites every history row's old_value and new_value through
            // NumericalUtils.GetParameterValue using that row's number_format. The stored text is
            // first parsed as an int.
            var ret = true;

            LogUtil.d(LogTag, "UpgradeDBVersion3()");

            db.BeginTransaction();

            try
            {

                // 1数値形式と値を取得するためのSQL生成
                var selectSql = new StringBuilder();
                selectSql.Append(" SELECT ");
                selectSql.Append("   _id, ");
                selectSql.Append("   number_format, ");
                selectSql.Append("   old_value, ");
                selectSql.Append("   new_value  ");
                selectSql.Append(" FROM ");
                selectSql.Append("   parameter_info_manager_history ");

                // Each row gets its own UPDATE keyed on _id. A value that does not parse as an int
                // throws out of the loop; rows updated before it keep their new values.
                foreach (var item in db.Query<VDbUpdateParameterHistory>(selectSql.ToString()))
                {
                    var oldValue = NumericalUtils.GetParameterValue(item.number_format, int.Parse(item.old_value));
                    var newValue = NumericalUtils.GetParameterValue(item.number_format, int.Parse(item.new_value));

                    // DB書き込み用SQL生成
                    var query = new StringBuilder();
                    query.Append("UPDATE ");
                    query.Append("  parameter_info_manager_history ");
                    query.Append("  SET ");
                    query.Append("    old_value = ? , ");
                    query.Append("    new_value = ?");
                    query.Append("  WHERE ");
                    query.Append("    _id = " + item._id);

                    // A null conversion result is written as an empty string, so the columns end
                    // up holding text for every row the loop reached.
                    db.ExecSQL(query.ToString(), oldValue ?? "", newValue ?? "");
                }
            }
            catch (Exception ex)
            {
                // The catch only logs, and ret is never cleared, so this step returns true in
                // every case and never calls InitDb.
                LogUtil.e(LogTag, "UpgradeDBVersion3() Exception:", ex);
            }

            db.SetTransactionSuccessful();
            db.EndTransaction();

            return ret;
        }

        /// <summary>
        /// DBアップグレード(1.6.0→1.7.0)
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        private static bool UpgradeDBVersion4(SQLiteDB db)
        {
            // Adds old_dispvalue and new_dispvalue through AddColumns, which skips columns that
            // already exist. It then copies each row's old_value and new_value into them
            // unchanged. Both chains call it after UpgradeDBVersion3, so the copies hold the
            // converted values.
            var ret = true;

            LogUtil.d(LogTag, "UpgradeDBVersion4()");

            db.BeginTransaction();
            // カラム追加:old_dispvalue、new_dispvalue
            try
            {
                AddColumns(db, "parameter_info_manager_history", "old_dispvalue", "TEXT");
                AddColumns(db, "parameter_info_manager_history", "new_dispvalue", "TEXT");

                var selectSql = new StringBuilder();
                selectSql.Append(" SELECT ");
                selectSql.Append("   _id, ");
                selectSql.Append("   old_value, ");
                selectSql.Append("   new_value  ");
                selectSql.Append(" FROM ");
                selectSql.Append("   parameter_info_manager_history ");

                foreach (var item in db.Query<VDbUpdateParameterHistory>(selectSql.ToString()))
                {
                    var query = new StringBuilder();
                    query.Append("UPDATE ");
                    query.Append("  parameter_info_manager_history ");
                    query.Append("  SET ");
                    query.Append("    old_dispvalue = ? , ");
                    query.Append("    new_dispvalue = ?");
                    query.Append("  WHERE ");
                    query.Append("    _id = " + item._id);

                    // Null source values become empty strings in the display columns. Each row is
                    // matched by its _id, so every row read above gets its own pair.
                    db.ExecSQL(query.ToString(), item.old_value ?? "", item.new_value ?? "");
                }
            }
            catch (Exception ex)
            {
                ret = false;
                LogUtil.e(LogTag, "UpgradeDBVersion4() Exception:", ex);
            }

            // Any failure, including a failed AddColumns, rebuilds the whole database through
            // InitDb. Because of that rebuild, the history rows this step was copying are dropped.
            if (!ret)
            {
                InitDb();
            }

            db.SetTransactionSuccessful();
            db.EndTransaction();

            return ret;
        }

        /// <summary>
        /// DBアップグレード(1.9.0→1.10.0)
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        private static bool UpgradeDBVersion10(SQLiteDB db)
        {
            // Adds convert_ux with default 0 to parameter_info_manager through AddColumns. It then
            // changes every document-version row whose update_status is 2 to 1, one UPDATE per
            // _id. Only on success is the inverter-list notification flag set through
            // PreferenceUtil.
            var ret = true;

            LogUtil.d(LogTag, "UpgradeDBVersion10()");

            db.BeginTransaction();
            // カラム追加:convert_ux default 0
            try
            {
                AddColumns(db, "parameter_info_manager", "convert_ux", "INTEGER", "default 0");

                var selectSql = new StringBuilder();
                selectSql.Append(" SELECT ");
                selectSql.Append("   _id ");
                selectSql.Append(" FROM ");
                selectSql.Append("   reference_document_version_manager ");
                selectSql.Append("  WHERE ");
                // Example: rows with status 0, 2 and 2 end as 0, 1 and 1. Rows already at 1 are
                // not selected and stay as they are.
                selectSql.Append("    update_status = " + 2);

                foreach (var item in db.Query<VDbDocumentVersion>(selectSql.ToString()))
                {
                    var query = new StringBuilder();
                    query.Append(" UPDATE ");
                    query.Append("   reference_document_version_manager ");
                    query.Append(" SET ");
                    query.Append("   update_status = " + 1);
                    query.Append(" WHERE ");
                    query.Append("   _id = " + item._id);

                    db.ExecSQL(query.ToString());
                }
            }
            catch (Exception ex)
            {
                ret = false;
                LogUtil.e(LogTag, "UpgradeDBVersion10() Exception:", ex);
            }

            // A failure rebuilds the database and skips the notification flag.
            // PreferenceUtil.PutNotifyUpdateInverterList is reached only when both the column step
            // and every status update succeeded.
            if (!ret)
            {
                InitDb();
            }
            else
            {
                // モデルアップデート
                PreferenceUtil.PutNotifyUpdateInverterList(true);
            }

            db.SetTransactionSuccessful();
            db.EndTransaction();

            return ret;
        }

        /// <summary>
        /// DBアップグレード(1.10.0→1.11.0)
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        private static bool UpgradeDBVersion11(SQLiteDB db)
        {
            // Adds bg_product_info_check_date to etc_manager and dwez_backup_data to
            // backup_parameter_manager through AddColumns. It then creates admin_mode_manager and
            // inserts one row with _id 1.
            var ret = true;

            LogUtil.d(LogTag, "UpgradeDBVersion11()");

            db.BeginTransaction();
            try
            {
                AddColumns(db, "etc_manager", "bg_product_info_check_date", "TEXT");
                AddColumns(db, "backup_parameter_manager", "dwez_backup_data", "TEXT");

                // admin_mode_manager作成
                var query = new StringBuilder();
                // The CREATE has no IF NOT EXISTS, and neither clear method drops
                // admin_mode_manager. If the table already exists, the statement throws and the
                // step ends in InitDb.
                query.Append(" CREATE TABLE [admin_mode_manager]");
                query.Append(" (");
                query.Append(" \t[_id] integer NOT NULL,");
                query.Append(" \t[password] text NOT NULL,");
                query.Append(" \tPRIMARY KEY ([_id])");
                query.Append(" )");
                db.ExecSQL(query.ToString());

                // admin_mode_manager初期データ登録
                query = new StringBuilder();
                // With the table just created, this insert leaves exactly one row, whose _id is 1.
                query.Append(" INSERT INTO admin_mode_manager");
                query.Append(" (");
                query.Append("     _id ,");
                query.Append(" \tpassword");
                query.Append(" )");
                query.Append(" values");
                query.Append(" (");
                query.Append(" \t1 ,");
                query.Append(" \t'ADMIN_PASSWORD_PLACEHOLDER'");
                query.Append(" )");
                db.ExecSQL(query.ToString());
            }
            catch (Exception ex)
            {
                ret = false;
                LogUtil.e(LogTag, "UpgradeDBVersion11() Exception:", ex);
            }

            if (!ret)
            {
                InitDb();
            }

            db.SetTransactionSuccessful();
            db.EndTransaction();

            return ret;
        }

        /// <summary>
        ///     ネイティブからXamarinへのバージョンアップ
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static bool NativeToXamarinUpdateBluetoothId(SQLiteDB db)
        {
            // Converts each stored connection password from the platform IEncryption format to
            // AesUtil's format. It decrypts with crypto, re-encrypts with AesUtil.EncryptString,
            // and writes the result back matched by serial_no.
            var ret = true;
            var crypto = DependencyService.Get<IEncryption>();

            LogUtil.d(LogTag, "NativeToXamarinUpdateBluetoothId()");

            db.BeginTransaction();
            try
            {
                // 対象データ取得
                var queryString = new StringBuilder();
                queryString.Append(" SELECT");
                queryString.Append("     serial_no, password");
                queryString.Append(" FROM");
                queryString.Append("     inverter_connection_history_manager");

                // Rows are updated by serial_no, not by a row key. When two rows share a serial
                // number, each update rewrites both, and the value from the later row in the query
                // result is the one that remains.
                foreach (var item in db.Query<VDbNativeVersionUp>(queryString.ToString()))
                {
                    queryString = new StringBuilder();

                    var serialno = item.serial_no;
                    // A password the platform decryptor cannot handle throws, ends the loop and
                    // sends the step into InitDb, which drops every table, including the
                    // connection history.
                    var pass = AesUtil.EncryptString(crypto.Decrypt(item.password));

                    // 更新SQL作成
                    queryString.Append(" UPDATE");
                    queryString.Append("    inverter_connection_history_manager");
                    queryString.Append(" SET");
                    queryString.Append("     password = ?");
                    queryString.Append(" WHERE");
                    queryString.Append("     serial_no = ?");

                    // 更新
                    db.ExecSQL(queryString.ToString(), pass ?? "", serialno ?? "");
                }
            }
            catch (Exception ex)
            {
                ret = false;
                LogUtil.e(LogTag, "NativeToXamarinUpdateBluetoothId() Exception:", ex);
            }

            if (!ret)
            {
                InitDb();
            }
            db.SetTransactionSuccessful();
            db.EndTransaction();

            return ret;
        }

        /// <summary>
        ///     ネイティブバージョンUP処理
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static bool NativeOnUpgradeVersion2(SQLiteDB db)
        {
            // Adds attached_documents to backup_parameter_manager. NativeOnUpgradeVersion4 later
            // copies this column into its rebuilt table, so this step must run before it when both
            // apply.
            var ret = true;

            LogUtil.d(LogTag, "NativeOnUpgradeVersion2()");

            db.BeginTransaction();
            try
            {
                // カラム追加
                db.ExecSQL("ALTER TABLE " +
                            "   backup_parameter_manager " +
                            " ADD COLUMN " +
                            "   attached_documents " +
                            "   TEXT");
            }
            catch (Exception ex)
            {
                ret = false;
                LogUtil.e(LogTag, "NativeOnUpgradeVersion2() Exception:", ex);
            }

            if (!ret)
            {
                InitDb();
            }
            db.SetTransactionSuccessful();
            db.EndTransaction();

            return ret;
        }
        /// <summary>
        ///     ネイティブバージョンUP処理
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static bool NativeOnUpgradeVersion3(SQLiteDB db)
        {
            // Adds expert_mode to parameter_info_manager and monitor_info_manager, adds
            // alarm_note_id and a sub-manager id to two master tables, and creates
            // master_sub_division_const_detail. The first statement that throws skips the rest and
            // sends the step into InitDb.
            var ret = true;

            LogUtil.d(LogTag, "NativeOnUpgradeVersion3()");

            db.BeginTransaction();
            try
            {
                // カラム追加
                db.ExecSQL("ALTER TABLE " +
                            "   parameter_info_manager " +
                            " ADD COLUMN " +
                            "   expert_mode " +
                            "   INTEGER default NULL");

                // カラム追加
                db.ExecSQL("ALTER TABLE " +
                            "   monitor_info_manager " +
                            " ADD COLUMN " +
                            "   expert_mode " +
                            "   INTEGER default NULL");

                // カラム追加
                db.ExecSQL("ALTER TABLE " +
                            "   master_alarm_info_manager " +
                            " ADD COLUMN " +
                            "   alarm_note_id " +
                            "   INTEGER default 0 NOT NULL");

                // SQLite requires a non-null default when ALTER TABLE adds a NOT NULL column. That
                // is why the integer columns added here as NOT NULL carry default 0.
                db.ExecSQL("ALTER TABLE " +
                            "   master_division_const_detail " +
                            " ADD COLUMN " +
                            "   master_sub_division_const_manager_id " +
                            "   INTEGER default 0 NOT NULL");

                db.ExecSQL("ALTER TABLE " +
                            "   master_division_const_detail " +
                            " ADD OMIT_FOREIGN_KEY " +
                            "   master_sub_division_const_manager_id " +
                            " REFERENCES " +
                            "   master_division_const_manager(_id)");

                // The new table has no IF NOT EXISTS. An existing master_sub_division_const_detail
                // makes this throw, and the step rebuilds the database.
                db.ExecSQL("CREATE TABLE [master_sub_division_const_detail]" +
                         "(" +
                         "\t[_id] integer NOT NULL," +
                         "\t[master_sub_division_const_manager_id] integer NOT NULL," +
                         "\t[value] text," +
                         "\t[division_name_id] integer NOT NULL," +
                         "\t[description_id] integer NOT NULL," +
                         "\tPRIMARY KEY ([_id])," +
                         "\tFOREIGN KEY ([division_name_id])" +
                         "\tREFERENCES [master_language] ([_id])," +
                         "\tFOREIGN KEY ([description_id])" +
                         "\tREFERENCES [master_language] ([_id])," +
                         "\tFOREIGN KEY ([master_sub_division_const_manager_id])" +
                         "\tREFERENCES [master_division_const_detail] ([_id])" +
                         ")");
            }
            catch (Exception ex)
            {
                ret = false;
                LogUtil.e(LogTag, "NativeOnUpgradeVersion3() Exception:", ex);
            }

            if (!ret)
            {
                InitDb();
            }
            db.SetTransactionSuccessful();
            db.EndTransaction();

            return ret;
        }

        /// <summary>
        ///     ネイティブバージョンUP処理
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static bool NativeOnUpgradeVersion4(SQLiteDB db)
        {
            // Rebuilds backup_parameter_manager with a text inverter_id that references
            // master_inverter_manager.inverter_id. It rebuilds backup_parameter_detail with a
            // parameter_name column, filling both from existing data. With no backups, both tables
            // are recreated empty.
            var ret = true;

            LogUtil.d(LogTag, "NativeOnUpgradeVersion4()");

            db.BeginTransaction();
            try
            {
                // 仕様が変わるため、退避して再登録
                var sql = new StringBuilder();
                // Maps each backup _id to the master_inverter_manager_id it was stored with. The
                // map is read before the table is renamed, because the rebuilt table no longer
                // carries that column.
                Dictionary<int, int> id_inverter_List = new Dictionary<int, int>();

                // バックアップ前処理
                sql.Append(" SELECT");
                sql.Append("     _id, master_inverter_manager_id");
                sql.Append(" FROM");
                sql.Append("     backup_parameter_manager");

                foreach (var item in db.Query<VDbNativeVersionUp>(sql.ToString()))
                {
                    id_inverter_List.Add(item._id, item.master_inverter_manager_id);
                }

                // With at least one backup, the CASE below has at least one WHEN and the IN list
                // is not empty.
                if (id_inverter_List.Count > 0)
                {

                    // Renaming keeps the old rows readable as tmp_backup_parameter_manager while
                    // the new table takes the original name. The temporary table is dropped once
                    // the copy and the inverter_id update are done.
                    db.ExecSQL("ALTER TABLE backup_parameter_manager RENAME TO tmp_backup_parameter_manager");

                    /// 1.backup_parameter_manager tableの Column 修正
                    /// １－１．新バックアップ情報テーブル作成
                    sql = new StringBuilder();
                    sql.Append("CREATE TABLE [backup_parameter_manager]");
                    sql.Append(" (");
                    sql.Append(" [_id] integer NOT NULL,");
                    sql.Append(" [inverter_id]  text,");
                    sql.Append(" [backup_key] text NOT NULL,");
                    sql.Append(" [cloud_backup_key] text,");
                    sql.Append(" [backup_time] text NOT NULL,");
                    sql.Append(" [model_no] text NOT NULL,");
                    sql.Append(" [serial_no] text NOT NULL,");
                    sql.Append(" [soft_version] text NOT NULL,");
                    sql.Append(" [product_type] text,");
                    sql.Append(" [select_inverter_unit] text,");
                    sql.Append(" [inverter_name] text,");
                    sql.Append(" [select_control_mode] text,");
                    sql.Append(" [user_comment] text,");
                    sql.Append(" [select_initialize_mode] text,");
                    sql.Append(" [product_format] text,");
                    sql.Append(" [backup_data] text NOT NULL,");
                    sql.Append(" [attached_documents] text,");
                    sql.Append(" PRIMARY KEY ([_id]),");
                    sql.Append(" FOREIGN KEY ([inverter_id])");
                    sql.Append(" REFERENCES [master_inverter_manager] ([inverter_id])");
                    sql.Append(" )");
                    db.ExecSQL(sql.ToString());

                    /// １－２．既存データを新テーブルにコピー
                    sql = new StringBuilder();
                    // inverter_id is left out of the copy, so every copied row starts with NULL
                    // there until the CASE update fills it. attached_documents must already exist
                    // in the old table for this SELECT to succeed.
                    sql.Append("INSERT INTO backup_parameter_manager");
                    sql.Append(" (");
                    sql.Append("        _id ,");
                    sql.Append("        backup_key,");
                    sql.Append("        cloud_backup_key,");
                    sql.Append("        backup_time,");
                    sql.Append("        model_no,");
                    sql.Append("        serial_no,");
                    sql.Append("        soft_version,");
                    sql.Append("        product_type,");
                    sql.Append("        select_inverter_unit,");
                    sql.Append("        inverter_name,");
                    sql.Append("        select_control_mode,");
                    sql.Append("        user_comment,");
                    sql.Append("        select_initialize_mode,");
                    sql.Append("        product_format,");
                    sql.Append("        backup_data,");
                    sql.Append("        attached_documents");
                    sql.Append(" )");
                    sql.Append("    SELECT ");
                    sql.Append("        _id ,");
                    sql.Append("        backup_key,");
                    sql.Append("        cloud_backup_key,");
                    sql.Append("        backup_time,");
                    sql.Append("        model_no,");
                    sql.Append("        serial_no,");
                    sql.Append("        soft_version,");
                    sql.Append("        product_type,");
                    sql.Append("        select_inverter_unit,");
                    sql.Append("        inverter_name,");
                    sql.Append("        select_control_mode,");
                    sql.Append("        user_comment,");
                    sql.Append("        select_initialize_mode,");
                    sql.Append("        product_format,");
                    sql.Append("        backup_data,");
                    sql.Append("        attached_documents");
                    sql.Append("    FROM tmp_backup_parameter_manager");
                    db.ExecSQL(sql.ToString());

                    /// １－３．inverter_idの値を変更する
                    // バックアップ後処理
                    sql = new StringBuilder();
                    // Maps master_inverter_manager _id to inverter_id. If a backup's manager id is
                    // missing from this map, the indexer below throws KeyNotFoundException and the
                    // step falls into InitDb.
                    Dictionary<int, string> id_inverterid_list = new Dictionary<int, string>();

                    // 対象データ取得
                    sql.Append(" SELECT");
                    sql.Append("     _id, inverter_id");
                    sql.Append(" FROM");
                    sql.Append("     master_inverter_manager");

                    // サーチ
                    foreach (var item in db.Query<VDbNativeVersionUp>(sql.ToString()))
                    {
                        id_inverterid_list.Add(item._id, item.inverter_id);
                    }

                    // 置換SQL文生成
                    sql = new StringBuilder();
                    sql.Append(" UPDATE");
                    sql.Append("     backup_parameter_manager");
                    sql.Append(" SET");
                    sql.Append("     inverter_id =");
                    sql.Append("     CASE _id");
                    foreach (var item in id_inverter_List)
                    {
                        sql.Append(" WHEN ");
                        sql.Append(item.Key);
                        sql.Append(" THEN ");
                        // Example: backups 5→2 and 8→3 with master rows 2→X1 and 3→X2 give SET
                        // inverter_id = CASE _id WHEN 5 THEN 'X1' WHEN 8 THEN 'X2' END WHERE _id
                        // IN ( 5,8 ). Single quotes inside inverter_id are doubled so the literal
                        // stays intact.
                        sql.Append("'" + (id_inverterid_list[item.Value] ?? "").Replace("'", "''") + "'");
                    }
                    sql.Append(" END");

                    sql.Append(" WHERE _id IN (");
                    // dlim is empty before the first id and a comma afterwards, so the ids are
                    // joined without a leading or trailing comma.
                    var dlim = "";
                    foreach (var item in id_inverter_List)
                    {
                        sql.Append(dlim);
                        sql.Append(item.Key);
                        dlim = ",";
                    }
                    sql.Append(" )");
                    db.ExecSQL(sql.ToString());

                    // 一時Table削除
                    db.ExecSQL("DROP TABLE tmp_backup_parameter_manager");

                    /// 2.backup_parameter_detail tableの Column 追加
                    /// ２－１．現状の表示名をデフォルトで保存
                    var jpNameSql = new StringBuilder();
                    // Maps each backup_parameter_detail _id to the master_language text of the
                    // parameter or monitor it refers to. The map is built before the detail table
                    // is renamed and rebuilt.
                    var paramNameList = new Dictionary<int, string>();

                    // Paramater検索
                    jpNameSql.Append("SELECT");
                    jpNameSql.Append("     backupParameterDetail._id _id,");
                    jpNameSql.Append("     masterLanguage.language language");
                    jpNameSql.Append("  FROM");
                    jpNameSql.Append("     backup_parameter_detail backupParameterDetail, parameter_info_manager parameterInfoManager, master_language masterLanguage");
                    jpNameSql.Append("  WHERE");
                    // Parameter rows join parameter_info_manager and monitor rows join
                    // monitor_info_manager through the same parameter_info_manager_id column. Each
                    // then resolves description_id to one master_language row.
                    jpNameSql.Append("     backupParameterDetail.parameter_type = " + DbConstantInfo.ParameterType.Parameter);
                    jpNameSql.Append("  AND");
                    jpNameSql.Append("     backupParameterDetail.parameter_info_manager_id == parameterInfoManager._id");
                    jpNameSql.Append("  AND");
                    jpNameSql.Append("     parameterInfoManager.description_id = masterLanguage._id");

                    foreach (var item in db.Query<VDbNativeVersionUp>(jpNameSql.ToString()))
                    {
                        paramNameList.Add(item._id, item.language);
                    }

                    // Monitor検索
                    jpNameSql = new StringBuilder();
                    jpNameSql.Append("SELECT");
                    jpNameSql.Append("     backupParameterDetail._id,");
                    jpNameSql.Append("     masterLanguage.language");
                    jpNameSql.Append("  FROM");
                    jpNameSql.Append("     backup_parameter_detail backupParameterDetail, monitor_info_manager monitorInfoManager, master_language masterLanguage");
                    jpNameSql.Append("  WHERE");
                    jpNameSql.Append("     backupParameterDetail.parameter_type = " + DbConstantInfo.ParameterType.MonitorParameter);
                    jpNameSql.Append("  AND");
                    jpNameSql.Append("     backupParameterDetail.parameter_info_manager_id == monitorInfoManager._id");
                    jpNameSql.Append("  AND");
                    jpNameSql.Append("     monitorInfoManager.description_id = masterLanguage._id");

                    foreach (var item in db.Query<VDbNativeVersionUp>(jpNameSql.ToString()))
                    {
                        // Each detail row has one parameter_type, so the two queries return
                        // different ids. Any id returned twice would make Add throw and send the
                        // step into InitDb.
                        paramNameList.Add(item._id, item.language);
                    }

                    db.ExecSQL("ALTER TABLE backup_parameter_detail RENAME TO tmp_backup_parameter_detail");

                    /// ２－２．新テーブル作成
                    sql = new StringBuilder();
                    sql.Append("CREATE TABLE [backup_parameter_detail]");
                    sql.Append(" (");
                    sql.Append("  [_id] integer NOT NULL, ");
                    sql.Append("  [backup_parameter_manager_id] integer NOT NULL, ");
                    sql.Append("  [parameter_no] text NOT NULL,");
                    sql.Append("  [parameter_name] text,");
                    sql.Append("  [value] text,");
                    sql.Append("  [display_value] text,");
                    sql.Append("  [units_name] text,");
                    sql.Append("  [select_setting] integer,");
                    sql.Append("  [parameter_type] integer,");
                    sql.Append("  PRIMARY KEY ([_id]),");
                    sql.Append("  FOREIGN KEY ([backup_parameter_manager_id])");
                    sql.Append("  REFERENCES [backup_parameter_manager] ([_id])");
                    sql.Append(" )");
                    db.ExecSQL(sql.ToString());

                    // parameter_name is left out of the copy and filled afterwards by the CASE
                    // update. Detail rows missing from paramNameList keep NULL there.
                    sql = new StringBuilder();
                    sql.Append("INSERT INTO backup_parameter_detail");
                    sql.Append(" (");
                    sql.Append("  _id ,");
                    sql.Append("  backup_parameter_manager_id,");
                    sql.Append("  parameter_no,");
                    sql.Append("  value,");
                    sql.Append("  display_value,");
                    sql.Append("  units_name,");
                    sql.Append("  select_setting,");
                    sql.Append("  parameter_type");
                    sql.Append(" )");
                    sql.Append("    SELECT ");
                    sql.Append("    _id ,");
                    sql.Append("    backup_parameter_manager_id,");
                    sql.Append("    parameter_no,");
                    sql.Append("    value,");
                    sql.Append("    display_value,");
                    sql.Append("    units_name,");
                    sql.Append("    select_setting,");
                    sql.Append("    parameter_type");
                    sql.Append("    FROM tmp_backup_parameter_detail");
                    db.ExecSQL(sql.ToString());

                    /// ２－３．表示名を新テーブルにセットする
                    sql = new StringBuilder();
                    sql.Append(" UPDATE");
                    sql.Append("     backup_parameter_detail");
                    sql.Append(" SET");
                    sql.Append("     parameter_name =");
                    sql.Append("     CASE _id");
                    // This uses the same CASE and IN pattern as the inverter_id update. Quotes in
                    // the language text are doubled, and keys are joined by dlim, which is reset
                    // before the list is built.
                    foreach (var item in paramNameList)
                    {
                        sql.Append(" WHEN ");
                        sql.Append(item.Key);
                        sql.Append(" THEN ");
                        sql.Append("'" + (item.Value ?? "").Replace("'", "''") + "'");
                    }
                    sql.Append(" END");

                    sql.Append(" WHERE _id IN (");
                    dlim = "";
                    foreach (var item in paramNameList)
                    {
                        sql.Append(dlim);
                        sql.Append(item.Key);
                        dlim = ",";
                    }
                    sql.Append(" )");
                    db.ExecSQL(sql.ToString());

                    db.ExecSQL("DROP TABLE tmp_backup_parameter_detail");
                }
                else
                {
                    // Without backups, the old rows are discarded. backup_parameter_manager is
                    // dropped and created empty with the new layout, so no copy or CASE update is
                    // needed.
                    db.ExecSQL("DROP TABLE backup_parameter_manager");

                    // 1.1 Table再構築
                    sql = new StringBuilder();
                    sql.Append("CREATE TABLE [backup_parameter_manager]");
                    sql.Append(" (");
                    sql.Append(" [_id] integer NOT NULL,");
                    sql.Append(" [inverter_id]  text,");
                    sql.Append(" [backup_key] text NOT NULL,");
                    sql.Append(" [cloud_backup_key] text,");
                    sql.Append(" [backup_time] text NOT NULL,");
                    sql.Append(" [model_no] text NOT NULL,");
                    sql.Append(" [serial_no] text NOT NULL,");
                    sql.Append(" [soft_version] text NOT NULL,");
                    sql.Append(" [product_type] text,");
                    sql.Append(" [select_inverter_unit] text,");
                    sql.Append(" [inverter_name] text,");
                    sql.Append(" [select_control_mode] text,");
                    sql.Append(" [user_comment] text,");
                    sql.Append(" [select_initialize_mode] text,");
                    sql.Append(" [product_format] text,");
                    sql.Append(" [backup_data] text NOT NULL,");
                    sql.Append(" [attached_documents] text,");
                    sql.Append(" PRIMARY KEY ([_id]),");
                    sql.Append(" FOREIGN KEY ([inverter_id])");
                    sql.Append(" REFERENCES [master_inverter_manager] ([inverter_id])");
                    sql.Append(" )");
                    db.ExecSQL(sql.ToString());

                    // backup_parameter_detail is dropped and recreated too, without copying. Any
                    // detail rows that had no parent backup are lost here.
                    db.ExecSQL("DROP TABLE backup_parameter_detail");

                    // 2.1 Table再構築
                    sql = new StringBuilder();
                    sql.Append("CREATE TABLE [backup_parameter_detail]");
                    sql.Append(" (");
                    sql.Append("  [_id] integer NOT NULL, ");
                    sql.Append("  [backup_parameter_manager_id] integer NOT NULL, ");
                    sql.Append("  [parameter_no] text NOT NULL,");
                    sql.Append("  [parameter_name] text,");
                    sql.Append("  [value] text,");
                    sql.Append("  [display_value] text,");
                    sql.Append("  [units_name] text,");
                    sql.Append("  [select_setting] integer,");
                    sql.Append("  [parameter_type] integer,");
                    sql.Append("  PRIMARY KEY ([_id]),");
                    sql.Append("  FOREIGN KEY ([backup_parameter_manager_id])");
                    sql.Append("  REFERENCES [backup_parameter_manager] ([_id])");
                    sql.Append(" )");
                    db.ExecSQL(sql.ToString());
                }
            }
            catch (Exception ex)
            {
                ret = false;
                LogUtil.e(LogTag, "NativeOnUpgradeVersion4() Exception:", ex);
            }

            if (!ret)
            {
                InitDb();
            }
            db.SetTransactionSuccessful();
            db.EndTransaction();

            return ret;
        }
        /// <summary>
        ///     ネイティブバージョンUP処理
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static bool NativeOnUpgradeVersion5(SQLiteDB db)
        {
            // Rebuilds master_alarm_info_manager so that alarm_type holds text instead of a
            // number. alarm_type_manager is created in both branches.
            var ret = true;
            String none = "none";
            String fault = "fault";
            String alarm = "alarm";
            String ope = "ope";
            String tuning = "tuning";
            String copy = "copy";

            LogUtil.d(LogTag, "NativeOnUpgradeVersion5()");

            db.BeginTransaction();
            try
            {
                // 仕様が変わるため、退避して再登録
                var sql = new StringBuilder();
                var cnt = 0;

                // バックアップ前処理
                sql.Append(" SELECT");
                sql.Append("     _id");
                sql.Append(" FROM");
                sql.Append("     master_alarm_info_manager");
                // Only the row count is used, to choose between copying through a temporary table
                // and recreating the table empty.
                var id_Count = db.Query<VDbNativeVersionUp>(sql.ToString());
                if (id_Count != null)
                {
                    cnt = id_Count.Count;
                }

                if (cnt > 0)
                {

                    // The old table is kept as tmp_master_alarm_info_manager so its rows can be
                    // copied with alarm_type converted. It is dropped after the copy.
                    db.ExecSQL("ALTER TABLE master_alarm_info_manager RENAME TO tmp_master_alarm_info_manager");

                    /// 1.master_alarm_info_manager tableの Column 修正
                    /// １－１．新アラーム情報テーブル作成
                    sql = new StringBuilder();
                    sql.Append("CREATE TABLE [master_alarm_info_manager]");
                    sql.Append(" (");
                    sql.Append(" [_id] integer NOT NULL,");
                    sql.Append(" [master_inverter_manager_id] integer NOT NULL,");
                    sql.Append(" [alarm_type] text,");
                    sql.Append(" [alarm_code] text,");
                    sql.Append(" [alarm_name_id] integer NOT NULL,");
                    sql.Append(" [alarm_no] text,");
                    sql.Append(" [alarm_note_id] integer NOT NULL,");
                    sql.Append(" [description_id] integer NOT NULL,");
                    sql.Append(" PRIMARY KEY ([_id]),");
                    sql.Append(" FOREIGN KEY ([alarm_name_id])");
                    sql.Append(" REFERENCES [master_language] ([_id]),");
                    sql.Append(" FOREIGN KEY ([master_inverter_manager_id])");
                    sql.Append(" REFERENCES [master_inverter_manager] ([_id]),");
                    sql.Append(" FOREIGN KEY ([description_id])");
                    sql.Append(" REFERENCES [master_language] ([_id])");
                    sql.Append(" )");
                    db.ExecSQL(sql.ToString());

                    /// １－２．既存データを新テーブルにコピー
                    sql = new StringBuilder();
                    sql.Append("INSERT INTO master_alarm_info_manager");
                    sql.Append(" (");
                    sql.Append("        _id ,");
                    sql.Append("        master_inverter_manager_id,");
                    sql.Append("        alarm_type,");
                    sql.Append("        alarm_code,");
                    sql.Append("        alarm_name_id,");
                    sql.Append("        alarm_no,");
                    sql.Append("        alarm_note_id,");
                    sql.Append("        description_id");
                    sql.Append(" )");
                    sql.Append("    SELECT ");
                    sql.Append("        _id ,");
                    sql.Append("        master_inverter_manager_id,");
                    // Example: alarm_type 1 becomes 'fault', 3 becomes 'ope' and 5 becomes 'copy'.
                    // 0, 6 or NULL fall to ELSE and become 'none'.
                    sql.Append("        CASE alarm_type");
                    sql.Append("           WHEN 1 THEN '" + fault + "'");
                    sql.Append("           WHEN 2 THEN '" + alarm + "'");
                    sql.Append("           WHEN 3 THEN '" + ope + "'");
                    sql.Append("           WHEN 4 THEN '" + tuning + "'");
                    sql.Append("           WHEN 5 THEN '" + copy + "'");
                    sql.Append("           ELSE        '" + none + "'");
                    sql.Append("        END,");
                    sql.Append("        alarm_code,");
                    sql.Append("        alarm_name_id,");
                    sql.Append("        alarm_no,");
                    sql.Append("        alarm_note_id,");
                    sql.Append("        description_id");
                    sql.Append("    FROM tmp_master_alarm_info_manager");
                    db.ExecSQL(sql.ToString());

                    // 一時Table削除
                    db.ExecSQL("DROP TABLE tmp_master_alarm_info_manager");
                }
                else
                {
                    // With no rows there is nothing to convert, so the table is dropped and
                    // created empty with the text alarm_type column.
                    db.ExecSQL("DROP TABLE master_alarm_info_manager");

                    sql = new StringBuilder();
                    sql.Append("CREATE TABLE [master_alarm_info_manager]");
                    sql.Append(" (");
                    sql.Append(" [_id] integer NOT NULL,");
                    sql.Append(" [master_inverter_manager_id] integer NOT NULL,");
                    sql.Append(" [alarm_type] text,");
                    sql.Append(" [alarm_code] text,");
                    sql.Append(" [alarm_name_id] integer NOT NULL,");
                    sql.Append(" [alarm_no] text,");
                    sql.Append(" [alarm_note_id] integer NOT NULL,");
                    sql.Append(" [description_id] integer NOT NULL,");
                    sql.Append(" PRIMARY KEY ([_id]),");
                    sql.Append(" FOREIGN KEY ([alarm_name_id])");
                    sql.Append(" REFERENCES [master_language] ([_id]),");
                    sql.Append(" FOREIGN KEY ([master_inverter_manager_id])");
                    sql.Append(" REFERENCES [master_inverter_manager] ([_id]),");
                    sql.Append(" FOREIGN KEY ([description_id])");
                    sql.Append(" REFERENCES [master_language] ([_id])");
                    sql.Append(" )");
                    db.ExecSQL(sql.ToString());
                }

                // alarm_type_manager has no IF NOT EXISTS. If the table already exists, this
                // throws and the step ends in InitDb.
                sql = new StringBuilder();
                sql.Append("CREATE TABLE [alarm_type_manager]");
                sql.Append(" (");
                sql.Append(" [_id] integer NOT NULL,");
                sql.Append(" [type] text NOT NULL,");
                sql.Append(" [master_inverter_manager_id] integer NOT NULL,");
                sql.Append(" [master_language_manager_id] integer NOT NULL,");
                sql.Append(" PRIMARY KEY ([_id])");
                sql.Append(" )");
                db.ExecSQL(sql.ToString());
            }
            catch (Exception ex)
            {
                ret = false;
                LogUtil.e(LogTag, "NativeOnUpgradeVersion5() Exception:", ex);
            }

            if (!ret)
            {
                InitDb();
            }
            db.SetTransactionSuccessful();
            db.EndTransaction();

            return ret;
        }
        /// <summary>
        ///     ネイティブバージョンUP処理
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static bool NativeOnUpgradeVersion6(SQLiteDB db)
        {
            // Reduces the language master data to one language per inverter. It snapshots four
            // master tables, wipes and recreates the non-backup tables, then refills
            // master_language, master_inverter_manager and reference_document_version_manager from
            // the snapshots. With no inverter rows, the whole database, backups included, is
            // cleared instead.
            var ret = true;

            LogUtil.d(LogTag, "NativeOnUpgradeVersion6()");

            db.BeginTransaction();
            try
            {
                var sql = new StringBuilder();
                var cnt = 0;

                // バックアップ前処理
                // APP同梱のmasterデータの場合
                sql.Append("SELECT ");
                sql.Append("    inverter_supplementary_id ");
                sql.Append("FROM ");
                sql.Append("    master_inverter_manager");
                // Returns one row per master_inverter_manager row. Each row carries that
                // inverter's inverter_supplementary_id, which is matched against
                // master_language_manager_id below.
                var id_Count = db.Query<VDbNativeVersionUp>(sql.ToString());
                if (id_Count != null)
                {
                    cnt = id_Count.Count;
                }
                
                // CREATE TABLE ... AS SELECT copies the rows into plain snapshot tables.
                // ClearDbExceptBackup does not drop tmp_ tables, so the snapshots survive the wipe
                // until they are dropped at the end.
                if (cnt > 0)
                {  
                    ///1.退避
                    /// 変更：master_locale_manager
                    db.ExecSQL("CREATE TABLE tmp_master_locale_manager AS SELECT * FROM master_locale_manager");

                    /// 変更：master_language
                    db.ExecSQL("CREATE TABLE tmp_master_language AS SELECT * FROM master_language");

                    /// 変更：master_inverter_manager
                    db.ExecSQL("CREATE TABLE tmp_master_inverter_manager AS SELECT * FROM master_inverter_manager");

                    /// 変更：reference_document_version_manager
                    db.ExecSQL("CREATE TABLE tmp_reference_document_version_manager AS SELECT * FROM reference_document_version_manager");

                    ///2.退避Tableから情報取得
                    // 2-1.言語リスト取得
                    var languageList = new List<int>();
                    // Two inverters that share an inverter_supplementary_id give the same key
                    // twice. languageDic.Add then throws, which ends the step through InitDb.
                    foreach (var item in id_Count)
                    {
                        languageList.Add(item.inverter_supplementary_id);
                    }

                    //２－２．言語リストを１言語に。デフォルト言語（English)があるのはEnglish
                    var languageDic = new Dictionary<int, string>();
                    // Picks one locale name per key: the first matching locale, replaced by 'eng'
                    // when that name appears. Example: locales A, eng, B give eng; A, B give A.
                    // With no match, the name stays empty.
                    foreach (var id in languageList)
                    {
                        var lang = "";
                        var key = id;
                        //この言語の翻訳先言語取得(1言語)
                        sql = new StringBuilder();


                        sql.Append(" SELECT ");
                        sql.Append("    tmp_master_locale_manager._id locale_id,  ");
                        sql.Append("    tmp_master_locale_manager.locale_name locale_name  ");
                        sql.Append(" FROM ");
                        sql.Append("        tmp_master_language ");
                        sql.Append("    INNER JOIN ");
                        sql.Append("        tmp_master_locale_manager ");
                        sql.Append("    ON");
                        sql.Append("        tmp_master_language.master_locale_manager_id == tmp_master_locale_manager._id ");
                        sql.Append(" WHERE ");
                        sql.Append("    tmp_master_language.master_language_manager_id == ");
                        sql.Append(key);

                        var localeList = db.Query<VDbNativeVersionUp>(sql.ToString());

                        cnt = 0;
                        if (localeList != null)
                        {
                            cnt = localeList.Count;
                        }

                        // 英語がなければ最初の言語を使用
                        if (cnt > 0)
                        {
                            // The loop breaks at the first exact 'eng', so a list containing eng
                            // always resolves to eng, whatever its position.
                            lang = localeList[0].locale_name;
                            foreach (var localeItem in localeList)
                            {
                                if (localeItem.locale_name.Equals("eng"))
                                {
                                    lang = localeItem.locale_name;
                                    break;
                                }
                            }
                        }
                        //リストに保存
                        languageDic.Add(key, lang);
                    }

                    ///３．Master全クリア
                    ClearDbExceptBackup(db);

                    ///４．master_localm_managerを新規に入れる
                    sql = new StringBuilder();
                    // master_locale_manager is refilled from its snapshot right after
                    // ClearDbExceptBackup has run the create and insert scripts on the emptied
                    // tables.
                    sql.Append(" INSERT INTO ");
                    sql.Append("    master_locale_manager ");
                    sql.Append(" SELECT ");
                    sql.Append("    * ");
                    sql.Append(" FROM ");
                    sql.Append("    tmp_master_locale_manager");

                    db.ExecSQL(sql.ToString());

                    /// ５．master_language、master_inverter_manager、reference_document_version_managerを新規に入れる
                    var locale = LocaleUtil.GetLanguageSetting();

                    //ロケール判定
                    foreach (var item in languageDic)
                    {
                        var tableLocale = item.Value;
                        var key = item.Key;

                        sql = new StringBuilder();
                        sql.Append(" SELECT _id FROM tmp_master_locale_manager WHERE locale_name = ?");
                        // Looks up the device locale's id in the snapshot. With several rows of
                        // that name, the loop keeps the last one.
                        var id_locale = db.Query<VDbNativeVersionUp>(sql.ToString(), locale);

                        String localeId = null;
                        String localeManagerId = null;
                        foreach (var id in id_locale)
                        {
                            localeId = id._id.ToString();
                        }

                        if (localeId != null)
                        {
                            sql = new StringBuilder();
                            sql.Append(" SELECT _id");
                            sql.Append(" FROM tmp_reference_document_version_manager");
                            // The document row is searched with master_inverter_manager_id equal
                            // to the key, which holds an inverter_supplementary_id.
                            sql.Append(" WHERE master_locale_manager_id = " + localeId);
                            sql.Append(" AND master_inverter_manager_id = " + key);
                            var id_localeVM = db.Query<VDbNativeVersionUp>(sql.ToString());
                            foreach (var id in id_localeVM)
                            {
                                localeManagerId = id._id.ToString();
                            }
                        }

                        // Example: device locale id 4 is found, but no document row exists for it
                        // and the key, so localeId becomes the id of 'eng'. If eng is absent, 4 is
                        // kept. If nothing was found at all, the literal 1 is used.
                        if (String.IsNullOrWhiteSpace(localeId) || String.IsNullOrWhiteSpace(localeManagerId))
                        {
                            // 反映する言語のロケールIDがなければ、eng
                            sql = new StringBuilder();
                            sql.Append(" SELECT _id FROM tmp_master_locale_manager WHERE locale_name = ?");
                            id_locale = db.Query<VDbNativeVersionUp>(sql.ToString(), "eng");

                            foreach (var id in id_locale)
                            {
                                localeId = id._id.ToString();
                            }
                        }

                        if (localeId == null)
                        {
                            localeId = "1";
                        }

                        // The selected master_language rows get _id set to the key. The text for
                        // the chosen locale can then be found under the same id the inverter row
                        // stores as inverter_supplementary_id.
                        sql = new StringBuilder();
                        sql.Append(" INSERT INTO ");
                        sql.Append("    master_language ");
                        sql.Append(" SELECT ");
                        sql.Append("'" + key + "'");
                        sql.Append(   " AS " + " _id ");
                        sql.Append("    ,master_locale_manager_id");
                        sql.Append("    ,master_language_manager_id");
                        sql.Append("    ,language ");
                        sql.Append(" FROM ");
                        sql.Append("    tmp_master_language ");
                        sql.Append(" WHERE ");
                        sql.Append("    master_language_manager_id = " + key);
                        sql.Append(" AND ");
                        sql.Append("    tmp_master_language.master_locale_manager_id = " + localeId);

                        db.ExecSQL(sql.ToString());

                        /// 変更：master_inverter_manager
                        sql = new StringBuilder();
                        sql.Append(" INSERT INTO ");
                        sql.Append("    master_inverter_manager ");
                        sql.Append(" SELECT ");
                        sql.Append("     _id ");
                        sql.Append("    ,inverter_id ");
                        sql.Append("    ,inverter_name ");
                        sql.Append("    ,inverter_supplementary_id ");
                        sql.Append("    ,manual_url ");
                        sql.Append("    ,product_model ");
                        sql.Append("    ,userregion ");
                        sql.Append("    ,model_list_version ");
                        sql.Append("    ,model_list_pre_version ");
                        // The SELECT fills columns by position. After model_list_pre_version come
                        // the locale name chosen from languageDic and the fixed string '^\d{5}$',
                        // so this list must follow the new table's column order.
                        sql.Append("    ,'" + (tableLocale ?? "").Replace("'", "''") + "' ");
                        sql.Append("    ,'^\\d{5}$' ");
                        sql.Append(" FROM ");
                        sql.Append("    tmp_master_inverter_manager ");
                        sql.Append(" WHERE ");
                        sql.Append("    inverter_supplementary_id == " + key);

                        db.ExecSQL(sql.ToString());
                    }

                    /// 変更：reference_document_version_manager
                    sql = new StringBuilder();
                    // Every snapshot row is copied back by position. Two positions get the
                    // literals 'dummy' and 0 instead of snapshot columns, so the list must match
                    // the new table's column order.
                    sql.Append(" INSERT INTO ");
                    sql.Append("    reference_document_version_manager ");
                    sql.Append(" SELECT ");
                    sql.Append("     _id ");
                    sql.Append("    ,master_inverter_manager_id ");
                    sql.Append("    ,master_locale_manager_id ");
                    sql.Append("    ,document_type ");
                    sql.Append("    ,'" + "dummy" + "' ");
                    sql.Append("    ,update_time ");
                    sql.Append("    ,major_version ");
                    sql.Append("    ,minor_version ");
                    sql.Append("    ,pre_update_major_version ");
                    sql.Append("    ,pre_update_minor_version ");
                    sql.Append("    ,content_url ");
                    sql.Append("    ,0 ");
                    sql.Append("    ,base_url ");
                    sql.Append(" FROM ");
                    sql.Append("    tmp_reference_document_version_manager");

                    db.ExecSQL(sql.ToString());

                    ///６退避用Table削除
                    db.ExecSQL("DROP TABLE tmp_master_locale_manager");
                    db.ExecSQL("DROP TABLE tmp_master_language");
                    db.ExecSQL("DROP TABLE tmp_master_inverter_manager");
                    db.ExecSQL("DROP TABLE tmp_reference_document_version_manager");
                }
                else //過去VerUPで追加された未知機器masterデータ存在の場合
                {
                    // ClearAllDb also drops the backup tables, stores NOW_DB_VERSION, resets the
                    // login state and deletes the app directory.
                    ClearAllDb(db);
                }
            }
            catch (Exception ex)
            {
                ret = false;
                LogUtil.e(LogTag, "NativeOnUpgradeVersion6() Exception:", ex);
            }

            if (!ret)
            {
                InitDb();
            }
            db.SetTransactionSuccessful();
            db.EndTransaction();

            return ret;
        }
        /// <summary>
        ///     ネイティブバージョンUP処理
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static bool NativeOnUpgradeVersion7(SQLiteDB db)
        {
            // Adds the same two master_units columns as the iOS UpgradeDBVersion2 step, but
            // through AddColumns. Columns that are already present are skipped instead of making
            // the step fail.
            var ret = true;

            LogUtil.d(LogTag, "NativeOnUpgradeVersion7()");

            db.BeginTransaction();
            try
            {
                // カラム追加
                AddColumns(db, "master_units", "master_inverter_manager_id", "INTEGER", " default 0 NOT NULL");
                AddColumns(db, "master_units", "update_soft_version", "TEXT");
            }
            catch (Exception ex)
            {
                ret = false;
                LogUtil.e(LogTag, "NativeOnUpgradeVersion7() Exception:", ex);
            }

            if (!ret)
            {
                InitDb();
            }
            db.SetTransactionSuccessful();
            db.EndTransaction();

            return ret;

        }

        /// <summary>
        /// 設定を残してDB削除
        /// </summary>
        /// <param name="db"></param>
        private static void ClearDbExceptBackup(SQLiteDB db)
        {
            // Drops every listed table except backup_parameter_manager and
            // backup_parameter_detail. It recreates the schema and seed rows from the IData
            // scripts and marks the device as not yet logged in. Single statement failures are
            // logged and skipped, and the stored database version is not touched.
            try
            {
                // ExecSQLIgnoreError lets a missing table pass, so the list can name tables that
                // an older schema never had.
                ExecSQLIgnoreError(db, "DROP TABLE etc_manager");
                ExecSQLIgnoreError(db, "DROP TABLE favorite_parameter_info_manager");
                ExecSQLIgnoreError(db, "DROP TABLE master_inverter_manager");
                ExecSQLIgnoreError(db, "DROP TABLE master_alarm_info_manager");
                ExecSQLIgnoreError(db, "DROP TABLE master_category_manager");
                ExecSQLIgnoreError(db, "DROP TABLE master_division_const_manager");
                ExecSQLIgnoreError(db, "DROP TABLE master_division_const_detail");
                ExecSQLIgnoreError(db, "DROP TABLE master_sub_division_const_detail");
                ExecSQLIgnoreError(db, "DROP TABLE master_locale_manager");
                ExecSQLIgnoreError(db, "DROP TABLE master_language");
                ExecSQLIgnoreError(db, "DROP TABLE master_sub_category_manager");
                ExecSQLIgnoreError(db, "DROP TABLE master_units");
                ExecSQLIgnoreError(db, "DROP TABLE monitor_info_manager");
                ExecSQLIgnoreError(db, "DROP TABLE monitor_info_bit_manager");
                ExecSQLIgnoreError(db, "DROP TABLE parameter_info_manager");
                ExecSQLIgnoreError(db, "DROP TABLE parameter_info_manager_history");
                ExecSQLIgnoreError(db, "DROP TABLE qr_history_manager");
                ExecSQLIgnoreError(db, "DROP TABLE reference_document_version_manager");
                ExecSQLIgnoreError(db, "DROP TABLE reference_document_list_manager");
                ExecSQLIgnoreError(db, "DROP TABLE reference_document_sub_list_manager");
                ExecSQLIgnoreError(db, "DROP TABLE reference_document_detail_manager");
                ExecSQLIgnoreError(db, "DROP TABLE reference_document_history_manager");
                ExecSQLIgnoreError(db, "DROP TABLE reference_document_image_manager");
                ExecSQLIgnoreError(db, "DROP TABLE inverter_connection_history_manager");
                ExecSQLIgnoreError(db, "DROP TABLE alarm_type_manager");

                // The scripts are split on every ';', so no statement may contain a semicolon
                // inside a string literal. A failing create piece is logged and the loop moves on
                // to the next piece.
                var Scripts = DependencyService.Get<IData>().GetCreateScript().Split(';');
                foreach (string script in Scripts)
                {
                    try
                    {
                        db.ExecSQL(script);
                    }
                    catch (Exception ex)
                    {
                        LogUtil.e(LogTag, "ClearDbExceptBackup() Create Exception:", ex);
                    }
                }
                var InsertScripts = DependencyService.Get<IData>().GetInsertScript().Split(';');
                foreach (string script in InsertScripts)
                {
                    // Blank pieces, such as the text after the final ';', are skipped before
                    // execution.
                    if (string.IsNullOrWhiteSpace(script)) continue;
                    try
                    {
                        db.ExecSQL(script);
                    }
                    catch (Exception ex)
                    {
                        LogUtil.e(LogTag, "ClearDbExceptBackup() Insert Exception:", ex);
                    }
                }

                // 端末を初めてログインとする
                var preference = DependencyService.Get<IPreference>();
                // Clearing the ticket and the first-login flag makes GetTroubleshootDownloadStatus
                // return -2 and isAnotherLangProductInfo return false until the flag is set to
                // true again.
                preference.PutTicket(null);
                preference.PutFirstLogin(false);

                // モデルアプデ通知機能（言語切替）対応
                ApplicationInformation.GetInstance().UpdateInverterList(false);
            }
            catch (Exception ex)
            {
                LogUtil.e(LogTag, "ClearDbExceptBackup() Exception:", ex);
            }
        }

        /// <summary>
        /// DB全削除
        /// </summary>
        /// <param name="db"></param>
        private static void ClearAllDb(SQLiteDB db)
        {
            // Uses the same drop list plus the two backup tables, so no user data survives.
            // Afterwards the current version is stored, the login state is reset and the app
            // directory is deleted.
            try
            {
                ExecSQLIgnoreError(db, "DROP TABLE backup_parameter_manager");
                ExecSQLIgnoreError(db, "DROP TABLE backup_parameter_detail");
                ExecSQLIgnoreError(db, "DROP TABLE etc_manager");
                ExecSQLIgnoreError(db, "DROP TABLE favorite_parameter_info_manager");
                ExecSQLIgnoreError(db, "DROP TABLE master_inverter_manager");
                ExecSQLIgnoreError(db, "DROP TABLE master_alarm_info_manager");
                ExecSQLIgnoreError(db, "DROP TABLE master_category_manager");
                ExecSQLIgnoreError(db, "DROP TABLE master_division_const_manager");
                ExecSQLIgnoreError(db, "DROP TABLE master_division_const_detail");
                ExecSQLIgnoreError(db, "DROP TABLE master_sub_division_const_detail");
                ExecSQLIgnoreError(db, "DROP TABLE master_locale_manager");
                ExecSQLIgnoreError(db, "DROP TABLE master_language");
                ExecSQLIgnoreError(db, "DROP TABLE master_sub_category_manager");
                ExecSQLIgnoreError(db, "DROP TABLE master_units");
                ExecSQLIgnoreError(db, "DROP TABLE monitor_info_manager");
                ExecSQLIgnoreError(db, "DROP TABLE monitor_info_bit_manager");
                ExecSQLIgnoreError(db, "DROP TABLE parameter_info_manager");
                ExecSQLIgnoreError(db, "DROP TABLE parameter_info_manager_history");
                ExecSQLIgnoreError(db, "DROP TABLE qr_history_manager");
                ExecSQLIgnoreError(db, "DROP TABLE reference_document_version_manager");
                ExecSQLIgnoreError(db, "DROP TABLE reference_document_list_manager");
                ExecSQLIgnoreError(db, "DROP TABLE reference_document_sub_list_manager");
                ExecSQLIgnoreError(db, "DROP TABLE reference_document_detail_manager");
                ExecSQLIgnoreError(db, "DROP TABLE reference_document_history_manager");
                ExecSQLIgnoreError(db, "DROP TABLE reference_document_image_manager");
                ExecSQLIgnoreError(db, "DROP TABLE inverter_connection_history_manager");
                ExecSQLIgnoreError(db, "DROP TABLE alarm_type_manager");

                var Scripts = DependencyService.Get<IData>().GetCreateScript().Split(';');
                foreach (string script in Scripts)
                {
                    // Here a failing create or insert statement is not caught per statement. It
                    // jumps to the outer catch and skips the preference writes and the directory
                    // deletion that follow.
                    db.ExecSQL(script);
                }

                var InsertScripts = DependencyService.Get<IData>().GetInsertScript().Split(';');
                foreach (string script in InsertScripts)
                {
                    if (string.IsNullOrWhiteSpace(script)) continue;
                    db.ExecSQL(script);
                }

                // 端末を初めてログインとする
                var preference = DependencyService.Get<IPreference>();
                preference.PutTicket(null);
                preference.PutFirstLogin(false);
                // This is where a rebuild records the current version. ClearDbExceptBackup leaves
                // the version to its caller's chain instead.
                preference.PutDatabaseVersion(NOW_DB_VERSION);
                FileControlUtil.DeleteAppDir();

                // モデルアプデ通知機能（言語切替）対応
                ApplicationInformation.GetInstance().UpdateInverterList(false);
            }
            catch (Exception ex)
            {
                LogUtil.e(LogTag, "ClearAllDb() Exception:", ex);
            }
        }

        // DBのバージョンアップ失敗時に初期化する
        public static void InitDb()
        {
            // Takes the connection from ApplicationInformation rather than a parameter. Every
            // upgrade step's fallback rebuild therefore acts on whatever connection OpenDatabase
            // stored there.
            ClearAllDb(ApplicationInformation.GetInstance().GetDatabase());
        }

        /// <summary>
        /// Drop Tableを実行してエラーを無視
        /// </summary>
        /// <param name="db"></param>
        /// <param name="sql"></param>
        private static void ExecSQLIgnoreError(SQLiteDB db, string sql)
        {
            try
            {
                // Any error is swallowed after logging, not only a missing table, so the caller
                // cannot tell which drops took effect.
                db.ExecSQL(sql);
            }
            catch (Exception ex)
            {
                LogUtil.e(LogTag, "ExecSQLIgnoreError() Exception:", ex);
            }
        }

        /// <summary>
        /// DBへのカラムを追加  
        /// </summary>
        /// <remarks>
        /// すでに同名の列があった場合は、何もしない。
        /// </remarks>
        /// <param name="db"></param>
        /// <param name="tableName">追加を行うDB</param>
        /// <param name="columnsName">追加を行うカラム名</param>
        /// <param name="type">追加を行うカラムのタイプ</param>
        /// <param name="option">追加オプション</param>
        private static void AddColumns(SQLiteDB db, string tableName, string columnsName, string type, string option = "")
        {
            // Example: AddColumns(db, "parameter_info_manager", "convert_ux", "INTEGER", "default
            // 0") builds ALTER TABLE parameter_info_manager ADD COLUMN convert_ux INTEGER default
            // 0. With no option given, the statement ends in a trailing space.
            LogUtil.d(LogTag, "AddColumns() Table:" + tableName + "  columns:" + columnsName);

            // 同名の列がある場合は、何もしない
            if (!IsColumns(db, tableName, columnsName))
            {
                // The names are inserted into the SQL text unquoted, so table and column names
                // must be plain identifiers.
                var sql = string.Format("ALTER TABLE {0} ADD COLUMN {1} {2} {3}", tableName, columnsName, type, option);
                db.ExecSQL(sql);
                LogUtil.d(LogTag, "AddColumns() Add");
            }
            else
            {
                LogUtil.d(LogTag, "AddColumns() No Exec");
            }
        }

        /// <summary>
        /// DB内に指定列名があるかどうかチェックする
        /// </summary>
        /// <param name="db"></param>
        /// <param name="tableName"></param>
        /// <param name="targetColumns"></param>
        /// <returns></returns>
        private static bool IsColumns(SQLiteDB db, string tableName, string targetColumns)
        {
            var ret = false;
            var query = new StringBuilder();
            query.Append("PRAGMA table_info('" + tableName + "')");

            foreach (var item in db.Query<VDbColomInfo>(query.ToString()))
            {
                // string.Equals compares ordinally and case-sensitively, while SQLite column names
                // are not case-sensitive. A name passed in a different case is not found, and
                // AddColumns then tries to add a column that SQLite rejects as a duplicate.
                if (targetColumns.Equals(item.name))
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }
        #endregion
    }
}
