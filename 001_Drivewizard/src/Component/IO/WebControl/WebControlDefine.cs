/*
 * Holds the HTTP timeouts and the endpoint addresses for the sign-on and cloud services, and
 * switches the addresses between a production set and a test set. The addresses are static,
 * mutable and stored without a scheme, so callers must prefix HttpScheme themselves.
 * ChangeTestMode reassigns TestMode, the scheme and every address field together from the debug
 * flag. It should therefore run before any URL is built, because a value copied earlier keeps its
 * old setting. The field initializers equal the production set, so the production endpoints apply
 * until ChangeTestMode runs.
 */
namespace DriveWizard.Component.IO.WebControl
{
    class WebControlDefine
    {
        /// <summary>
        /// HTTP 接続待ちタイマーmsec
        /// </summary>
        public const int HttpConnectTimer = 60000;
        /// <summary>
        /// HTTP read待ちタイマーmsec
        /// </summary>
        public const int HttpReadTimer = 60000;
        /// <summary>
        /// httpスキーマ
        /// </summary>
        public static string HttpScheme = "https";
        /// <summary>
        /// SSO接続URL(ホスト部)。スキーマは別途付与して処理すること
        /// </summary>
        public static string IxbezaSsoUrlHost = "api.sample-portal.example/common/v1";
        /// <summary>
        /// SSO session接続URL。スキーマは別途付与して処理すること
        /// </summary>
        public static string IxbezaSsoUrlHostSession = "sso.sample-portal.example/OpenAM-11.0.0";
        /// <summary>
        /// クラウド接続URL。スキーマは別途付与して処理すること
        /// </summary>
        public static string IxbezaCloudServiceUrl = "www.sample-devices.example/drive/v1";
        /// <summary>
        /// クラウド製品登録URL。
        /// 後でpathとクエリストリングの付与情報はフォーマットで作る
        /// </summary>
        public static string IxbezaCloudProductRegistrationUrlHost = "www.sample-devices.example/firmware/product/direct?serialno={0}&lang={1}&iPlanetDirectoryPro={2}";
        /// <summary>
        /// eMecha アカウント登録URL
        /// </summary>
        public static string IxbezaEmechaRegistrationUrl = "api.sample-portal.example/common/newRegister";
        /// <summary>
        /// eMecha アカウント forgot password URL
        /// </summary>
        public static string IxbezaEmechaForgotPasswordUrl = "api.sample-portal.example/common/resetPassword";
        /// <summary>
        /// cloud drive firmware url
        /// </summary>
        public static string IxbezaEmechaCloudDriveFirmwareUrl = "www.sample-devices.example/firmware";
        /// <summary>
        /// テストモードで動いているかフラグ
        /// </summary>
        public static bool TestMode = false;

        /// <summary>
        /// The private constructor stops instances from being created, so all access goes through
        /// the static members.
        /// </summary>
        private WebControlDefine()
        {
        }

        /// <summary>
        /// テストモードでの通信先に更新して良いかフラグを見て、テスト通信先に更新します
        /// </summary>
        public static void ChangeTestMode()
        {
            // Both branches assign the same set of fields, so repeated calls never leave a mix of
            // test and production values.
            if (DriveWizard.Utils.DebugUtil.GetTestUrlMode())
            {
                TestMode = true;
                // The test set also changes the scheme, so a URL built from HttpScheme and one of
                // these hosts changes its protocol as well as its host.
                HttpScheme = "http";
                IxbezaSsoUrlHost = "testapi.sample-portal.example/common/v1";
                IxbezaSsoUrlHostSession = "testsso.sample-portal.example/OpenAM-11.0.0"; //テスト//
                IxbezaCloudServiceUrl = "testwww.sample-devices.example/drive/v1";
                // Both branches must keep the three placeholders in this order (serial number,
                // language, then token), because callers complete the URL with format arguments.
                IxbezaCloudProductRegistrationUrlHost = "testwww.sample-devices.example/firmware/product/direct?serialno={0}&lang={1}&iPlanetDirectoryPro={2}";
                IxbezaEmechaRegistrationUrl = "testapi.sample-portal.example/common/newRegister";
                IxbezaEmechaForgotPasswordUrl = "testapi.sample-portal.example/common/resetPassword";
                IxbezaEmechaCloudDriveFirmwareUrl = "testwww.sample-devices.example/firmware";
            }
            else
            {
                // This branch matches the field initializers, so turning test mode off after it
                // was on restores the production endpoints.
                TestMode = false;
                HttpScheme = "https";
                IxbezaSsoUrlHost = "api.sample-portal.example/common/v1";
                IxbezaSsoUrlHostSession = "sso.sample-portal.example/OpenAM-11.0.0";
                IxbezaCloudServiceUrl = "www.sample-devices.example/drive/v1";
                IxbezaCloudProductRegistrationUrlHost = "www.sample-devices.example/firmware/product/direct?serialno={0}&lang={1}&iPlanetDirectoryPro={2}";
                IxbezaEmechaRegistrationUrl = "api.sample-portal.example/common/newRegister";
                IxbezaEmechaForgotPasswordUrl = "api.sample-portal.example/common/resetPassword";
                IxbezaEmechaCloudDriveFirmwareUrl = "www.sample-devices.example/firmware";
            }
        }
    }
}
