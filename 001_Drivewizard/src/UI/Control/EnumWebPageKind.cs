using DriveWizard.Application;

namespace DriveWizard.UI.Control
{
    /// <summary>
    /// DwWkWebView.WebPageKind の値(ブラウザ画面の種別 ApplicationEnum.WebAccessKind)
    /// </summary>
    public static class EnumWebPageKind
    {
        /// <summary>
        /// ヘルプ
        /// </summary>
        public const int HELP_WEB = (int)ApplicationEnum.WebAccessKind.Html5Help;

        /// <summary>
        /// クラウドのページ(ログインのクッキー付き)
        /// </summary>
        public const int WEBKAT_WEB = (int)ApplicationEnum.WebAccessKind.Welcome;

        /// <summary>
        /// クラウドのページ(クッキーなし、チケットはURLに含む)
        /// </summary>
        public const int WEBKAT_WEB_WITHOUT_AUTH = (int)ApplicationEnum.WebAccessKind.ProductRegist;
    }
}
