namespace DriveWizard.Component.IO.WebControl.WebControlData
{
    /// <summary>
    /// eMECHA-ID情報
    /// </summary>
    public class LoginData
    {
        /// <summary>
        /// eMECHA-ID
        /// </summary>
        public string account;
        /// <summary>
        /// パスワード
        /// </summary>
        public string password;
        /// <summary>
        /// HTTP通信結果
        /// </summary>
        public int result;
        /// <summary>
        /// トークン
        /// </summary>
        public string ticket;
        /// <summary>
        /// サービスURL
        /// </summary>
        public string serviceUrl;

        /// <summary>
        /// Fields start empty rather than null so they can be used before a login completes;
        /// serviceUrl is left null.
        /// </summary>
        public LoginData()
        {
            account = string.Empty;
            password = string.Empty;
            // -1 marks that no HTTP result has been received yet.
            result = -1;
            ticket = string.Empty;
        }
    }
}
