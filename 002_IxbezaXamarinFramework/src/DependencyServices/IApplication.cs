namespace Ixbeza.Xamarin.Framework.DependencyServices
{
    /// <summary>
    /// Applicationサービスのインターフェース
    /// </summary>
    public interface IApplication
    {
        /// <summary>
        /// Androidアプリケーションを終了
        /// </summary>
        void Finish();
    }
}
