namespace Ixbeza.Xamarin.Framework.DependencyServices
{
    /// <summary>
    /// Screenサービスのインターフェース
    /// </summary>
    public interface IScreen
    {
        /// <summary>
        /// Navigationバーを加味した隠し部分の画面の高さを取得
        /// </summary>
        /// <returns>int</returns>
        int GetNonSafeAreaHeight();

        /// <summary>
        /// Navigationバーを加味した隠し部分の左画面を取得
        /// </summary>
        /// <returns>int</returns>
        int GetNonSafeAreaLeft();

        /// <summary>
        /// Navigationバーを加味した隠し部分の右画面を取得
        /// </summary>
        int GetNonSafeAreaRight();

        /// <summary>
        /// 画面の回転ロック設定処理
        /// </summary>
        void SetRotate(bool isRotate);
    }
}
