/*
 *
 *  機種一覧
 *
 *  画面名：M040_InverterListFrameGroup.axml
 *
 */

using System.Collections.Generic;

using Prism.Mvvm;

namespace DriveWizard.Model.Basic
{

    /// <summary>
    /// Of the properties here, only Image raises PropertyChanged. The others are plain
    /// auto-properties, so a bound view refreshes automatically only for Image changes.
    /// </summary>
    public class InverterItem : BindableBase
    {
        /// <summary>機種ID</summary>
        public string InverterId { get; set; }

        /// <summary>タイトル</summary>
        public string Title { get; set; }

        /// <summary>性能</summary>
        public string Performance { get; set; }

        /// <summary>SRGキー</summary>
        public int SrgKey { get; set; }

        /// <summary>インバータ型式</summary>
        public string ProductModel { get; set; }

        /// <summary>マニュアルファイル名</summary>
        public string Manual { get; set; }

        /// <summary>地域</summary>
        public string UserRegion { get; set; }

        /// <summary>ソフトバージョン</summary>
        public string SoftwarVersion { get; set; }

        /// <summary>トラブルシューティングｗ編を更新したとき、1</summary>
        public int UpdateTroubleshoot { get; set; }

        /// <summary>画像</summary>
        private string image;
        public string Image {
            get { return image; }
            set {
                // Prism's SetProperty assigns the value and raises PropertyChanged only when the
                // new value differs from the current one.
                SetProperty(ref image, value);
            } 
        }
    }

    public class InverterListData
    {
        /// <summary>ドキュメント種別（0：M-Ⅱ、1：M-Ⅲ、2：G7）</summary>
        public int DocType { get; set; }

        /// <summary>機種リスト</summary>
        public List<InverterItem> InverterList;

        /// <summary>コンストラクタ</summary>
        public InverterListData()
        {
            // The list is created here, so it starts empty rather than null. Because it is a
            // public field, a caller can still replace it later.
            InverterList = new List<InverterItem>();
        }
    }
}
