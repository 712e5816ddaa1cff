/*
 * Holds string constants for building HTTP requests to the sign-on and cloud services: header
 * names, content types, method names, a query prefix and two region codes. The class has no state
 * or methods, so callers join or pass these values themselves as they assemble each request.
 */
using System;

namespace DriveWizard.Component.IO.WebControl.Util
{
    /// <summary>
    /// ユーティリティー
    /// </summary>
    public class WebUtil
    {
        /// <summary>
        /// サーバに送信するToken
        /// </summary>
        public const string HeaderNameToken = "iPlanetDirectoryPro=";
        /// <summary>
        /// Carries HeaderNameToken followed by the token value, since that constant already ends
        /// with the '=' separator.
        /// </summary>
        public const string HeaderNameCookie = "Cookie";
        public const string HeaderNameAccount = "X-OpenAM-Username";
        public const string HeaderNamePassword = "X-OpenAM-Password";
        public const string HeaderNameContentType = "Content-Type";
        public const string HeaderNameLanguage = "language";
        public const string ContentType = "application/json;charset=UTF-8";
        public const string ContentTypeJson = "application/json";
        public const string MultiPartData = "multipart/form-data";
        public const string HttpTypeGet = "GET";
        public const string HttpTypePost = "POST";
        public const string HeaderNameYeu = "?q=";
        public const string RegionNameYeu = "Y038";
        public const string RegionNameYec = "Y001";
        /// <summary>
        /// This is the same cookie name as HeaderNameToken but without the trailing '=', for code
        /// that gives the cookie name and value separately.
        /// </summary>
        public const string CookieNameToken = "iPlanetDirectoryPro";
    }
}
