/*
 * Wraps each REST call the app makes to its cloud service in an async method that builds a URL,
 * creates an HttpClient, sends one request and turns the reply into a result object with an error
 * code. Login and the service-URL lookup use fixed hosts from WebControlDefine. The model list,
 * product, backup and operation-history calls instead read the service URL stored through
 * IPreference, strip its scheme with SubStringServiceUrl and rebuild it with UriBuilder, and they
 * return an error without sending anything if no URL is stored. When a ticket is given,
 * CreateHttpClient sends it as a cookie scoped to the request host. Most methods preset a
 * network-error code, overwrite it only on a successful reply, and dispose their client in
 * finally, so the exceptions they catch come back as error codes rather than being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using DriveWizard.Component.Database;
using DriveWizard.Component.IO.WebControl.WebControlData;
using DriveWizard.DependencyServices;
using DriveWizard.Utils;
using Xamarin.Forms;
using DriveWizard.Component.IO.WebControl.Rest.ResultData;
using DriveWizard.Component.IO.WebControl.Rest.RequestData;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Net.Http.Headers;

namespace DriveWizard.Component.IO.WebControl.Rest
{
    /// <summary>
    /// Rest通信クラス
    /// </summary>
    /// <remarks>
    /// Rest通信を制御するクラス。
    /// </remarks>
    class RestClient
    {

        #region 定数

        /// <summary>
        /// ログタグ
        /// </summary>
        private const string LogTag = "RestClient";

        /// <summary>
        /// ログインAPIパス
        /// </summary>
        private const string LoginMethod = "json/authenticate";

        /// <summary>
        /// トークン有効性チェック
        /// </summary>
        private const string ValidationMethod = "identity/isTokenValid";

        /// <summary>
        /// 機能モデル一覧情報取得API 
        /// </summary>
        private const string ModelListMethod = "models/{0}/{1}";

        /// <summary>
        /// 最新版サービスURL情報取得API
        /// </summary>
        private const string ServiceUrlInfoMethod = "services/{0}";

        /// <summary>
        /// 自社商品参照API(ログインユーザが所属する組織情報に紐づく商品情報を参照)
        /// </summary>
        private const string ProductInfoMethod = "products/{0}/{1}";

        /// <summary>
        /// 商品公開情報参照API(型式、機種ごとの公開された商品情報を参照（認証不要）)
        /// </summary>
        private const string ProductPublicInfoMethod = "products/public/{0}/{1}";

        /// <summary>
        /// 認証バックアップ、なし一覧情報取得API 
        /// </summary>
        private const string BackupListMethod = "backups/search";

        /// <summary>
        /// 認証バックアップ、なし詳細情報取得API 
        /// </summary>
        private const string BackupDetailMethod = "backups/{0}";

        /// <summary>
        /// 認証バックアップ、なし削除API
        /// </summary>
        private const string DeleteBackupMethod = "backups/{0}";

        /// <summary>
        /// 認証バックアップ、なしコメント変更API
        /// </summary>
        private const string ChangeBackupComment = "backups/{0}";

        /// <summary>
        /// 認証バックアップ、なし登録API
        /// </summary>
        private const string UploadBackupMethod = "backups/";

        /// <summary>
        /// 操作履歴登録API
        /// </summary>
        private const string OperationHistoryMethod = "histories/operations/";

        /// <summary>
        /// Connect Timer
        /// </summary>
        private const int ConnectTimer = 60 * 1000;//ms
        
        /// <summary>
        /// Read Timer
        /// </summary>
        private const int ReadTimer = 60 * 1000;//ms

        /// <summary>
        /// Rest Timer
        /// </summary>
        private const int RestTimer = 120 * 1000;//ms

        /// <summary>
        /// RestModelList searches the returned model list text for this tag, and the area name is
        /// the text between it and ModelListAreaEndTag. For
        /// "&lt;userregion&gt;EU&lt;/userregion&gt;" the tag is 12 characters long, so reading
        /// starts 12 characters after the tag's position and stops at the end tag, which gives
        /// "EU".
        /// </summary>
        public const string ModelListAreaStartTag = "<userregion>";

        /// <summary>
        /// Its position marks where the area substring ends. If it is missing, IndexOf returns -1
        /// and RestModelList skips the area comparison.
        /// </summary>
        public const string ModelListAreaEndTag = "</userregion>";

        /// <summary>
        /// Sent as the area path segment when the caller passes a null or empty area, so the path
        /// always has two segments, e.g. "models/-/5". The area check then expects "-" between the
        /// tags in the response.
        /// </summary>
        public const string DummyArea = "-";

        /// <summary>
        /// Token Valid Result
        /// </summary>
        private const string TokenValidResult = "boolean=true\r\n";
        #endregion 定数

        #region メソッド

        #region Login

        #region RestLogin
        /// <summary>
        /// RestLogin
        /// </summary>
        /// <param name="loginData">transmission data</param>
        /// <param name="cancelToken">cancel token</param> 
        /// <returns>LoginData</returns>
        public async Task<LoginData> RestLogin(LoginData loginData, CancellationTokenSource cancelToken)
        {
            LogUtil.d(LogTag, "RestLogin() [START]");
            // A fresh result object is returned on every path, including the early failures, so
            // the caller never receives null from this method.
            LoginData resultData = new LoginData();
            HttpClient httpClient = null;
            try
            {
                // The network-error code is preset so that any path that does not reach the
                // success branch, including an exception type caught below, reports ErrNetWork.
                resultData.result = (int)Define.WebControlError.ErrNetWork;

                // RestAPIのURL作成
                UriBuilder uri = new UriBuilder(WebControlDefine.HttpScheme, WebControlDefine.IxbezaSsoUrlHost);
                uri.Path = LoginMethod;
                // UriBuilder.ToString produces the full scheme, host and path string used for the
                // request. The same Uri also goes to CreateHttpClient.
                string restUrl = uri.ToString();

                // RestAPI実行
                httpClient = CreateHttpClient(uri.Uri, null, RestTimer);
                // The account and password travel as request headers, not in the body. The client
                // is new to this call, so these default headers apply only to this login request
                // and are discarded on dispose.
                httpClient.DefaultRequestHeaders.Add("X-OpenAM-Username", loginData.account);
                httpClient.DefaultRequestHeaders.Add("X-OpenAM-Password", loginData.password);
                
                HttpContent emptyData = new StringContent("application/json");

                // Cancelling cancelToken, or reaching the RestTimer limit of 120,000 ms set on the
                // client, makes this await throw TaskCanceledException, which is caught below.
                HttpResponseMessage response = await httpClient.PostAsync(restUrl, emptyData, cancelToken.Token);
                LogUtil.d(LogTag, "RestLogin() StatusCode:" + (int)response.StatusCode);
                // Only a 2xx status leads to parsing the body. Any other status keeps ErrNetWork,
                // whatever the body says.
                if (response.IsSuccessStatusCode)
                {
                    string body = await response.Content.ReadAsStringAsync();
                    // Newtonsoft maps the JSON onto LoginResult. If the JSON has no tokenId
                    // member, the property stays null, and that case is handled just below.
                    LoginResult ret = JsonConvert.DeserializeObject<LoginResult>(body);
                    string ticket = ret.tokenId;
                    // Only the presence of the ticket is logged, never its value.
                    LogUtil.d(LogTag, "RestLogin() Ticket received:" + (ticket != null));
                    resultData.ticket = ticket;
                    // Success depends on whether a token arrived, not on the HTTP status alone. A
                    // 2xx reply without tokenId maps to ErrNotExistYssoAccount instead of a
                    // network error.
                    if (ticket != null)
                    {
                        resultData.result = (int)Define.WebControlError.SUCCESS; // 0
                    }
                    else
                    {
                        resultData.result = (int)Define.WebControlError.ErrNotExistYssoAccount;
                    }
                }
                else
                {
                    resultData.result = (int)Define.WebControlError.ErrNetWork;
                }
            }
            catch (TaskCanceledException e)
            {
                // Both a user cancel through cancelToken and a client timeout arrive here and are
                // reported the same way, as a network error.
                resultData.result = (int)Define.WebControlError.ErrNetWork;
                /* NOP */
            }
            catch (HttpRequestException e)
            {
                // Connection-level failures such as DNS or socket errors surface as
                // HttpRequestException. Only the message is logged.
                LogUtil.d(LogTag, "RestLogin() HttpRequestException " + e.Message);
                resultData.result = (int)Define.WebControlError.ErrNetWork;
            }
            finally
            {
                // httpClient is still null if an exception is thrown before it is created, so the
                // check guards the Dispose call in every exit path.
                if (httpClient != null)
                {
                    httpClient.Dispose();
                }
            }
            LogUtil.d(LogTag, "RestLogin() [END]:");
            // Exception types other than the two caught above, such as a JSON parse failure,
            // propagate to the caller after finally has disposed the client.
            return resultData;
        }

        #endregion RestLogin

        #region RestServiceURLInfo

        /// <summary>
        /// RestServiceURLInfo
        /// </summary>
        /// <param name="ticket">transmission data</param>
        /// <param name="language">language</param>
        /// <param name="cancelToken">cancel token</param> 
        /// <returns>LoginData</returns>
        public async Task<LoginData> RestServiceURLInfo(string ticket, string language, CancellationTokenSource cancelToken)
        {
            // Looks up the service URL for a language. The other data methods read a service URL
            // from IPreference; this method only returns the value and does not store it.
            LogUtil.d(LogTag, "restServiceURLInfo() [START]");
            LoginData resultData = new LoginData();
            HttpClient httpClient = null;
            try
            {
                // Preset so that an exit through an exception reports a network error.
                resultData.result = (int)Define.WebControlError.ErrNetWork;
                // RestApiのURL作成
                UriBuilder uri = new UriBuilder(WebControlDefine.HttpScheme, WebControlDefine.IxbezaCloudServiceUrl);
                // The language becomes the only path segment. For example, "ja" produces the path
                // "services/ja".
                uri.Path = string.Format(ServiceUrlInfoMethod, language);
                string restUrl = uri.ToString();

                // RestApi実行
                httpClient = CreateHttpClient(uri.Uri, ticket);
                // The client here comes from the two-argument overload, which passes a timeout of
                // 0, so HttpClient keeps its default timeout rather than RestTimer.
                HttpResponseMessage response =
                    await httpClient.GetAsync(restUrl, cancelToken.Token);
                LogUtil.d(LogTag, "restServiceURLInfo() StatusCode:" + (int)response.StatusCode);
                if (response.IsSuccessStatusCode)
                {
                    string body = await response.Content.ReadAsStringAsync();
                    ServiceUrlResult ret = JsonConvert.DeserializeObject<ServiceUrlResult>(body);
                    string serviceUrl = ret.url;
                    // The code is parsed from the JSON "result" string with int.Parse. A missing
                    // or non-numeric value throws, and that exception is not among those caught
                    // here.
                    resultData.result = int.Parse(ret.result);
                    resultData.serviceUrl = serviceUrl;
                }
                else
                {
                    resultData.result = (int)Define.WebControlError.ErrNetWork;
                }
            }
            catch (TaskCanceledException e)
            {
                // Covers cancellation through cancelToken and the default client timeout.
                resultData.result = (int)Define.WebControlError.ErrNetWork;
                /* NOP */
            }
            catch (HttpRequestException e)
            {
                LogUtil.d(LogTag, "restServiceURLInfo() HttpRequestException " + e.Message);
                resultData.result = (int)Define.WebControlError.ErrNetWork;
            }
            finally
            {
                // The client may still be null if URL building threw, so disposal is guarded.
                if (httpClient != null)
                {
                    httpClient.Dispose();
                }
            }

            LogUtil.d(LogTag, "restServiceURLInfo() [END]");
            return resultData;
        }

        #endregion RestServiceURLInfo

        #endregion Login

        #region ModelList

        #region RestModelList

        /// <summary>
        /// RestModelList
        /// </summary>
        /// <param name="ticket">transmission data</param>
        /// <param name="area">area</param>
        /// <param name="version">version</param>
        /// <param name="cancelToken">cancel token</param> 
        /// <returns>ModelListData</returns>
        public async Task<ModelListData> RestModelList(string ticket, string area, long version, CancellationTokenSource cancelToken)
        {
            // Fetches the model list for an area and version, then checks that the area embedded
            // in the returned text matches the one requested.
            LogUtil.d(LogTag, "RestModelList()  [START]");
            ModelListData resultData = new ModelListData();
            HttpClient httpClient = null;
            try
            {
                // Preset so that the early return when no service URL is stored, and every caught
                // failure, report ErrNetWork.
                resultData.result = (int)Define.WebControlError.ErrNetWork;
                IPreference pref = DependencyService.Get<IPreference>();
                string serviceUrl = pref.GetServiceUrl();
                // With no stored service URL, the method returns before creating a client, and
                // finally sees a null httpClient.
                if (string.IsNullOrWhiteSpace(serviceUrl))
                {
                    return resultData;
                }
                serviceUrl = SubStringServiceUrl(serviceUrl, WebControlDefine.HttpScheme);
                // IsNullOrEmpty is used here, so a whitespace-only area is kept and sent as it is.
                if(string.IsNullOrEmpty(area))
                {
                    area = DummyArea;
                }
                UriBuilder uri = new UriBuilder(WebControlDefine.HttpScheme, serviceUrl);
                // For an empty area and version 5, the path is "models/-/5". The version is
                // written with long.ToString.
                uri.Path = string.Format(ModelListMethod, area, version.ToString());
                string restUrl = uri.ToString();
                // The two-argument overload applies no timeout override, so the HttpClient default
                // timeout applies.
                httpClient = CreateHttpClient(uri.Uri, ticket);

                HttpResponseMessage response =
                    await httpClient.GetAsync(restUrl, cancelToken.Token);
                LogUtil.d(LogTag, "RestModelList()  StatusCode:" + (int)response.StatusCode);
                if (response.IsSuccessStatusCode)
                {
                    string body = await response.Content.ReadAsStringAsync();
                    ModelListResult ret = JsonConvert.DeserializeObject<ModelListResult>(body);
                    // The server's code becomes the result. Only a code equal to SUCCESS leads to
                    // the area check below.
                    resultData.result = int.Parse(ret.result);
                    if (resultData.result == (int)Define.WebControlError.SUCCESS)
                    {
                        string modelList = ret.modellist;
                        // The raw list is assigned before validation, so the caller receives the
                        // text even when the result is later changed to an error code.
                        resultData.modelList = modelList;
                        // A list without the start tag is reported as ErrNetWork. If the JSON had
                        // no modellist member, modelList is null and IndexOf throws, and only
                        // HttpRequestException is caught in this method.
                        if (-1 == modelList.IndexOf(ModelListAreaStartTag))
                        {
                            resultData.result = (int)Define.WebControlError.ErrNetWork;
                        }
                        else
                        {
                            // The start index points just past the tag. For a tag found at
                            // position 0, it is 12.
                            int areaStartIndex = modelList.IndexOf(ModelListAreaStartTag) + ModelListAreaStartTag.Length;
                            int areaEndIndex = modelList.IndexOf(ModelListAreaEndTag);

                            // When the end tag is absent, areaEndIndex is -1, the comparison is
                            // skipped, and the result stays SUCCESS.
                            if (0 < areaStartIndex && 0 < areaEndIndex)
                            {
                                //modelListにある地域
                                String responseArea = modelList.Substring(areaStartIndex, areaEndIndex - areaStartIndex);
                                // The comparison is exact and case-sensitive. A request for "EU"
                                // against a response holding "eu" yields
                                // ErrFunctionModelAreaInvalid.
                                if(!area.Equals(responseArea))
                                {
                                    resultData.result = (int)Define.WebControlError.ErrFunctionModelAreaInvalid;
                                }
                            }
                        }
                    }
                }
                else
                {
                    resultData.result = (int)Define.WebControlError.ErrNetWork;
                }
            }
            catch (HttpRequestException e)
            {
                // Only HttpRequestException is caught here. A cancellation or timeout reaches the
                // caller as TaskCanceledException after finally has disposed the client.
                LogUtil.d(LogTag, "RestModelList() HttpRequestException " + e.Message);
                resultData.result = (int)Define.WebControlError.ErrNetWork;
            }
            finally
            {
                if (httpClient != null)
                {
                    httpClient.Dispose();
                }
            }

            LogUtil.d(LogTag, "RestModelList()  [END]");
            return resultData;
        }

        #endregion RestModelList

        #endregion ModelList

        #region validation

        #region RestValidation


        /// <summary>
        /// Posts the ticket cookie to the validation endpoint on the session host and returns true
        /// only if the reply body is exactly TokenValidResult. A non-2xx status, any other body or
        /// an HttpRequestException gives false. Cancellation is not caught and propagates.
        /// </summary>
        public async Task<bool> RestValidation(string ticket, CancellationTokenSource cancelToken)
        {
            LogUtil.d(LogTag, "RestValidation()  [START]");
            // The default is false, so every path except an exact body match reports the token as
            // invalid.
            bool result = false;
            HttpClient httpClient = null;
            try
            {
                // This uses the session host constant, not the login host used by RestLogin.
                UriBuilder uri = new UriBuilder(WebControlDefine.HttpScheme, WebControlDefine.IxbezaSsoUrlHostSession);
                uri.Path = ValidationMethod;
                string restUrl = uri.ToString();

                // RestAPI実行
                httpClient = CreateHttpClient(uri.Uri, ticket);

                HttpContent emptyData = new StringContent("application/json");

                HttpResponseMessage response = await httpClient.PostAsync(restUrl, emptyData, cancelToken.Token);
                LogUtil.d(LogTag, "RestValidation()  StatusCode:" + (int)response.StatusCode);
                if (response.IsSuccessStatusCode)
                {
                    string body = await response.Content.ReadAsStringAsync();
                    // The comparison is ordinal and includes the trailing carriage return and line
                    // feed, so a body of "boolean=true" without them yields false.
                    result = body.Equals(TokenValidResult);
                }
            }
            catch (HttpRequestException e)
            {
                LogUtil.d(LogTag, "RestValidation() HttpRequestException " + e.Message);
                result = false;
            }
            finally
            {
                if (httpClient != null)
                {
                    httpClient.Dispose();
                }
            }
            LogUtil.d(LogTag, "RestValidation()  [END]");
            return result;
        }

        #endregion RestValidation

        #endregion validation

        #region TroubleShoot

        #region RestTroubleShoot

        /// <summary>
        /// RestTroubleShoot
        /// </summary>
        /// <param name="url">transmission data</param>
        /// <param name="cancelToken">cancel token</param> 
        /// <returns>TroubleshootResult</returns>
        public async Task<TroubleshootResult> RestTroubleShoot(string url, CancellationTokenSource cancelToken)
        {
            // Downloads troubleshooting text from a caller-supplied URL. The ticket comes from
            // preferences, not from a parameter.
            LogUtil.d(LogTag, "RestTroubleShoot() [START]");
            TroubleshootResult resultData = new TroubleshootResult();
            HttpClient httpClient = null;
            try
            {
                resultData.result = (int)Define.WebControlError.ErrNetWork;
                // An empty stored ticket makes CreateHttpClient return a plain client, so the
                // request goes out without a cookie.
                string ticket = Xamarin.Forms.DependencyService.Get<IPreference>().GetTicket();

                // The Uri built here only scopes the ticket cookie to the URL's host. The request
                // itself uses the url string.
                UriBuilder uri = new UriBuilder(url);
                httpClient = CreateHttpClient(uri.Uri, ticket);
                // The current language setting is sent as a custom "language" header on this
                // client.
                httpClient.DefaultRequestHeaders.Add("language", LocaleUtil.GetLanguageSetting());
                HttpResponseMessage response = await httpClient.GetAsync(url, cancelToken.Token);
                LogUtil.d(LogTag, "RestTroubleShoot() CreateHttpClient:" + (int)response.StatusCode);
                if (response.IsSuccessStatusCode)
                {
                    // The body is returned as raw text, with no JSON parsing.
                    String troubleshoot = await response.Content.ReadAsStringAsync();

                    resultData.result = (int)Define.WebControlError.SUCCESS;
                    resultData.troubleshoot = troubleshoot;
                }
                else
                {
                    // A 404 is reported as ErrDataNoneCloud so that it can be told apart from
                    // other failures, which all map to ErrNetWork.
                    if (HttpStatusCode.NotFound == response.StatusCode)
                    {
                        resultData.result = (int)Define.WebControlError.ErrDataNoneCloud;
                    }
                    else
                    {
                        resultData.result = (int)Define.WebControlError.ErrNetWork;
                    }
                }
            }
            catch (HttpRequestException e)
            {
                // Cancellation is not caught in this method and propagates after disposal.
                LogUtil.d(LogTag, "RestTroubleShoot() HttpRequestException " + e.Message);
                resultData.result = (int)Define.WebControlError.ErrNetWork;
            }
            finally
            {
                if (httpClient != null)
                {
                    httpClient.Dispose();
                }

            }
            LogUtil.d(LogTag, "RestTroubleShoot() [END]");
            return resultData;
        }

        #endregion RestTroubleShoot

        #region RestTroubleShootImageHttp

        /// <summary>
        /// RestTroubleShootImage
        /// </summary>
        /// <param name="data">transmission data</param>
        /// <param name="cancelToken">cancel token</param>
        /// <returns>bool</returns>
        public async Task<bool> RestTroubleShootImageHttp(DbCloud2LocalImage data, CancellationTokenSource cancelToken)
        {
            // Fetches every file in data's list from a common base path and saves each one
            // locally. The result is true only if every request returned 2xx and nothing was
            // thrown.
            LogUtil.d(LogTag, "RestTroubleShootImageHttp() [START]");
            // The result starts true, and any failure sets it to false for good while the loop
            // goes on with the remaining files.
            bool ret = true;
            HttpClient httpClient = null;
            try
            {
                // The ticket and language are read once, outside the loop, and reused for every
                // file.
                IPreference pref = DependencyService.Get<IPreference>();
                string ticket = pref.GetTicket();
                String language = LocaleUtil.GetLanguageSetting();
                String baseUrl = data.getPath();
                // Ensures exactly one separator between the base and the file name. For example,
                // ".../img" and "a.png" become ".../img/a.png"; a base already ending in "/" is
                // left as it is.
                if (!baseUrl.EndsWith("/"))
                {
                    baseUrl += "/";
                }
                // An empty file list sends no request and returns true.
                foreach (String fileName in data.getFileList())
                {
                    String url = baseUrl + fileName;
                    UriBuilder uri = new UriBuilder(url);
                    // A new client with the RestTimer limit of 120,000 ms is created for each
                    // file.
                    httpClient = CreateHttpClient(uri.Uri, ticket, RestTimer);
                    httpClient.DefaultRequestHeaders.Add("language", language);
                    // ResponseContentRead buffers the whole body before GetAsync completes, so the
                    // stream read below comes from memory.
                    HttpResponseMessage response = await httpClient.GetAsync(url, HttpCompletionOption.ResponseContentRead, cancelToken.Token);
                    LogUtil.d(LogTag, "RestTroubleShootImageHttp() StatusCode:" + (int)response.StatusCode);
                    if (response.IsSuccessStatusCode)
                    {
                        Stream imgStream = await response.Content.ReadAsStreamAsync();
                        // The image is stored under its own file name, and the base path is
                        // dropped.
                        FileControlUtil.SaveTroubleShootImage(fileName, imgStream);
                    }
                    else
                    {
                        // A failed file is simply not saved.
                        ret = false;
                    }
                }
            }
            catch (TaskCanceledException e)
            {
                // Cancellation or a timeout stops the whole loop. Files saved before that point
                // stay on disk.
                LogUtil.d(LogTag, "RestTroubleShootImageHttp Exception:" + e.Message);
                ret = false;
            }
            catch (HttpRequestException e)
            {
                LogUtil.d(LogTag, "RestTroubleShootImageHttp() HttpRequestException " + e.Message);
                ret = false;
            }
            finally
            {
                if (httpClient != null)
                {
                    httpClient.Dispose();
                }
            }
            LogUtil.d(LogTag, "RestTroubleShootImageHttp() [END]");
            return ret;
        }

        #endregion RestTroubleShootImageHttp

        #endregion TroubleShoot

        #region ProductInfo

        #region RestProductInfo

        /// <summary>
        /// RestProductInfo
        /// </summary>
        /// <param name="ticket">Ticket情報</param>
        /// <param name="language">language情報</param>
        /// <param name="serialNo">serialNo情報</param>
        /// <param name="cancelToken">cancel token</param> 
        /// <returns>ProductInfoResult</returns>
        public async Task<ProductInfoResult> RestProductInfo(string ticket, string language, string serialNo, CancellationTokenSource cancelToken)
        {
            // Fetches product details by serial number, using the authenticated endpoint when a
            // ticket is given and the public one otherwise.
            LogUtil.d(LogTag, "RestProductInfo() [START]");
            ProductInfoResult resultData = new ProductInfoResult();
            // This result type holds its code as a string, so the enum value is converted with
            // ToString on every path.
            resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
            HttpClient httpClient = null;
            try
            {
                IPreference pref = DependencyService.Get<IPreference>();
                string serviceUrl = pref.GetServiceUrl();
                if (string.IsNullOrWhiteSpace(serviceUrl))
                {
                    return resultData;
                }
                serviceUrl = SubStringServiceUrl(serviceUrl, WebControlDefine.HttpScheme);
                UriBuilder uri = new UriBuilder(WebControlDefine.HttpScheme, serviceUrl);

                string method;
                // An empty ticket selects the public path. For serial "A123" and language "en",
                // that gives "products/public/A123/en" instead of "products/A123/en".
                if (string.IsNullOrEmpty(ticket))
                {
                    method = ProductPublicInfoMethod;
                }
                else
                {
                    method = ProductInfoMethod;
                }
                uri.Path = string.Format(method, serialNo, language);
                string restUrl = uri.ToString();

                // RestApi実行
                httpClient = CreateHttpClient(uri.Uri, ticket, RestTimer);
                // The client for this request has the RestTimer limit and, when a ticket is
                // present, carries it as a cookie.
                HttpResponseMessage response = await httpClient.GetAsync(restUrl, cancelToken.Token);
                LogUtil.d(LogTag, "RestProductInfo()  StatusCode:" + (int)response.StatusCode);
                if (response.IsSuccessStatusCode)
                {
                    string body = await response.Content.ReadAsStringAsync();
                    ProductInfoResult ret = JsonConvert.DeserializeObject<ProductInfoResult>(body);
                    // isLogin is set only when a ticket was sent. Otherwise it keeps whatever
                    // deserialization produced.
                    if (!string.IsNullOrEmpty(ticket))
                    {
                        ret.isLogin = true;
                    }
                    // The preset object is replaced entirely by the server's reply, so the result
                    // code now comes from the JSON.
                    resultData = ret;
                }
                else
                {
                    resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
                }
            }
            catch (TaskCanceledException e)
            {
                // Cancellation and timeout both keep the network-error code.
                resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
                /* NOP */
            }
            catch (HttpRequestException e)
            {
                LogUtil.d(LogTag, "RestProductInfo() HttpRequestException " + e.Message);
                resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
            }
            finally
            {
                if (httpClient != null)
                {
                    httpClient.Dispose();
                }
            }

            LogUtil.d(LogTag, "RestProductInfo() [END]");
            return resultData;
        }

        #endregion RestProductInfo

        #endregion ProductInfo

        #region AuthBackUp

        #region RestBackupList

        /// <summary>
        /// RestBackupList
        /// </summary>
        /// <param name="ticket">Ticket情報</param>
        /// <param name="cancelToken">cancel token</param> 
        /// <returns>BackupListRersult</returns>
        public async Task<BackupListRersult> RestBackupList(string ticket, CancellationTokenSource cancelToken)
        {
            // Searches the user's backups by posting a JSON body, and returns the parsed reply.
            LogUtil.d(LogTag, "RestBackupList() [START]");
            BackupListRersult resultData = new BackupListRersult();
            // Preset as a string code so that any early exit reports ErrNetWork.
            resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
            HttpClient httpClient = null;
            try
            {
                string serviceUrl = DependencyService.Get<IPreference>().GetServiceUrl();
                if (string.IsNullOrWhiteSpace(serviceUrl))
                {
                    return resultData;
                }
                serviceUrl = SubStringServiceUrl(serviceUrl, WebControlDefine.HttpScheme);
                UriBuilder uri = new UriBuilder(WebControlDefine.HttpScheme, serviceUrl);
                uri.Path = BackupListMethod;
                string restUrl = uri.ToString();

                // RestApi実行
                httpClient = CreateHttpClient(uri.Uri, ticket, RestTimer);
                // Asks the server for a JSON reply.
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                GetBackupListJson bodyContent = new GetBackupListJson();
                // The search body sets SelfFlag to true and MaxSearchNum to 100.
                bodyContent.SelfFlag = true;
                bodyContent.MaxSearchNum = 100;

                // The request JSON is produced with DataContractJsonSerializer, so member names
                // follow that type's data contract, while the response below is parsed with
                // Newtonsoft.
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(GetBackupListJson));
                MemoryStream ms = new MemoryStream();
                serializer.WriteObject(ms, bodyContent);
                // After WriteObject the stream position is at the end. Rewinding to 0 is what lets
                // ReadToEnd return the JSON instead of an empty string.
                ms.Position = 0;
                StreamReader sr = new StreamReader(ms);
                // The serializer writes UTF-8, which StreamReader reads by default, and the body
                // is sent as UTF-8 "application/json".
                StringContent jsonStr = new StringContent(sr.ReadToEnd(), Encoding.UTF8, "application/json");

                HttpResponseMessage response = await httpClient.PostAsync(restUrl, jsonStr, cancelToken.Token);
                LogUtil.d(LogTag, "RestBackupList()  StatusCode:" + (int)response.StatusCode);
                if (response.IsSuccessStatusCode)
                {
                    string body = await response.Content.ReadAsStringAsync();
                    // The full reply body is written to the debug log.
                    LogUtil.d(LogTag, "RestBackupList() body:" + body);
                    BackupListRersult ret = JsonConvert.DeserializeObject<BackupListRersult>(body);
                    resultData = ret;
                }
                else
                {
                    resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
                }
            }
            catch (JsonReaderException e)
            {
                // Deserialization throws before resultData is replaced, so the preset ErrNetWork
                // string is what gets returned.
                LogUtil.e(LogTag, "RestBackupList() Exception", e);
                /* NOP */
            }
            catch (TaskCanceledException e)
            {
                resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
                /* NOP */
            }
            catch (HttpRequestException e)
            {
                LogUtil.d(LogTag, "RestBackupList() HttpRequestException " + e.Message);
                resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
            }
            finally
            {
                if (httpClient != null)
                {
                    httpClient.Dispose();
                }
            }

            // The logged code is the final string code, whether it came from the server or was
            // preset.
            LogUtil.d(LogTag, "RestBackupList() [END] result:" + resultData.result);
            return resultData;
        }

        #endregion RestBackupList

        #region RestBackupDetail

        /// <summary>
        /// RestBackupDetail
        /// </summary>
        /// <param name="ticket">Ticket情報</param>
        /// <param name="backupIdCloud">backupIdCloud情報</param>
        /// <param name="cancelToken">cancel token</param> 
        /// <returns>BackupDetailResult</returns>
        public async Task<BackupDetailResult> RestBackupDetail(string ticket, string backupIdCloud, string backupIdLocal,
            CancellationTokenSource cancelToken)
        {
            // Fetches one backup by its cloud id.
            LogUtil.d(LogTag, "RestBackupDetail() [START]");
            BackupDetailResult resultData = new BackupDetailResult();
            resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
            HttpClient httpClient = null;
            try
            {
                string serviceUrl = DependencyService.Get<IPreference>().GetServiceUrl();
                if (string.IsNullOrWhiteSpace(serviceUrl))
                {
                    return resultData;
                }
                serviceUrl = SubStringServiceUrl(serviceUrl, WebControlDefine.HttpScheme);
                UriBuilder uri = new UriBuilder(WebControlDefine.HttpScheme, serviceUrl);
                // The path "backups/{id}" is shared with delete and comment change. The HTTP verb
                // (GET here, DELETE and PUT in those methods) selects the operation.
                uri.Path = string.Format(BackupDetailMethod, backupIdCloud);
                string restUrl = uri.ToString();

                // RestApi実行
                httpClient = CreateHttpClient(uri.Uri, ticket, RestTimer);
                // A GET with the RestTimer limit and the ticket cookie.
                HttpResponseMessage response = await httpClient.GetAsync(restUrl, cancelToken.Token);
                LogUtil.d(LogTag, "RestBackupDetail()  StatusCode:" + (int)response.StatusCode);
                if (response.IsSuccessStatusCode)
                {
                    string body = await response.Content.ReadAsStringAsync();
                    LogUtil.d(LogTag, "RestBackupDetail() body:" + body);
                    BackupDetailResult ret = JsonConvert.DeserializeObject<BackupDetailResult>(body);
                    // The server's reply, including its own result code, replaces the preset
                    // object.
                    resultData = ret;
                }
                else
                {
                    resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
                }
            }
            catch (JsonReaderException e)
            {
                // Malformed JSON leaves the preset ErrNetWork code in place.
                LogUtil.e(LogTag, "RestBackupDetail() Exception", e);
                /* NOP */
            }
            catch (TaskCanceledException e)
            {
                resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
                /* NOP */
            }
            catch (HttpRequestException e)
            {
                LogUtil.d(LogTag, "RestBackupDetail() HttpRequestException " + e.Message);
                resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
            }
            finally
            {
                if (httpClient != null)
                {
                    httpClient.Dispose();
                }
            }
            LogUtil.d(LogTag, "RestBackupDetail() [END] result:" + resultData.result);
            return resultData;
        }

        #endregion RestBackupDetail

        #region RestDeleteBackup

        /// <summary>
        /// RestDeleteBackup
        /// </summary>
        /// <param name="ticket">Ticket情報</param>
        /// <param name="backupIdCloud">backupIdCloud情報</param>
        /// <param name="cancelToken">cancel token</param> 
        /// <returns>BackupResult</returns>
        public async Task<BackupResult> RestDeleteBackup(string ticket, string backupIdCloud, CancellationTokenSource cancelToken)
        {
            // Deletes one backup by cloud id and returns the server's parsed reply.
            LogUtil.d(LogTag, "RestDeleteBackup() [START]");
            BackupResult resultData = new BackupResult();
            resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
            HttpClient httpClient = null;
            try
            {
                string serviceUrl = DependencyService.Get<IPreference>().GetServiceUrl();
                if (string.IsNullOrWhiteSpace(serviceUrl))
                {
                    return resultData;
                }
                serviceUrl = SubStringServiceUrl(serviceUrl, WebControlDefine.HttpScheme);
                UriBuilder uri = new UriBuilder(WebControlDefine.HttpScheme, serviceUrl);
                // The same path shape as the detail lookup, e.g. "backups/42" for id "42".
                uri.Path = string.Format(DeleteBackupMethod, backupIdCloud);
                string restUrl = uri.ToString();

                // RestApi実行
                httpClient = CreateHttpClient(uri.Uri, ticket, RestTimer);
                // DELETE is what distinguishes this call from RestBackupDetail on the same path.
                HttpResponseMessage response = await httpClient.DeleteAsync(restUrl, cancelToken.Token);
                LogUtil.d(LogTag, "RestDeleteBackup()  StatusCode:" + (int)response.StatusCode);
                if (response.IsSuccessStatusCode)
                {
                    string body = await response.Content.ReadAsStringAsync();
                    LogUtil.d(LogTag, "RestDeleteBackup() body:" + body);
                    BackupResult ret = JsonConvert.DeserializeObject<BackupResult>(body);
                    // The server's reply replaces the preset object, so the caller reads the
                    // delete outcome from its result field.
                    resultData = ret;
                }
                else
                {
                    resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
                }
            }
            catch (JsonReaderException e)
            {
                // A reply body that is not valid JSON leaves ErrNetWork as the result.
                LogUtil.e(LogTag, "RestDeleteBackup() Exception", e);
                /* NOP */
            }
            catch (TaskCanceledException e)
            {
                resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
                /* NOP */
            }
            catch (HttpRequestException e)
            {
                LogUtil.d(LogTag, "RestDeleteBackup() HttpRequestException " + e.Message);
                resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
            }
            finally
            {
                if (httpClient != null)
                {
                    httpClient.Dispose();
                }
            }
            LogUtil.d(LogTag, "RestDeleteBackup() [END] result:" + resultData.result);
            return resultData;
        }

        #endregion RestDeleteBackup

        #region RestEditBackupComment

        /// <summary>
        /// RestEditBackupComment
        /// </summary>
        /// <param name="ticket">Ticket情報</param>
        /// <param name="backupIdCloud">backupIdCloud情報</param>
        /// <param name="comment">comment情報</param>
        /// <param name="cancelToken">cancel token</param> 
        /// <returns>BackupResult</returns>
        public async Task<BackupResult> RestEditBackupComment(string ticket, string backupIdCloud, string comment,
            CancellationTokenSource cancelToken)
        {
            // Changes the comment of one backup with a PUT carrying a small JSON body.
            LogUtil.d(LogTag, "RestEditBackupComment() [START]");
            BackupResult resultData = new BackupResult();
            resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
            HttpClient httpClient = null;
            try
            {
                string serviceUrl = DependencyService.Get<IPreference>().GetServiceUrl();
                if (string.IsNullOrWhiteSpace(serviceUrl))
                {
                    return resultData;
                }
                serviceUrl = SubStringServiceUrl(serviceUrl, WebControlDefine.HttpScheme);
                UriBuilder uri = new UriBuilder(WebControlDefine.HttpScheme, serviceUrl);
                uri.Path = string.Format(ChangeBackupComment, backupIdCloud);
                string restUrl = uri.ToString();

                // RestApi実行
                httpClient = CreateHttpClient(uri.Uri, ticket);
                // The client above comes from the two-argument overload, so unlike the other
                // backup calls it has no RestTimer override and uses the HttpClient default
                // timeout.
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                EditBackupCommentJson bodyContent = new EditBackupCommentJson();
                // The comment is the only member set, and the serializer handles escaping of
                // quotes and control characters.
                bodyContent.Comment = comment;

                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(EditBackupCommentJson));
                MemoryStream ms = new MemoryStream();
                serializer.WriteObject(ms, bodyContent);
                // Rewinding before reading is needed here for the same reason as in the list
                // request.
                ms.Position = 0;
                StreamReader sr = new StreamReader(ms);
                StringContent jsonStr = new StringContent(sr.ReadToEnd(), Encoding.UTF8, "application/json");

                // PUT on "backups/{id}" is what marks this as a comment update rather than a
                // detail lookup or a delete.
                HttpResponseMessage response = await httpClient.PutAsync(restUrl, jsonStr, cancelToken.Token);
                LogUtil.d(LogTag, "RestEditBackupComment()  StatusCode:" + (int)response.StatusCode);
                if (response.IsSuccessStatusCode)
                {
                    string body = await response.Content.ReadAsStringAsync();
                    LogUtil.d(LogTag, "RestEditBackupComment() body:" + body);
                    BackupResult ret = JsonConvert.DeserializeObject<BackupResult>(body);
                    resultData = ret;
                }
                else
                {
                    resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
                }
            }
            catch (JsonReaderException e)
            {
                // Deserialization failure keeps the preset error string.
                LogUtil.e(LogTag, "RestEditBackupComment() Exception", e);
                /* NOP */
            }
            catch (TaskCanceledException e)
            {
                resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
                /* NOP */
            }
            catch (HttpRequestException e)
            {
                LogUtil.d(LogTag, "RestEditBackupComment() HttpRequestException " + e.Message);
                resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
            }
            finally
            {
                if (httpClient != null)
                {
                    httpClient.Dispose();
                }
            }
            LogUtil.d(LogTag, "RestEditBackupComment() [END] result:" + resultData.result);
            return resultData;
        }

        #endregion RestEditBackupComment

        #region RestRegistBackup

        /// <summary>
        /// RestRegistBackup
        /// </summary>
        /// <param name="ticket">Ticket情報</param>
        /// <param name="language">language情報</param>
        /// <param name="backup_id">backup_id情報</param>
        /// <param name="update_date">update_date情報</param>
        /// <param name="product_id">product_id情報</param>
        /// <param name="product_type">product_type情報</param>
        /// <param name="product_name">product_name情報</param>
        /// <param name="product_nickname">product_nickname情報</param>
        /// <param name="serial_no">serial_no情報</param>
        /// <param name="soft_version">soft_version情報</param>
        /// <param name="capacity">capacity情報</param>
        /// <param name="control_mode">control_mode情報</param>
        /// <param name="initialize_mode">initialize_mode情報</param>
        /// <param name="comment">comment情報</param>
        /// <param name="list_detail_info">list_detail_info情報</param>
        /// <param name="backup_param">backup_param情報</param>
        /// <param name="cancelToken">cancel token</param> 
        /// <returns>BackupResult</returns>
        public async Task<BackupResult> RestRegistBackup(string ticket, string language, string backup_id, string update_date,
            string product_id, string product_type, string product_name, string product_nickname, string serial_no,
            string soft_version, string capacity, string control_mode, string initialize_mode,
            string comment, List<BackupDetailData> list_detail_info,
            string backup_param, CancellationTokenSource cancelToken)
        {
            // Uploads a full backup record, with one parameter entry per item in list_detail_info,
            // as a JSON POST.
            LogUtil.d(LogTag, "RestRegistBackup() [START]");
            BackupResult resultData = new BackupResult();
            resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
            HttpClient httpClient = null;
            try
            {
                string serviceUrl = DependencyService.Get<IPreference>().GetServiceUrl();
                if (string.IsNullOrWhiteSpace(serviceUrl))
                {
                    return resultData;
                }
                serviceUrl = SubStringServiceUrl(serviceUrl, WebControlDefine.HttpScheme);
                UriBuilder uri = new UriBuilder(WebControlDefine.HttpScheme, serviceUrl);
                uri.Path = UploadBackupMethod;
                string restUrl = uri.ToString();

                // RestApi実行
                httpClient = CreateHttpClient(uri.Uri, ticket, RestTimer);
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                RegistBackupJson bodyContent = new RegistBackupJson();

                // The container and its list are created before the loop, so an empty
                // list_detail_info still produces an empty list in the body. A null list throws in
                // the foreach, and that exception is not caught here.
                bodyContent.ListDetailInfo = new ListDetailInfo();
                bodyContent.ListDetailInfo.ParameterDetailInfo = new List<ParameterInfo>();

                ParameterInfo param;
                foreach (BackupDetailData item in list_detail_info)
                {
                    // Each BackupDetailData becomes one ParameterInfo with the six fields copied
                    // unchanged, and input order is kept in the body.
                    param = new ParameterInfo();
                    param.ParamNo = item.param_no;
                    param.ParamName = item.param_name;
                    param.Value = item.value;
                    param.Unit = item.unit;
                    param.SelectSetting = item.select_setting;
                    param.Kind = item.kind;
                    bodyContent.ListDetailInfo.ParameterDetailInfo.Add(param);
                }

                //もろもろ
                bodyContent.Language = language;
                // Here backup_id goes to AppBackupId and product_id to ProductIdentify. The other
                // arguments map to the members named after them.
                bodyContent.AppBackupId = backup_id;
                bodyContent.UpdateDate = update_date;
                bodyContent.ProductName = product_name;
                bodyContent.ProductIdentify = product_id;
                bodyContent.SerialNo = serial_no;
                bodyContent.SoftVersion = soft_version;
                bodyContent.Comment = comment;
                bodyContent.ProductType = product_type;
                bodyContent.ProductNickname = product_nickname;
                bodyContent.ControlMode = control_mode;
                bodyContent.Capacity = capacity;
                bodyContent.InitializeMode = initialize_mode;
                bodyContent.BackupParam = backup_param;

                // Serialization follows the same write-rewind-read sequence as the other JSON
                // requests.
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(RegistBackupJson));
                MemoryStream ms = new MemoryStream();
                serializer.WriteObject(ms, bodyContent);
                ms.Position = 0;
                StreamReader sr = new StreamReader(ms);
                StringContent jsonStr = new StringContent(sr.ReadToEnd(), Encoding.UTF8, "application/json");

                // The client has the RestTimer limit, which gives large parameter lists up to 120
                // seconds.
                HttpResponseMessage response = await httpClient.PostAsync(restUrl, jsonStr, cancelToken.Token);
                LogUtil.d(LogTag, "RestRegistBackup()  StatusCode:" + (int)response.StatusCode);
                if (response.IsSuccessStatusCode)
                {
                    string body = await response.Content.ReadAsStringAsync();
                    LogUtil.d(LogTag, "RestRegistBackup() body:" + body);
                    BackupResult ret = JsonConvert.DeserializeObject<BackupResult>(body);
                    // The server's reply replaces the preset object.
                    resultData = ret;
                }
                else
                {
                    resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
                }
            }
            catch (JsonReaderException e)
            {
                // A malformed reply keeps the preset ErrNetWork.
                LogUtil.e(LogTag, "RestRegistBackup() Exception", e);
                /* NOP */
            }
            catch (TaskCanceledException e)
            {
                resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
                /* NOP */
            }
            catch (HttpRequestException e)
            {
                LogUtil.d(LogTag, "RestRegistBackup() HttpRequestException " + e.Message);
                resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
            }
            finally
            {
                if (httpClient != null)
                {
                    httpClient.Dispose();
                }
            }

            LogUtil.d(LogTag, "RestRegistBackup() [END] result:" + resultData.result);
            return resultData;
        }

        #endregion RestRegistBackup

        #region RestUploadOperationHistory

        /// <summary>
        /// 操作履歴ファイル登録API
        /// </summary>
        /// <param name="ticket">Ticket情報</param>
        /// <param name="cancelToken">cancel token</param> 
        /// <returns>BackupListRersult</returns>
        public async Task<BackupListRersult> RestUploadOperationHistory(string ticket,
            CancellationTokenSource cancelToken)
        {
            // Uploads the local operation-history log as a multipart form file and returns the
            // parsed reply.
            LogUtil.d(LogTag, "RestUploadOperationHistory() [START]");
            BackupListRersult resultData = new BackupListRersult();
            resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
            HttpClient httpClient = null;
            // The stream is declared outside try so that finally can dispose it on every exit
            // path.
            Stream stream = null;
            try
            {
                //ファイルの有無
                if (!FileControlUtil.IsOperationHistoryFile())
                {
                    // A missing history file is checked first and returns ErrHistoryIsNoFile
                    // without touching the network, even when no service URL is stored either.
                    resultData.result = ((int)Define.WebControlError.ErrHistoryIsNoFile).ToString();
                    LogUtil.d(LogTag, "RestUploadOperationHistory() History File Nothing [END] result:" + resultData.result);
                    return resultData;
                }

                string serviceUrl = DependencyService.Get<IPreference>().GetServiceUrl();
                if (string.IsNullOrWhiteSpace(serviceUrl))
                {
                    LogUtil.d(LogTag, "RestUploadOperationHistory() Service Url Nothing [END] result:" + resultData.result);
                    // Without a stored service URL, the preset ErrNetWork is returned.
                    return resultData;
                }
                serviceUrl = SubStringServiceUrl(serviceUrl, WebControlDefine.HttpScheme);
                UriBuilder uri = new UriBuilder(WebControlDefine.HttpScheme, serviceUrl);
                uri.Path = OperationHistoryMethod;
                string restUrl = uri.ToString();

                // RestApi実行
                httpClient = CreateHttpClient(uri.Uri, ticket, RestTimer);
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                //Stream化
                string path = FileControlUtil.GetHistoryPath();
                // The file name is fixed, so only "OperationHistory.log" in the history directory
                // is ever sent.
                stream = FileControlUtil.GetFileStream(Path.Combine(path, "OperationHistory.log"));
                // If the file cannot be opened as a stream, the method returns ErrNetWork without
                // sending anything.
                if(null == stream)
                {
                    LogUtil.d(LogTag, "RestUploadOperationHistory() Stream Convert Failure [END] result:" + resultData.result);
                    return resultData;
                }
                //入れ物作成
                MultipartFormDataContent multiContent = new MultipartFormDataContent();
                // The file stream is wrapped directly, so the file is read while the request body
                // is sent, not loaded in full beforehand.
                var fileStream = new StreamContent(stream);
                fileStream.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data");
                // The quotes are part of the values, so the header reads
                // name="operations_history_file" and filename="OperationHistory.log".
                fileStream.Headers.ContentDisposition.Name = "\"operations_history_file\"";
                fileStream.Headers.ContentDisposition.FileName = "\"OperationHistory.log\"";
                //いれた
                multiContent.Add(fileStream);

                // The multipart POST has the RestTimer limit and the ticket cookie.
                HttpResponseMessage response = await httpClient.PostAsync(restUrl, multiContent, cancelToken.Token);
                // Disposing the StreamContent also disposes the file stream it wraps. The second
                // Dispose in finally is allowed, because Stream.Dispose may be called more than
                // once. If PostAsync throws, this line is skipped and finally closes the stream.
                fileStream.Dispose();
                LogUtil.d(LogTag, "RestUploadOperationHistory()  StatusCode:" + (int)response.StatusCode);
                if (response.IsSuccessStatusCode)
                {
                    string body = await response.Content.ReadAsStringAsync();
                    LogUtil.d(LogTag, "RestUploadOperationHistory() body:" + body);
                    // The reply is parsed into the same type that RestBackupList returns.
                    BackupListRersult ret = JsonConvert.DeserializeObject<BackupListRersult>(body);
                    resultData = ret;
                }
                else
                {
                    resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
                }
            }
            catch (JsonReaderException e)
            {
                // An unparseable reply keeps the preset error string.
                LogUtil.e(LogTag, "RestUploadOperationHistory() Exception", e);
                /* NOP */
            }
            catch (TaskCanceledException e)
            {
                resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
                /* NOP */
            }
            catch (HttpRequestException e)
            {
                LogUtil.d(LogTag, "RestUploadOperationHistory() HttpRequestException " + e.Message);
                resultData.result = ((int)Define.WebControlError.ErrNetWork).ToString();
            }
            finally
            {
                if (httpClient != null)
                {
                    httpClient.Dispose();
                }
                // This covers the paths where the stream was opened but the upload threw before
                // the StreamContent was disposed.
                if (null != stream) 
                { 
                    stream.Dispose();
                }
            }
            LogUtil.d(LogTag, "RestUploadOperationHistory() [END] result:" + resultData.result);
            return resultData;
        }

        #endregion RestUploadOperationHistory

        #endregion AuthBackUp

        #region CreateHttpClient

        /// <summary>
        /// HttpClient生成
        /// </summary>
        /// <param name="uri">Uri</param>
        /// <param name="ticket">ticket情報</param>
        /// <returns>httpClient</returns>
        private HttpClient CreateHttpClient(Uri uri, string ticket)
        {
            // A timeout of 0 makes the main overload skip the override and keep the HttpClient
            // default.
            return CreateHttpClient(uri, ticket, 0);
        }

        /// <summary>
        /// HttpClient生成
        /// </summary>
        /// <param name="uri">uri</param>
        /// <param name="ticket">ticket</param>
        /// <param name="timeout">timerout</param>
        /// <returns>httpClient</returns>
        private HttpClient CreateHttpClient(Uri uri, string ticket, int timeout)
        {
            HttpClient httpClient;
            // A null or empty ticket gives a client with no cookie container, as used for login
            // and the public product lookup.
            if (string.IsNullOrEmpty(ticket))
            {
                httpClient = new HttpClient();
            }
            else
            {
                HttpClientHandler handler = new HttpClientHandler();
                // With cookies enabled, the handler attaches the container's cookies to each
                // matching request.
                handler.UseCookies = true;
                CookieContainer cookieContainer = new CookieContainer();
                // ドメイン指定
                cookieContainer.SetCookies(uri, "iPlanetDirectoryPro=" + ticket);
                handler.CookieContainer = cookieContainer;
                // The handler belongs to this client, and disposing the client disposes the
                // handler and its cookies.
                httpClient = new HttpClient(handler);
            }
            // Only a positive value is applied. RestTimer's 120,000 ms becomes a two-minute
            // TimeSpan, while 0 leaves the default in place.
            if (0 < timeout)
            {
                httpClient.Timeout = TimeSpan.FromMilliseconds(timeout);
            }
            return httpClient;
        }

        private string SubStringServiceUrl(string serviceUrl, string scheme)
        {
            return serviceUrl.Replace(scheme + "://", "");
        }

        #endregion CreateHttpClient
        #endregion メソッド
    }
}
