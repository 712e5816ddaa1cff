/*
 * Holds monitor definitions read from XML as a four-level tree: categories, subcategories,
 * monitors and per-monitor detail. Each monitor has one MonitorInfo, with a number, name, address,
 * unit and a ControlMode of nine per-mode strings. It also has lists of setting entries and bit
 * entries, which share the value, desc and detail layout. The header comes from HeaderXmlData.
 * Constructors create every list and single sub-object so a reader can fill the tree top-down, but
 * they never attach a new object to its parent's list.
 */
using System.Collections.Generic;
using DriveWizard.Application;
using DriveWizard.Component.Utils;

namespace DriveWizard.Component.Xml.Data
{
    public class MonitorXmlData : HeaderXmlData
    {
        /// <summary>
        /// Xmlの値をフィールドとして持つ
        /// </summary>
        public List<Category> categories;

        public ImageList imageList;

        public MonitorXmlData()
        {
            this.categories = new List<Category>();
            this.imageList = new ImageList();
        }

        /// <summary>
        /// モニター情報のカテゴリー情報フィールドを定義する
        /// </summary>
        public class Category
        {
            public string number;
            public string name;
            public List<SubCategory> subCategories;

            /// <summary>
            /// Takes the owning MonitorXmlData and stores it. The caller still has to add the
            /// category to categories.
            /// </summary>
            public Category(MonitorXmlData _enclosing)
            {
                this._enclosing = _enclosing;
                subCategories = new List<SubCategory>();
            }

            private readonly MonitorXmlData _enclosing;

            /// <summary>
            /// カテゴリに該当するサブカテゴリー情報フィールドを定義する
            /// </summary>
            public class SubCategory
            {
                public string number;
                public string name;
                public List<Monitor> monitors;

                public SubCategory(Category _enclosing)
                {
                    this._enclosing = _enclosing;
                    monitors = new List<Monitor>();
                }

                private readonly Category _enclosing;

                /// <summary>
                /// サブカテゴリに該当するモニターの内容フィールドを定義する
                /// </summary>
                public class Monitor
                {
                    public MonitorInfo monitorInfo;
                    public List<SettingInfo> settingInfo;
                    public List<BitInfo> bitInfo;

                    /// <summary>
                    /// Creates MonitorInfo at once but leaves settingInfo and bitInfo empty.
                    /// Entries are added by whatever code reads the XML.
                    /// </summary>
                    public Monitor(SubCategory _enclosing)
                    {
                        this._enclosing = _enclosing;
                        monitorInfo = new MonitorInfo(this);
                        settingInfo = new List<SettingInfo>();
                        bitInfo = new List<BitInfo>();
                    }

                    private readonly SubCategory _enclosing;

                    /// <summary>
                    /// モニター内容に該当してモニター情報のフィールドを定義する
                    /// </summary>
                    public class MonitorInfo
                    {
                        public string number;
                        public string name;
                        public string desc;
                        public ControlMode controlMode;
                        public string aol;
                        public string unit;
                        public string addr;
                        public string expert;

                        /// <summary>
                        /// ControlMode is created here so its nine fields can be set without a null
                        /// check. They stay null until they are assigned.
                        /// </summary>
                        public MonitorInfo(Monitor _enclosing)
                        {
                            this._enclosing = _enclosing;
                            controlMode = new ControlMode(this);
                        }

                        private readonly Monitor _enclosing;

                        /// <summary>
                        /// モニター情報に該当する制御方式フィールドを定義する
                        /// </summary>
                        public class ControlMode
                        {
                            /// <summary>
                            /// One string per control mode, named by the field. This class does not
                            /// interpret the value format.
                            /// </summary>
                            public string vfValue;
                            public string clvfValue;
                            public string olvValue;
                            public string clvValue;
                            public string aolvValue;
                            public string olvpmValue;
                            public string aolvpmValue;
                            public string clvpmValue;
                            public string ezolvValue;

                            internal ControlMode(MonitorInfo _enclosing)
                            {
                                this._enclosing = _enclosing;
                            }

                            private readonly MonitorInfo _enclosing;
                        }
                    }

                    /// <summary>
                    /// モニターに該当する詳細情報フィールドを定義する
                    /// </summary>
                    public class SettingInfo
                    {
                        public string value;
                        public string desc;
                        public string detail;

                        /// <summary>
                        /// Internal constructor: SettingInfo and BitInfo can only be created inside
                        /// this assembly, each with its owning Monitor.
                        /// </summary>
                        internal SettingInfo(Monitor _enclosing)
                        {
                            this._enclosing = _enclosing;
                        }

                        private readonly Monitor _enclosing;
                    }

                    /// <summary>
                    /// モニターに該当するビット情報フィールドを定義する
                    /// </summary>
                    public class BitInfo
                    {
                        /// <summary>
                        /// Same three fields as SettingInfo but a separate type, held in the
                        /// monitor's bitInfo list.
                        /// </summary>
                        public string value;
                        public string desc;
                        public string detail;

                        internal BitInfo(Monitor _enclosing)
                        {
                            this._enclosing = _enclosing;
                        }

                        private readonly Monitor _enclosing;
                    }
                }
            }
        }
    }
}
