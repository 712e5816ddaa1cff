namespace Ixbeza.Xamarin.Framework.DependencyServices
{
    /// <summary>
    /// Resourceサービスのインターフェース
    /// </summary>
    public interface IResource
    {
        /// <summary>
        /// 稼動ファイルをロードしてResourceクラスを作成
        /// </summary>
        void LoadResource();

        /// <summary>
        /// 指定したキーに対応した文字列のリソースを取得します。
        /// </summary>
        /// <param name="nameStringResource">キー</param>
        string GetStringResource(string nameStringResource);

        /// <summary>
        /// 対象assetから、JSON形式のモデル情報を返す
        /// </summary>
        string LoadDummyModelList();

        /// <summary>
        /// 対象modelから、指定した言語のJSON形式のアラーム情報を返す
        /// </summary>
        /// <param name="model">指定したモデル名（string型のオブジェクト）</param>
        /// <param name="lang">指定言語</param>
        string LoadDummyAlarm(string model, string lang);

        /// <summary>
        /// 対象modelから、指定した言語のJSON形式のステート情報を返す
        /// </summary>
        /// <param name="model">指定したモデル名（string型のオブジェクト）</param>
        /// <param name="lang">指定言語</param>
        string LoadDummyState(string model, string lang);

        /// <summary>
        /// 対象modelから、指定した言語のJSON形式のモニタ情報を返す
        /// </summary>
        /// <param name="model">指定したモデル名（string型のオブジェクト）</param>
        /// <param name="lang">指定言語</param>
        string LoadDummyMonitor(string model, string lang);

        /// <summary>
        /// 対象modelから、指定した言語のJSON形式のパラメータ情報を返す
        /// </summary>
        /// <param name="model">指定したモデル名（string型のオブジェクト）</param>
        /// <param name="lang">指定言語</param>
        string LoadDummyParam(string model, string lang);
    }
}
