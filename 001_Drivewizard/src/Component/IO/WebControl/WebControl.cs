/*
 * Handles the app's exchanges with a cloud service through Rest.RestClient. It logs in and keeps
 * the session ticket and service URL in the platform preference store. It refreshes the local
 * model list, downloads troubleshooting documents and images into local databases, fetches product
 * info, and manages cloud backups and operation-history uploads. Most public methods read the
 * stored ticket, ask the server to validate it, then send their request, and report failures as
 * ConstWeb result codes or the literal 21 and 25. Database writes run inside a Start/Finish
 * session that each failing path ends with Cancel, and one static CancellationTokenSource,
 * replaced by each constructor, lets static Cancel() stop work checked by IsCancel().
 */
using DriveWizard.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;

using Xamarin.Forms;

using DriveWizard.Component.IO.WebControl.WebControlData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DriveWizard.Component.Database;
using DriveWizard.Component.IO.WebControl.Rest.ResultData;
using DriveWizard.Component.Xml.Data;
using DriveWizard.Component.Xml;
using DriveWizard.DependencyServices;
using System.Threading;

namespace DriveWizard.Component.IO.WebControl
{
    /// <summary>
    /// WebControlクラス
    /// WebControlと連携し、相手先のクラウドとの通信を行う
    /// セッション生成準備、ログイン処理、トラブルシューティング情報の取得準備等を行う
    /// </summary>
    public class WebControl
    {
        private const string LogTag = "WebControl";                                 // ログ識別タグ

        /// <summary>
        /// Static, so every instance reads the same source at call time. Each constructor replaces
        /// it, and static Cancel() trips the current one, which stays cancelled until the next
        /// WebControl is constructed.
        /// </summary>
        private static CancellationTokenSource cancelToken;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WebControl()
        {
            // Replacing the shared source clears an earlier cancel. Any instance still running now
            // checks this new source in IsCancel, while tokens already handed to RestClient calls
            // remain the old one.
            cancelToken = new CancellationTokenSource();
        }

        /// <summary>
        /// セッションを取得する（認証なし
        /// </summary>
        /// <param name="account">アカウント</param>
        /// <param name="password">パスワード</param>
        /// <returns>処理結果</returns>
        public async Task<int> GetSession(string account, string password)
        {
            // Logs in and looks up the service URL, as Login does, but never refreshes the model
            // list. It stores ticket and URL only when both calls succeed, and the result is
            // overwritten by each REST result in turn.
            int result = ConstWeb.RESULT_CODE_ERROR_DEFAULT;
            LogUtil.d(LogTag, "GetSession() [START]");
            try
            {
                IPreference preference = DependencyService.Get<DependencyServices.IPreference>(DependencyFetchTarget.GlobalInstance);
                Rest.RestClient restClient = new Rest.RestClient();
                LoginData loginData = new LoginData();

                loginData.account = account;
                loginData.password = password;

                // RestLogin returns a new LoginData that replaces the request object. Its result
                // field alone decides whether the URL lookup runs.
                loginData = await restClient.RestLogin(loginData, cancelToken);
                result = loginData.result;

                if (ConstWeb.RESULT_CODE_SUCCEED == result)
                {
                    string ticket = loginData.ticket;
                    // The language setting is sent with the ticket, so the service URL returned
                    // depends on the current app language.
                    string locale = DriveWizard.Utils.LocaleUtil.GetLanguageSetting();

                    loginData = await restClient.RestServiceURLInfo(ticket, locale, cancelToken);
                    result = loginData.result;
                    if (ConstWeb.RESULT_CODE_SUCCEED == result)
                    {
                        // Both values are written only here, after both calls succeeded. A failed
                        // URL lookup leaves the stored ticket and URL unchanged.
                        preference.PutTicket(ticket);
                        preference.PutServiceUrl(loginData.serviceUrl);
                    }
                    LogUtil.d(LogTag, "GetSession() [END]");
                }
                // Runs whatever the result was. A cancel requested before this point throws, and
                // the catch below replaces even a success with RESULT_CODE_CANCELED.
                IsCancel();
            }
            catch (OperationCanceledException)
            {
                result = ConstWeb.RESULT_CODE_CANCELED;
            }

            return result;
        }

        /// <summary>
        /// ログイン処理を行う
        /// </summary>
        /// <param name="account">アカウント</param>
        /// <param name="password">パスワード</param>
        /// <returns>処理結果</returns>
        public async Task<int> Login(string account, string password)
        {
            // Same login and URL lookup as GetSession, then a model list refresh through
            // GetModelListCommon. The ticket is stored only when that refresh ends in
            // RESULT_CODE_SUCCEED or RESULT_CODE_ERROR_UPDATE.
            int result = ConstWeb.RESULT_CODE_ERROR_DEFAULT;
            LogUtil.d(LogTag, "Login() [START]");
            try
            {
                IPreference preference = DependencyService.Get<DependencyServices.IPreference>(DependencyFetchTarget.GlobalInstance);
                Rest.RestClient restClient = new Rest.RestClient();
                LoginData loginData = new LoginData();

                loginData.account = account;
                loginData.password = password;

                loginData = await restClient.RestLogin(loginData, cancelToken);
                result = loginData.result;

                if (ConstWeb.RESULT_CODE_SUCCEED == result)
                {
                    string ticket = loginData.ticket;
                    string locale = DriveWizard.Utils.LocaleUtil.GetLanguageSetting();

                    loginData = await restClient.RestServiceURLInfo(ticket, locale, cancelToken);
                    result = loginData.result;
                    if (ConstWeb.RESULT_CODE_SUCCEED == result)
                    {
                        // Must be stored before GetModelListCommon runs, because that method reads
                        // the URL from preferences and returns 21 without calling the server when
                        // it is empty.
                        preference.PutServiceUrl(loginData.serviceUrl);

                        // The ticket is passed directly because it is not yet in preferences; only
                        // the result code of the returned ModelListData is kept.
                        result = (await GetModelListCommon(ticket)).result;
                        if (result == ConstWeb.RESULT_CODE_SUCCEED)
                        {
                            // Set only on full success, so a RESULT_CODE_ERROR_UPDATE login still
                            // stores the ticket but does not raise this flag.
                            PreferenceUtil.PutNotifyUpdateInverterList(true);
                        }

                        /*
                            0 : correct
                            2 : correct(false update)
                            21以上 : error
                        */
                        if (result == ConstWeb.RESULT_CODE_SUCCEED || result == ConstWeb.RESULT_CODE_ERROR_UPDATE)
                        {
                            // For any other model list result the stored ticket stays as it was,
                            // so later calls that read GetTicket() do not use this login.
                            preference.PutTicket(ticket);
                        }
                    }
                    LogUtil.d(LogTag, "Login() [END]");
                }
                IsCancel();
            }
            catch (OperationCanceledException)
            {
                result = ConstWeb.RESULT_CODE_CANCELED;
            }

            return result;
        }

