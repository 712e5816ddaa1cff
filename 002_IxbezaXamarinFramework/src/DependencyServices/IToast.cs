namespace Ixbeza.Xamarin.Framework.DependencyServices
{
    /// <summary>
    /// Toastサービスのインターフェース
    /// </summary>
    public interface IToast
    {
        /// <summary>
        /// トーストを表示
        /// </summary>
        /// <param name="message">表示するメッセージ</param>
        void Show(string message);
    }
}
