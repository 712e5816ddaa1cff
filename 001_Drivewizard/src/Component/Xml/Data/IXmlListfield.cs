using System.Collections.Generic;

namespace DriveWizard.Component.Xml.Data
{
    /// <summary>
    /// モデル一覧の文書種別ごとの list 要素一覧
    /// </summary>
    public interface IXmlListfield
    {
        /// <summary>
        /// list 要素の一覧を取得する
        /// </summary>
        List<ModelListXmlData.Item.Contents.Data> GetCurrentList();
    }
}
