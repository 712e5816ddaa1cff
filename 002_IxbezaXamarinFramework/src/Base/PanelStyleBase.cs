namespace Ixbeza.Xamarin.Framework.Base
{
    /// <summary>
    /// パネル情報を格納するクラス
    /// </summary>
    public class PanelStyleBase
    {
        /// <summary>
        /// コンテンツのID
        /// </summary>
        public string Id { get; set; }
    }
}
