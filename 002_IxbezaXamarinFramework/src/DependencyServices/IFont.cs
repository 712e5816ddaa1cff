namespace Ixbeza.Xamarin.Framework.DependencyServices
{
    /// <summary>
    /// Fontサービスのインターフェース
    /// </summary>
    public interface IFont
    {
        /// <summary>
        /// 画面情報から算出したフォントサイズを取得
        /// </summary>
        /// <param name="ppi">ppi</param>
        /// <returns>float</returns>
        float calcuSize(float ppi);
    }
}
