using System;
using DriveWizard.Application;
using DriveWizard.Component.Utils;

namespace DriveWizard.Component.Xml.Data
{
    /// <summary>
    /// ヘッダー
    /// </summary>
    public class Header
    {
        /// <summary>
        /// 製品タイプ
        /// </summary>
        public string pType;

        /// <summary>
        /// インバーターID
        /// </summary>
        public string inverterId;

        /// <summary>
        /// モデル
        /// </summary>
        public string model;

        /// <summary>
        /// ドキュメント番号
        /// </summary>
        public string docno;

        /// <summary>
        /// ドキュメント地域
        /// </summary>
        public string docregion;

        /// <summary>
        /// エディション
        /// </summary>
        public string edition;

        /// <summary>
        /// 説明
        /// </summary>
        public string desc;

        /// <summary>
        /// バージョン
        /// </summary>
        public Version version;

        /// <summary>
        /// The version object always exists, so major and minor can be read even when the document
        /// gives no version.
        /// </summary>
        public Header()
        {
            this.version = new Version(this);
        }

        /// <summary>
        /// Major and minor are kept as strings as read, not parsed numbers.
        /// </summary>
        public class Version
        {
            /// <summary>
            /// メジャー
            /// </summary>
            public string major;

            /// <summary>
            /// マイナー
            /// </summary>
            public string minor;

            /// <summary>
            /// Internal so only the header creates its own version.
            /// </summary>
            internal Version(Header _enclosing)
            {
                this._enclosing = _enclosing;
            }

            private readonly Header _enclosing;
        }
    }
}