        /// <summary>
        /// ログアウト処理を行う
        /// </summary>
        /// <returns>処理結果</returns>
        public bool Logout()
        {
            // Logout is local only: no server call is made, the stored ticket is cleared, and true
            // is always returned.
            IPreference preference = DependencyService.Get<DependencyServices.IPreference>(DependencyFetchTarget.GlobalInstance);
            preference.PutTicket(null);
            return true;
        }

        private async Task<ModelListData> GetModelListCommon(string ticket)
        {
            // Shared by Login. It validates the given ticket, requests the model list for the
            // stored area and version, and on success or forced update registers it into a
            // DbCloud2LocalModelList session. That session is committed only after a second ticket
            // validation.
            ModelListData response = new ModelListData();
            // Stays null unless registration starts, which is why the later cancel paths check it
            // before calling Cancel.
            DbCloud2LocalModelList db = null;

            try
            {
                Rest.RestClient restClient = new Rest.RestClient();

                string serviceUrl = GetServiceUrl();
                bool isUpdate = false;
                if (string.IsNullOrEmpty(serviceUrl))
                {
                    // Returns 21 with no server call when no service URL has been stored.
                    response.result = 21;
                    return response;
                }

                // The ticket is checked before any database work, so an expired session changes
                // nothing locally.
                if (!await restClient.RestValidation(ticket, cancelToken))
                {
                    response.result = ConstWeb.RESULT_CODE_ERROR_SESSION;
                    return response;
                }

                bool isDeleteSuccess = false;
                // The stored area code and list version go with the request, and the server's
                // result code picks the branch below.
                string lang = DbCloud2LocalModelList.GetAreaCode();
                long version = DbCloud2LocalModelList.GetVersion();

                response = await restClient.RestModelList(ticket, lang, version, cancelToken);
                switch (response.result)
                {
                    case ConstWeb.RESULT_CODE_SUCCEED:  // モデル一覧取得処理が成功
                    case ConstWeb.RESULT_CODE_FORCED_UPDATE:  // メンテナンス用モデル切替
                        if (response.result == ConstWeb.RESULT_CODE_FORCED_UPDATE)
                        {
                            // A forced update first removes internal data for a different area. If
                            // that fails, 25 is returned before any db session exists.
                            isDeleteSuccess = DbCloud2LocalModelList.IsInternalDbDeleteDifferentArea();
                            if (!isDeleteSuccess)
                            {
                                response.result = 25;
                                return response;
                            }
                            // Reset so that from here a forced update is handled like a plain
                            // success.
                            response.result = ConstWeb.RESULT_CODE_SUCCEED;
                        }
                        db = new DbCloud2LocalModelList();
                        // Opens the session that every later path must end with Finish or Cancel.
                        db.Start();

                        try
                        {
                            // Parsing and registering share one try. Any exception from either
                            // logs, cancels the session, and returns 25.
                            ModelListXmlData modelListXmlData = XmlParser.ModelListParse(response.modelList);
                            XmlParser.ModelListRegister(ref db, modelListXmlData);
                            response.result = ConstWeb.RESULT_CODE_SUCCEED;
                        }
                        catch (Exception e)
                        {
                            LogUtil.e(LogTag, "GetModelListCommon() Exception:" + e);
                            response.result = 25;
                            db.Cancel();
                            return response;
                        }

                        isUpdate = true;
                        break;
                    // These codes, ERROR_UPDATE and any unknown code are returned unchanged; no
                    // session was opened and isUpdate stays false.
                    case ConstWeb.RESULT_CODE_SET_FILE_GET_STOP:  // 全データ取得済み校正チェック可能
                    case ConstWeb.RESULT_CODE_SET_ERROR_GET_STOP:  // 全データ取得済み校正チェック不可
                    case ConstWeb.RESULT_CODE_NOT_UPDATE_FILE:  // 全モデルがアップデート済み
                        return response;
                    case ConstWeb.RESULT_CODE_ERROR_UPDATE:  // 1ファイルでもアップデート取得失敗
                        return response;
                    default:
                        return response;
                }

                // Checked again after registering, so a ticket that expired during the download
                // discards the registered list.
                if (!await restClient.RestValidation(ticket, cancelToken))
                {
                    response.result = ConstWeb.RESULT_CODE_ERROR_SESSION;
                    if (db != null)
                    {
                        db.Cancel();
                    }
                    return response;
                }

                // The last cancel check before commit. Throwing here reaches the catch, which
                // cancels the open session.
                IsCancel();

                // db is non-null only after registration, and isUpdate is then true, so either
                // branch below saves true.
                if (db != null)
                {
                    db.Finish();
                    if (isDeleteSuccess)
                    {
                        DbUpdateStatus.save(true);
                    }
                    else
                    {
                        DbUpdateStatus.save(isUpdate);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                response.result = ConstWeb.RESULT_CODE_CANCELED;
                // A cancel after the session was started ends it without committing.
                db?.Cancel();
            }
            return response;
        }

        /// <summary>
        /// 言語情報の変更のための、トラブルシューティング情報の取得を行う
        /// </summary>
        /// <returns>処理結果</returns>
        public async Task<int> GetModelListInfoLangChange()
        {
            // Re-downloads the full model list. For each inverter in the app's list, it deletes
            // language, state, alarm, monitor and parameter data and rewrites the description, all
            // in one document session committed at the end.
            int result = ConstWeb.RESULT_CODE_ERROR_DEFAULT;
            ModelListData modelListData = new ModelListData();
            Rest.RestClient restClient = new Rest.RestClient();
            string ticket = GetTicket();

            if (string.IsNullOrEmpty(GetServiceUrl()))
            {
                // As in GetModelListCommon, no stored service URL gives 21 without contacting the
                // server.
                result = 21;
                return result;
            }

            // Uses the ticket stored in preferences, unlike GetModelListCommon, which takes one
            // from its caller.
            if (!await restClient.RestValidation(ticket, cancelToken))
            {
                result = ConstWeb.RESULT_CODE_ERROR_SESSION;
                return result;
            }

            BaseDbCloud2LocalDocument db = new BaseDbCloud2LocalDocument();
            DbCloud2LocalModelList ml = new DbCloud2LocalModelList();

            // The inverter list is read once, before the session starts.
            Model.Basic.InverterListData list = Application.ApplicationInformation.GetInstance().GetInverterList();
            try
            {
                db.Start();
                // A null area and version 0 request the full list, whatever version is stored
                // locally.
                modelListData = await restClient.RestModelList(ticket, null, 0, cancelToken);

                switch (modelListData.result)
                {
                    case ConstWeb.RESULT_CODE_SUCCEED:  // モデル一覧取得処理が成功
                    case ConstWeb.RESULT_CODE_FORCED_UPDATE:  // メンテナンス用モデル切替
                        ModelListXmlData modelListXmlData = XmlParser.ModelListParse(modelListData.modelList);
                        int srgKey = int.MinValue;
                        foreach (Model.Basic.InverterItem inverter in list.InverterList)
                        {
                            srgKey = inverter.SrgKey;
                            // The session's master key is switched to each inverter before its
                            // deletes, so they act on that inverter only.
                            db.SetMasterInverterManagerSrgKey(srgKey);

                            // The deletes short-circuit. The first one that fails cancels the
                            // whole session, including work already done for earlier inverters,
                            // and returns 25.
                            if (!db.DeleteMasterLanguageInfo(srgKey) ||
                                !db.DeleteStateInfo(db) ||
                                !db.DeleteAlarmInfo(db) ||
                                !db.DeleteMonitorInfo(db) ||
                                !db.DeleteParamInfo(db))
                            {
                                db.Cancel(string.Empty, true);
                                result = 25;
                                return result;
                            }

                            // The update status is written through this session's database handle,
                            // so it is discarded along with the rest if the session is cancelled.
                            DbUpdateStatus.save(true, db.mDb);

                            string inverterId = DbUtil.GetInverterId(srgKey);
                            string softwareVersion = DbUtil.GetSoftwareVersion(srgKey);
                            string desc = null;

                            // The first summary whose lang equals this inverter's locale setting
                            // and whose pType equals its inverter ID supplies the description. For
                            // example, a match in the second item stops both loops there, and with
                            // no match desc stays null.
                            string localeString = DbApi.GetSettingLocaleName(srgKey);
                            foreach (ModelListXmlData.Item item in modelListXmlData.items)
                            {
                                foreach (ModelListXmlData.Item.Summary summary in item.summaries)
                                {
                                    if (localeString.Equals(summary.lang) && summary.pType.Equals(inverterId))
                                    {
                                        desc = summary.desc;
                                        break;
                                    }
                                }
                                if (desc != null)
                                {
                                    break;
                                }
                            }
                            // A null desc is still passed on when nothing matched. A failed update
                            // cancels the session and returns 25.
                            if (!XmlParser.ModelListInverterDescriptionUpdate(ref db, srgKey, desc))
                            {
                                result = 25;
                                db.Cancel(string.Empty, true);
                                return result;
                            }
                            result = ConstWeb.RESULT_CODE_SUCCEED;
                            // Checked once per inverter, so a cancel stops between inverters and
                            // the catch below cancels the session.
                            IsCancel();
                        }

                        break;
                    case ConstWeb.RESULT_CODE_SET_FILE_GET_STOP:  // 全データ取得済み校正チェック可能
                    case ConstWeb.RESULT_CODE_SET_ERROR_GET_STOP:  // 全データ取得済み校正チェック不可
                    case ConstWeb.RESULT_CODE_NOT_UPDATE_FILE:  // 全モデルがアップデート済み
                    default:
                        // Here result still holds RESULT_CODE_ERROR_DEFAULT, so the caller gets
                        // that value rather than the server's code.
                        db.Cancel(string.Empty, true);
                        return result;
                }
            }
            catch (OperationCanceledException)
            {
                result = ConstWeb.RESULT_CODE_CANCELED;

                // 一時ファイルを削除
                db.Cancel(string.Empty, true);
                return result;
            }
            catch (Exception ex)
            {
                // Any other exception, parse errors included, cancels the session and maps to 25.
                result = 25;
                LogUtil.e(LogTag, "GetModelListInfoLangChange() Exception:" + ex.Message);

                // 一時ファイルを削除
                db.Cancel(string.Empty, true);
                return result;
            }

            // Even an empty inverter list reaches this point. It then commits an unchanged session
            // and returns success if the ticket is still valid.
            if (!await restClient.RestValidation(ticket, cancelToken))
            {
                result = ConstWeb.RESULT_CODE_ERROR_SESSION;
                db.Cancel(string.Empty, true);
                return result;
            }

            result = ConstWeb.RESULT_CODE_SUCCEED;

            // The only commit point; every return above this line cancels the session instead.
            db.Finish(string.Empty, true);
            return result;
        }


        private async Task<ModelListData> UpdateModelListInverterDescription(int inverterManagerSrgKey, BaseDbCloud2LocalDocument db)
        {
            // Works inside the caller's open session: it neither starts nor finishes db.
            // GetTroubleshootHttp commits or cancels based on the result returned here.
            ModelListData response = new ModelListData();
            Rest.RestClient restClient = new Rest.RestClient();
            string ticket = GetTicket();

            if (string.IsNullOrEmpty(GetServiceUrl()))
            {
                // Returns 21 when no service URL is stored, like the other model list paths.
                response.result = 21;
                return response;
            }

            if (!await restClient.RestValidation(ticket, cancelToken))
            {
                response.result = ConstWeb.RESULT_CODE_ERROR_SESSION;
                return response;
            }

            try
            {
                // Requests the full list with a null area and version 0, as the language change
                // does.
                response = await restClient.RestModelList(ticket, null, 0, cancelToken);
                // Codes not named in this switch, such as ERROR_UPDATE, leave it with the server's
                // result unchanged and go on to the final validation.
                switch (response.result)
                {
                    case ConstWeb.RESULT_CODE_SUCCEED:  // モデル一覧取得処理が成功
                    case ConstWeb.RESULT_CODE_FORCED_UPDATE:  // メンテナンス用モデル切替
                        string inverterId = DbUtil.GetInverterId(inverterManagerSrgKey);
                        string softwareVersion = DbUtil.GetSoftwareVersion(inverterManagerSrgKey);
                        ModelListXmlData modelListXmlData = XmlParser.ModelListParse(response.modelList);
                        string desc = null;

                        // Same first-match search as in GetModelListInfoLangChange, limited to the
                        // one inverter key.
                        string localeString = DbApi.GetSettingLocaleName(inverterManagerSrgKey);
                        foreach (ModelListXmlData.Item item in modelListXmlData.items)
                        {
                            foreach (ModelListXmlData.Item.Summary summary in item.summaries)
                            {
                                if (localeString.Equals(summary.lang) && summary.pType.Equals(inverterId))
                                {
                                    desc = summary.desc;
                                    break;
                                }
                            }
                            if (desc != null)
                            {
                                break;
                            }
                        }
                        // The ref db lets the parser write the description through the caller's
                        // session.
                        if (!XmlParser.ModelListInverterDescriptionUpdate(ref db, inverterManagerSrgKey, desc))
                        {
                            response.result = 25;
                            return response;
                        }
                        response.result = ConstWeb.RESULT_CODE_SUCCEED;
                        break;
                    case ConstWeb.RESULT_CODE_SET_FILE_GET_STOP:  // 全データ取得済み校正チェック可能
                    case ConstWeb.RESULT_CODE_SET_ERROR_GET_STOP:  // 全データ取得済み校正チェック不可
                    case ConstWeb.RESULT_CODE_NOT_UPDATE_FILE:  // 全モデルがアップデート済み
                        return response;
                }

                IsCancel();
            }
            catch (OperationCanceledException)
            {
                // After a cancel the ticket is still validated below. An invalid ticket then
                // replaces RESULT_CODE_CANCELED with RESULT_CODE_ERROR_SESSION.
                response.result = ConstWeb.RESULT_CODE_CANCELED;
            }

            if (!await restClient.RestValidation(ticket, cancelToken))
            {
                response.result = ConstWeb.RESULT_CODE_ERROR_SESSION;
                return response;
            }

            return response;
        }

        /// <summary>
        /// トラブルシューティング情報取得を行う
        /// </summary>
        /// <returns>処理結果</returns>
        public async Task<int> GetTroubleshoot(int inverterManagerSrgKey)
        {
            // If no document paths are registered for the inverter, the result is
            // RESULT_CODE_NOT_TROUBLESHOOT with no network call; otherwise the download runs.
            int result = ConstWeb.RESULT_CODE_ERROR_DEFAULT;

            try
            {
                // The path list is built from the local database for this inverter key.
                DbRegisterPath pathList = new DbRegisterPath(inverterManagerSrgKey);
                if (pathList == null || pathList.list.Count == 0)
                {
                    result = ConstWeb.RESULT_CODE_NOT_TROUBLESHOOT;
                }
                else
                {
                    result = await GetTroubleshootHttp(inverterManagerSrgKey, pathList);
                }

                // A cancel requested during the download turns whatever result came back into
                // RESULT_CODE_CANCELED.
                IsCancel();
            }
            catch (OperationCanceledException)
            {
                result = ConstWeb.RESULT_CODE_CANCELED;
            }

            return result;
        }

        private async Task<int> GetTroubleshootHttp(int inverterManagerSrgKey, DbRegisterPath pathList)
        {
            // The whole download runs on the thread pool. Language info and view history are
            // cleared, the description rewritten, and each registered document fetched and
            // registered. Images are downloaded last, and the session is committed only if all of
            // this succeeds.
            return await Task.Run(async () =>
            {
                int result = ConstWeb.RESULT_CODE_ERROR_DEFAULT;
                Rest.RestClient restClient = new Rest.RestClient();
                string ticket = GetTicket();
                string inverterId = DbUtil.GetInverterId(inverterManagerSrgKey);

                // Validation happens before the session opens, so an invalid ticket needs no
                // cleanup.
                if (!await restClient.RestValidation(ticket, cancelToken))
                {
                    return ConstWeb.RESULT_CODE_ERROR_SESSION;
                }

                BaseDbCloud2LocalDocument db = new BaseDbCloud2LocalDocument();
                db.SetMasterInverterManagerSrgKey(inverterManagerSrgKey);
                // From here every failing path calls Cancel with this inverter's ID.
                db.Start();

                try
                {
                    // Both deletes run before any download. Either failing cancels the session and
                    // returns 25.
                    if (!db.DeleteMasterLanguageInfo(inverterManagerSrgKey))
                    {
                        LogUtil.d(LogTag, "GetTroubleshootHttp() Delete Language Error");
                        db.Cancel(inverterId, true);
                        return 25;
                    }
                    else if (!db.DeleteViewHistory(inverterManagerSrgKey))
                    {
                        LogUtil.d(LogTag, "GetTroubleshootHttp() Delete Language Error");
                        db.Cancel(inverterId, true);
                        return 25;
                    }

                    // The description update shares this session; any result other than success is
                    // returned as it stands after cancelling.
                    int functionResult = (await UpdateModelListInverterDescription(inverterManagerSrgKey, db)).result;
                    if (functionResult != ConstWeb.RESULT_CODE_SUCCEED)
                    {
                        db.Cancel(inverterId, true);
                        return functionResult;
                    }

                    TroubleshootResult restResult = new TroubleshootResult();
                    restResult.result = ConstWeb.RESULT_CODE_ERROR_DEFAULT;
                    bool parseResult = false;
                    // Image lists are gathered across all documents and downloaded only after
                    // every document is registered.
                    List<ImageList> imageListArray = new List<ImageList>();

                    // Documents are fetched one after another, and the first failed request ends
                    // the whole run with that request's result.
                    foreach (var item in pathList.list)
                    {
                        string url = item.url;
                        string baseUrl = item.base_url;

                        restResult = await restClient.RestTroubleShoot(url, cancelToken);
                        if (restResult.result != ConstWeb.RESULT_CODE_SUCCEED)
                        {
                            db.Cancel(inverterId, true);
                            return restResult.result;
                        }

                        // Checked after each document download, so a cancel stops the loop between
                        // documents.
                        IsCancel();
                        string xmlString = restResult.troubleshoot;
                        try
                        {
                            int documentType = item.documentType;
                            // The document type picks the parser and register call, and the path's
                            // base URL goes to the parser. A type matching no case keeps
                            // parseResult from before: false if it is the first document,
                            // otherwise the previous document's outcome.
                            switch (documentType)
                            {
                                case DbConstantInfo.DocumentType.DocumentTypeAlarm:  // アラーム
                                    AlarmXmlData alarmXmlData = XmlParser.AlarmParse(xmlString, baseUrl);
                                    parseResult = parseResult = XmlParser.AlarmRegister(ref db, alarmXmlData);
                                    // Only image lists with at least one file are kept for
                                    // download.
                                    if (alarmXmlData.imageList.fileList.Count > 0)
                                    {
                                        imageListArray.Add(alarmXmlData.imageList);
                                    }
                                    break;

                                case DbConstantInfo.DocumentType.DocumentTypeParameter:  // パラメータ
                                    ParamXmlData paramXmlData = XmlParser.ParamParse(xmlString, baseUrl);
                                    parseResult = XmlParser.ParamRegister(ref db, paramXmlData);
                                    if (paramXmlData.imageList.fileList.Count > 0)
                                    {
                                        imageListArray.Add(paramXmlData.imageList);
                                    }
                                    break;

                                case DbConstantInfo.DocumentType.DocumentTypeState:  // トラブルサーチ
                                    StateXmlData stateXmlData = XmlParser.StateParse(xmlString, baseUrl);
                                    parseResult = XmlParser.StateRegister(ref db, stateXmlData);
                                    if (stateXmlData.imageList.fileList.Count > 0)
                                    {
                                        imageListArray.Add(stateXmlData.imageList);
                                    }
                                    break;

                                case DbConstantInfo.DocumentType.DocumentTypeMonitor:  // モニタ
                                    MonitorXmlData monitorXmlData = XmlParser.MonitorParse(xmlString, baseUrl);
                                    parseResult = XmlParser.MonitorRegister(ref db, monitorXmlData);
                                    if (monitorXmlData.imageList.fileList.Count > 0)
                                    {
                                        imageListArray.Add(monitorXmlData.imageList);
                                    }
                                    break;
                            }

                            // A failed registration cancels the session and returns 25.
                            if (!parseResult)
                            {
                                result = 25;
                                db.Cancel(inverterId, true);
                                return result;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Parse exceptions are caught per document, logged, and map to 25
                            // after cancelling.
                            result = 25;
                            LogUtil.e(LogTag, "GetTroubleshootHttp() Exception:" + ex.Message);
                            db.Cancel(inverterId, true);
                            return result;
                        }
                    }

                    // The ticket is checked again after all documents, before any image download.
                    if (!await restClient.RestValidation(ticket, cancelToken))
                    {
                        db.Cancel(inverterId, true);
                        return ConstWeb.RESULT_CODE_ERROR_SESSION;
                    }

                    bool isSucceed = true;
                    // With no collected images isSucceed stays true, and the session commits
                    // without a download step.
                    if (imageListArray.Count > 0)
                    {
                        isSucceed = await ImageDownLoad(imageListArray);
                    }
                    if (isSucceed)
                    {
                        result = ConstWeb.RESULT_CODE_SUCCEED;
                        // Commit happens only when the images succeed. A failed download leaves
                        // result at ERROR_DEFAULT, and the block below cancels.
                        db.Finish(inverterId, true);
                    }
                    else
                    {
                        result = ConstWeb.RESULT_CODE_ERROR_DEFAULT;
                    }

                    // Can still throw after Finish, so the caller then sees RESULT_CODE_CANCELED
                    // and the block below also calls Cancel.
                    IsCancel();
                }
                catch (OperationCanceledException)
                {
                    result = ConstWeb.RESULT_CODE_CANCELED;
                }

                // Covers the image failure and cancel paths, which reach here without having
                // cancelled yet.
                if (result != ConstWeb.RESULT_CODE_SUCCEED)
                {
                    db.Cancel(inverterId, true);
                }

                return result;
            });
        }

        /// <summary>
        /// 製品情報取得を行う
        /// </summary>
        /// <param name="serialNo">製品のシリアルNo</param>
        /// <returns>処理結果</returns>
        public async Task<ProductInfoResult> GetProductInfo(string serialNo)
        {
            // Works with or without a login: an invalid stored ticket is dropped, and the service
            // URL is then fetched without one before the product request.
            ProductInfoResult response = new ProductInfoResult();

            try
            {
                Rest.RestClient restClient = new Rest.RestClient();
                
                string ticket = GetTicket();
                // A failed validation only clears the ticket here; it does not end the call with a
                // session error.
                if(!await restClient.RestValidation(ticket, cancelToken))
                {
                    ticket = null;
                }

                string locale = DriveWizard.Utils.LocaleUtil.GetLanguageSetting();

                if (string.IsNullOrEmpty(ticket))
                {
                    // With no ticket, the service URL is fetched using a null ticket. A failure
                    // returns that numeric result as a string, and success stores the URL for the
                    // request below.
                    LoginData serviceUrlData = await restClient.RestServiceURLInfo(ticket, locale, cancelToken);
                    if (serviceUrlData.result != ConstWeb.RESULT_CODE_SUCCEED)
                    {
                        response.result = serviceUrlData.result.ToString();
                        return response;
                    }
                    IPreference preference = DependencyService.Get<DependencyServices.IPreference>(DependencyFetchTarget.GlobalInstance);
                    preference.PutServiceUrl(serviceUrlData.serviceUrl);
                }

                // The ticket passed here may be null.
                response = await restClient.RestProductInfo(ticket, locale, serialNo, cancelToken);

                IsCancel();
            }
            catch (OperationCanceledException)
            {
                response.result = ConstWeb.RESULT_CODE_CANCELED.ToString();
            }
            catch (JsonReaderException)
            {
                // A JSON parse error from the response is reported with the same string as a
                // cancel.
                response.result = ConstWeb.RESULT_CODE_CANCELED.ToString();
            }
            return response;
        }

        /// <summary>
        /// ログインセッション維持確認を行う
        /// </summary>
        /// <returns>処理結果</returns>
        public async Task<int> CheckLoginSession()
        {
            int result;

            try
            {
                // Only maps ticket validation to RESULT_CODE_SUCCEED or RESULT_CODE_ERROR_SESSION;
                // nothing is stored or changed.
                Rest.RestClient restClient = new Rest.RestClient();
                string ticket = GetTicket();
                if (await restClient.RestValidation(ticket, cancelToken))
                {
                    result = ConstWeb.RESULT_CODE_SUCCEED;
                }
                else
                {
                    result = ConstWeb.RESULT_CODE_ERROR_SESSION;
                }

                IsCancel();
            }
            catch (OperationCanceledException)
            {
                result = ConstWeb.RESULT_CODE_CANCELED;
            }

            return result;
        }

        private async Task<bool> ImageDownLoad(List<ImageList> imageList)
        {
            // One DbCloud2LocalImage is reused, its path and file list reset for each entry. An
            // empty input list returns true.
            bool isSuccessed = true;
            DbCloud2LocalImage db = new DbCloud2LocalImage();
            Rest.RestClient restClient = new Rest.RestClient();

            foreach (ImageList image in imageList)
            {
                db.setPath(image.path);
                db.setFileList(image.fileList);

                // Entries with no path or no files are skipped and do not affect the result.
                if (string.IsNullOrEmpty(db.getPath()) || db.getFileList().Count <= 0)
                {
                    continue;
                }

                // The first failed download stops the loop, and false is returned without trying
                // the remaining lists.
                isSuccessed = await restClient.RestTroubleShootImageHttp(db, cancelToken);

                if (!isSuccessed)
                {
                    break;
                }
            }
            return isSuccessed;
        }
        private static string GetTicket()
        {
            // Read from preferences on every call, so a ticket stored or cleared by Login or
            // Logout takes effect at once.
            IPreference preference = DependencyService.Get<DependencyServices.IPreference>(DependencyFetchTarget.GlobalInstance);
            return preference.GetTicket();
        }

        private static string GetServiceUrl()
        {
            // Read on every call, in the same way, so a URL stored during Login is visible to
            // GetModelListCommon in the same flow.
            IPreference preference = DependencyService.Get<DependencyServices.IPreference>(DependencyFetchTarget.GlobalInstance);
            return preference.GetServiceUrl();
        }

        public static bool Cancel()
        {
            // Returns false only when no WebControl has been constructed yet. Otherwise the shared
            // source is cancelled and true is returned.
            bool result = false;
            if (cancelToken != null)
            {
                cancelToken.Cancel();
                result = true;
            }
            return result;
        }

        private void IsCancel()
        {
            if (cancelToken != null)
            {
                // Throws OperationCanceledException once Cancel() has run. The catch blocks of the
                // calling methods turn it into RESULT_CODE_CANCELED.
                cancelToken.Token.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// アップデート確認
        /// 受信したXMLを解析し、アップデートがある場合DBの更新を行う
        /// </summary>
        public async Task<int> GetProductVersion()
        {
            // Manual update check; GetVersion picks the version to send from the saved update
            // status.
            ModelListData result = await GetVersion();
            return result.result;
        }

        public async Task<int> GetProductVersionForAutoUpdate()
        {
            // Automatic check; the current list version is always sent, whatever the saved status.
            ModelListData result = await GetVersion(true);
            return result.result;
        }

        private async Task<ModelListData> GetVersion(bool isAutoUpdate = false)
        {
            // Validates the ticket and requests the model list for the stored area and a chosen
            // version. On success or forced update it registers the list, commits after a second
            // validation, refreshes the app's inverter list, and saves the update status as true.
            ModelListData response = new ModelListData();
            Rest.RestClient restClient = new Rest.RestClient();
            // Created before validation, but its session starts only inside the try, so the early
            // session-error return needs no Cancel.
            DbCloud2LocalModelList db = new DbCloud2LocalModelList();

            string ticket = GetTicket();
            if (!await restClient.RestValidation(ticket, cancelToken))
            {
                response.result = ConstWeb.RESULT_CODE_ERROR_SESSION;
                return response;
            }

            try
            {
                db.Start();

                long version;
                if (!isAutoUpdate)
                {
                    // For the manual check, a saved update status that loads as true sends the
                    // previous version instead of the current one.
                    if (!DbUpdateStatus.Load())
                    {
                        version = DbCloud2LocalModelList.GetVersion();
                    }
                    else
                    {
                        version = DbCloud2LocalModelList.GetPreVersion();
                    }
                }
                else
                {
                    version = DbCloud2LocalModelList.GetVersion();
                }

                string areaCode = DbCloud2LocalModelList.GetAreaCode();

                response = await restClient.RestModelList(ticket, areaCode, version, cancelToken);

                // This code is handled before the switch. It cancels the session and saves the
                // update status as false.
                if (ConstWeb.RESULT_CODE_ERROR_UPDATE == response.result)
                {
                    // ダウンロード済みマークを外す
                    db.Cancel();
                    DbUpdateStatus.save(false);
                    return response; // モデル一覧更新失敗
                }

                switch (response.result)
                {
                    case ConstWeb.RESULT_CODE_SUCCEED:  // モデル一覧取得処理が成功
                    case ConstWeb.RESULT_CODE_FORCED_UPDATE:  // メンテナンス用モデル切替
                        if (response.result == ConstWeb.RESULT_CODE_FORCED_UPDATE)
                        {
                            // A forced update first removes data for a different area. Failure
                            // cancels and returns 25.
                            if (!DbCloud2LocalModelList.IsInternalDbDeleteDifferentArea())
                            {
                                response.result = 25;
                                db.Cancel();
                                return response;
                            }
                            response.result = ConstWeb.RESULT_CODE_SUCCEED;
                        }

                        ModelListXmlData modelListXmlData = XmlParser.ModelListParse(response.modelList);
                        // A false result from registration cancels the session and returns 25.
                        if (!XmlParser.ModelListRegister(ref db, modelListXmlData))
                        {
                            response.result = 25;
                            db.Cancel();
                            return response;
                        }
                        response.result = ConstWeb.RESULT_CODE_SUCCEED;
                        break;
                    case ConstWeb.RESULT_CODE_SET_FILE_GET_STOP:  // 全データ取得済み校正チェック可能
                    case ConstWeb.RESULT_CODE_SET_ERROR_GET_STOP:  // 全データ取得済み校正チェック不可
                    case ConstWeb.RESULT_CODE_NOT_UPDATE_FILE:  // 全モデルがアップデート済み
                    // Any other code is an error: nothing is committed either.
                    default:
                        db.Cancel();
                        return response; // 端末側のモデル一覧が最新 or DL済みで取得中止
                }

                // A ticket that expired during the download discards the registered list instead
                // of committing it.
                if (!await restClient.RestValidation(ticket, cancelToken))
                {
                    response.result = ConstWeb.RESULT_CODE_ERROR_SESSION;
                    db.Cancel();
                    return response;
                }
                else
                {
                    db.Finish();
                }

                Application.ApplicationInformation appliInfo = Application.ApplicationInformation.GetInstance();
                // The inverter list is refreshed only after the commit, so it reflects the new
                // model list.
                appliInfo.UpdateInverterList(true);

                response.result = ConstWeb.RESULT_CODE_SUCCEED;
                DbUpdateStatus.save(true);
                // A cancel requested by now throws after the commit. The catch then reports
                // RESULT_CODE_CANCELED and calls Cancel.
                IsCancel();
            }
            catch (OperationCanceledException)
            {
                response.result = ConstWeb.RESULT_CODE_CANCELED;
                db.Cancel();
            }

            return response;
        }

        /// <summary>
        /// バックアップ一覧取得を行う
        /// </summary>
        /// <returns>処理結果</returns>
        public async Task<BackupListRersult> GetBackupList()
        {
            // The backup methods below share one pattern: validate the stored ticket, then return
            // the REST result object. Codes set here are written with plain ToString().
            BackupListRersult response = new BackupListRersult();
            Rest.RestClient restClient = new Rest.RestClient();
            string ticket = GetTicket();

            try
            {
                if (!await restClient.RestValidation(ticket, cancelToken))
                {
                    // An invalid ticket returns ERROR_SESSION as a string without calling the
                    // backup endpoint.
                    response.result = ConstWeb.RESULT_CODE_ERROR_SESSION.ToString();
                    LogUtil.d(LogTag, "GetBackupList Error Session:" + response.result);
                    return response;
                }

                // The server's response object replaces the local one, so its result string is
                // returned as received.
                response = await restClient.RestBackupList(ticket, cancelToken);

                IsCancel();
            }
            catch (OperationCanceledException)
            {
                response.result = ConstWeb.RESULT_CODE_CANCELED.ToString();
            }
            return response;
        }

        /// <summary>
        /// バックアップ一覧詳細取得を行う
        /// </summary>
        /// <param name="backupIdCloud">クラウド側のID</param>
        /// <param name="backupIdLocal">端末側のID</param>
        /// <returns>処理結果</returns>
        public async Task<BackupDetailResult> GetBackupDetail(string backupIdCloud, string backupIdLocal)
        {
            // Same validate-then-request pattern, passing both the cloud and the local backup IDs.
            BackupDetailResult response = new BackupDetailResult();
            Rest.RestClient restClient = new Rest.RestClient();
            string ticket = GetTicket();

            try
            {
                if (!await restClient.RestValidation(ticket, cancelToken))
                {
                    response.result = ConstWeb.RESULT_CODE_ERROR_SESSION.ToString();
                    LogUtil.d(LogTag, "GetBackupDetail Error Session:" + response.result);
                    return response;
                }

                response = await restClient.RestBackupDetail(ticket, backupIdCloud, backupIdLocal, cancelToken);

                IsCancel();
            }
            catch (OperationCanceledException)
            {
                response.result = ConstWeb.RESULT_CODE_CANCELED.ToString();
            }
            return response;
        }

        /// <summary>
        /// バックアップ情報削除を行う
        /// </summary>
        /// <param name="backupIdCloud">クラウド側のID</param>
        /// <returns>処理結果</returns>
        public async Task<BackupResult> DeleteBackup(string backupIdCloud)
        {
            // Same pattern; the delete is requested only after the ticket passes validation.
            BackupResult response = new BackupResult();
            Rest.RestClient restClient = new Rest.RestClient();
            string ticket = GetTicket();

            try
            {
                if (!await restClient.RestValidation(ticket, cancelToken))
                {
                    response.result = ConstWeb.RESULT_CODE_ERROR_SESSION.ToString();
                    LogUtil.d(LogTag, "DeleteBackup Error Session:" + response.result);
                    return response;
                }

                response = await restClient.RestDeleteBackup(ticket, backupIdCloud, cancelToken);

                IsCancel();
            }
            catch (OperationCanceledException)
            {
                response.result = ConstWeb.RESULT_CODE_CANCELED.ToString();
            }
            return response;
        }

        /// <summary>
        /// バックアップ管理コメント編集を行う
        /// </summary>
        /// <param name="backupIdCloud">クラウド側のID</param>
        /// <returns>処理結果</returns>
        public async Task<BackupResult> EditBackupComment(string backupIdCloud, string comment)
        {
            // Same pattern; the comment is sent as given for the cloud backup ID.
            BackupResult response = new BackupResult();
            Rest.RestClient restClient = new Rest.RestClient();
            string ticket = GetTicket();

            try
            {
                if (!await restClient.RestValidation(ticket, cancelToken))
                {
                    response.result = ConstWeb.RESULT_CODE_ERROR_SESSION.ToString();
                    LogUtil.d(LogTag, "EditBackupComment Error Session:" + response.result);
                    return response;
                }

                response = await restClient.RestEditBackupComment(ticket, backupIdCloud, comment, cancelToken);

                IsCancel();
            }
            catch (OperationCanceledException)
            {
                response.result = ConstWeb.RESULT_CODE_CANCELED.ToString();
            }
            return response;
        }

        /// <summary>
        /// バックアップ情報登録を行う
        /// </summary>
        /// <param name="list_detail_info">端末側のID</param>
        /// <returns>処理結果</returns>
        public async Task<BackupResult> RegistBackup(string language, string backup_id, string update_date, string product_id, string product_type,
                                                    string product_name, string product_nickname, string serial_no, string soft_version, string capacity,
                                                    string control_mode, string initialize_mode, string comment, List<BackupDetailData> list_detail_info, string backup_param)
        {
            // Same pattern. All backup fields and the detail list are passed through unchanged to
            // the REST call.
            BackupResult response = new BackupResult();
            Rest.RestClient restClient = new Rest.RestClient();
            string ticket = GetTicket();

            try
            {
                if (!await restClient.RestValidation(ticket, cancelToken))
                {
                    response.result = ConstWeb.RESULT_CODE_ERROR_SESSION.ToString();
                    LogUtil.d(LogTag, "RegistBackup Error Session:" + response.result);
                    return response;
                }

                response = await restClient.RestRegistBackup(ticket,
                                                            language, backup_id, update_date, product_id, product_type, product_name, product_nickname,
                                                            serial_no, soft_version, capacity, control_mode, initialize_mode, comment, list_detail_info, backup_param, cancelToken);

                IsCancel();
            }
            catch (OperationCanceledException)
            {
                response.result = ConstWeb.RESULT_CODE_CANCELED.ToString();
            }
            return response;
        }


        /// <summary>
        /// 操作履歴アップロードを行う
        /// </summary>
        /// <returns>処理結果</returns>
        public async Task<BackupResult> UploadOperationHistory()
        {
            // Uploads the operation history and deletes the local history file only when the
            // upload reports success.
            BackupResult response = new BackupResult();
            Rest.RestClient restClient = new Rest.RestClient();
            string ticket = GetTicket();

            try
            {
                if (!await restClient.RestValidation(ticket, cancelToken))
                {
                    response.result = ConstWeb.RESULT_CODE_ERROR_SESSION.ToString();
                    LogUtil.d(LogTag, "UploadOperationHistory() Error Session:" + response.result);
                    return response;
                }

                var result = await restClient.RestUploadOperationHistory(ticket, cancelToken);
                // Only the result string is copied from the upload response into the returned
                // BackupResult.
                response.result = result.result;
                // The success code is formatted to three digits before comparing, so a code of 0
                // must come back as "000". Any other string keeps the local history file.
                if (result.result.Equals(ConstWeb.RESULT_CODE_SUCCEED.ToString("000")))
                {
                    OperationHistoryLogUtil.DeleteOperationHistoryFile();
                    LogUtil.d(LogTag, "UploadOperationHistory() Upload succeed and delete log file");
                }

                IsCancel();
            }   
            catch (OperationCanceledException)
            {
                response.result = ConstWeb.RESULT_CODE_CANCELED.ToString();
            }

            return response;
        }
    }
}
