/*
 * Holds the model list read from XML: format version, user region, document list URL and one Item
 * per model. Each Item has per-language summaries and a Contents block. The block has five
 * sections (param, alarm, monitor, state and HTML5 help), and each keeps a list of Data entries
 * with an edition, a major and minor version, and a path. All five sections implement
 * IXmlListfield, so filling code can reach whichever section is current through one interface.
 * Constructors create every list and sub-object, so only the string fields start null.
 */
using System.Collections.Generic;
using DriveWizard.Application;
using DriveWizard.Component.Utils;

namespace DriveWizard.Component.Xml.Data
{
    /// <summary>
    /// 適用機種取得結果情報
    /// </summary>
    public class ModelListXmlData
    {
        // Xmlの値をフィールドとして持つ

        /// <summary>
        /// データフォーマットバージョン
        /// </summary>
        public string version;

        /// <summary>
        /// ユーザー地域
        /// </summary>
        public string userregion;

        /// <summary>
        /// ドキュメントリストURL
        /// </summary>
        public string documentListURL;

        /// <summary>
        /// リストアイテム
        /// </summary>
        public List<Item> items;

        /// <summary>
        /// Starts with an empty item list. An Item is not added to it by its own constructor.
        /// </summary>
        public ModelListXmlData()
        {
            this.items = new List<Item>();
        }

        public class Item
        {
            /// <summary>
            /// モデル
            /// </summary>
            public string model;

            /// <summary>
            /// コンテンツ情報
            /// </summary>
            public Contents contents;

            /// <summary>
            /// One entry per language, starting empty. Summary has an internal constructor, so
            /// entries can only be created inside this assembly.
            /// </summary>
            public List<Summary> summaries = new List<Summary>();

            /// <summary>
            /// ドキュメント種別
            /// </summary>
            public int document_type;

            /// <summary>
            /// 機種の既定言語
            /// </summary>
            public string default_locale;

            /// <summary>
            /// Creates the Contents block with its five empty section lists. model, document_type
            /// and default_locale keep their defaults (null, 0, null) until they are set.
            /// </summary>
            public Item(ModelListXmlData _enclosing)
            {
                this._enclosing = _enclosing;
                contents = new Contents(this);
            }

            private readonly ModelListXmlData _enclosing;

            public class Summary
            {
                /// <summary>
                /// サマリーリスト情報に登録されているモデルの言語
                /// </summary>
                public string lang;

                public string series;

                /// <summary>
                /// 機種名
                /// </summary>
                public string name;

                public string pType;
                public string desc;

                /// <summary>
                /// モデルに対応したソフトウェアバージョン
                /// </summary>
                public string softwareversion;

                internal Summary(Item _enclosing)
                {
                    this._enclosing = _enclosing;
                }

                private readonly Item _enclosing;
            }

            /// <summary>
            /// Base URL of the contents plus one section object per kind of content. Each section
            /// is created by the constructor, so it is non-null unless the public field is
            /// replaced.
            /// </summary>
            public class Contents
            {
                /// <summary>
                /// コンテンツのベースURL
                /// </summary>
                public string @base;

                /// <summary>
                /// パラメータ情報
                /// </summary>
                public Param param;

                /// <summary>
                /// アラーム情報
                /// </summary>
                public Alarm alarm;

                /// <summary>
                /// モニター情報
                /// </summary>
                public Monitor monitor;

                /// <summary>
                /// ステータス情報
                /// </summary>
                public State state;

                /// <summary>
                /// HTML5ヘルプ情報
                /// </summary>
                public Html5Help html5Help;

                /// <summary>
                /// The same Contents instance is passed to each section as its owner.
                /// </summary>
                public Contents(Item _enclosing)
                {
                    this._enclosing = _enclosing;
                    param = new Param(this);
                    alarm = new Alarm(this);
                    monitor = new Monitor(this);
                    state = new State(this);
                    html5Help = new Html5Help(this);
                }

                public class Param : IXmlListfield
                {
                    public List<Data> list = new List<Data>();

                    internal Param(Contents _enclosing)
                    {
                        this._enclosing = _enclosing;
                    }

                    /// <summary>
                    /// Explicit interface implementation. The list can be reached through
                    /// IXmlListfield as well as through the public field, and both give the same
                    /// instance, so items added either way show up in both.
                    /// </summary>
                    List<Data> IXmlListfield.GetCurrentList()
                    {
                        return list;
                    }

                    private readonly Contents _enclosing;
                }

                public class Alarm : IXmlListfield
                {
                    public List<Data> list = new List<Data>();

                    internal Alarm(Contents _enclosing)
                    {
                        this._enclosing = _enclosing;
                    }

                    /// <summary>
                    /// Same as Param: returns this section's own list instance.
                    /// </summary>
                    List<Data> IXmlListfield.GetCurrentList()
                    {
                        return list;
                    }

                    private readonly Contents _enclosing;
                }

                public class Monitor : IXmlListfield
                {
                    public List<Data> list = new List<Data>();

                    internal Monitor(Contents _enclosing)
                    {
                        this._enclosing = _enclosing;
                    }

                    /// <summary>
                    /// Same as Param: returns this section's own list instance.
                    /// </summary>
                    List<Data> IXmlListfield.GetCurrentList()
                    {
                        return list;
                    }

                    private readonly Contents _enclosing;
                }

                public class State : IXmlListfield
                {
                    public List<Data> list = new List<Data>();

                    internal State(Contents _enclosing)
                    {
                        this._enclosing = _enclosing;
                    }

                    /// <summary>
                    /// Same as Param: returns this section's own list instance.
                    /// </summary>
                    List<Data> IXmlListfield.GetCurrentList()
                    {
                        return list;
                    }

                    private readonly Contents _enclosing;
                }

                public class Html5Help : IXmlListfield
                {
                    public List<Data> list = new List<Data>();

                    internal Html5Help(Contents _enclosing)
                    {
                        this._enclosing = _enclosing;
                    }

                    /// <summary>
                    /// Same as Param: returns this section's own list instance.
                    /// </summary>
                    List<Data> IXmlListfield.GetCurrentList()
                    {
                        return list;
                    }

                    private readonly Contents _enclosing;
                }

                /// <summary>
                /// One version entry of a section. The constructor takes the Contents owner rather
                /// than the section, so a single Data type serves all five lists.
                /// </summary>
                public class Data
                {
                    /// <summary>
                    /// エディション
                    /// </summary>
                    public string edition;

                    /// <summary>
                    /// メジャー
                    /// </summary>
                    public string major;

                    /// <summary>
                    /// マイナー
                    /// </summary>
                    public string minor;

                    /// <summary>
                    /// コンテンツURL
                    /// </summary>
                    /// <description> 仕様書では、リファレンスURLと記載されているが、適用機種取得結果情報にこの別名のフィールドが無いため、ここではパスを指すpath
                    /// とした </description>
                    public string path;

                    internal Data(Contents _enclosing)
                    {
                        this._enclosing = _enclosing;
                    }

                    private readonly Contents _enclosing;
                }

                private readonly Item _enclosing;
            }
        }
    }
}
