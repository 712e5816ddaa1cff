/*
 * Holds parameter definitions read from XML as categories, subcategories and parameters, along
 * with the header from HeaderXmlData and an image list. Each parameter has one BasicInfo and a
 * list of Setting entries. BasicInfo carries the number, name, default value, range, address, the
 * run, expert and convertUx fields, and a ControlMode of nine per-mode strings. A Setting can hold
 * its own settingInfo list, so settings may nest to any depth.
 */
using System.Collections.Generic;
using DriveWizard.Application;
using DriveWizard.Component.Utils;

namespace DriveWizard.Component.Xml.Data
{
    public class ParamXmlData : HeaderXmlData
    {
        /// <summary>
        /// Xmlの値をフィールドとして持つ
        /// </summary>
        public List<Category> categories;

        public ImageList imageList;

        public ParamXmlData()
        {
            this.categories = new List<Category>();
            this.imageList = new ImageList();
        }

        /// <summary>
        /// パラメータ情報のカテゴリー情報フィールドを定義する
        /// </summary>
        public class Category
        {
            public string number;
            public string name;
            public List<SubCategory> subCategories;

            /// <summary>
            /// Only stores the owner. Adding the category to categories is left to the caller.
            /// </summary>
            public Category(ParamXmlData _enclosing)
            {
                this._enclosing = _enclosing;
                subCategories = new List<SubCategory>();
            }

            private readonly ParamXmlData _enclosing;

            /// <summary>
            /// カテゴリに該当するサブカテゴリー情報フィールドを定義する
            /// </summary>
            public class SubCategory
            {
                public string number;
                public string name;
                public List<Param> param;

                public SubCategory(Category _enclosing)
                {
                    this._enclosing = _enclosing;
                    param = new List<Param>();
                }

                private readonly Category _enclosing;

                /// <summary>
                /// サブカテゴリに該当するパラメータの内容フィールドを定義する
                /// </summary>
                public class Param
                {
                    public BasicInfo basicInfo;
                    public List<Setting> settingInfo;

                    /// <summary>
                    /// BasicInfo is created at once and settingInfo starts empty, so both can be
                    /// used without null checks.
                    /// </summary>
                    public Param(SubCategory _enclosing)
                    {
                        this._enclosing = _enclosing;
                        basicInfo = new BasicInfo(this);
                        settingInfo = new List<Setting>();
                    }

                    private readonly SubCategory _enclosing;

                    /// <summary>
                    /// パラメータ内容に該当してパラメータ基本情報のフィールドを定義する
                    /// </summary>
                    public class BasicInfo
                    {
                        public string number;
                        public string name;
                        public string desc;
                        public ControlMode controlMode;
                        public string defaultValue;
                        public string range;
                        public string addr;
                        public string run;
                        public string expert;
                        public string convertUx;

                        /// <summary>
                        /// Creates ControlMode so its nine mode strings can be assigned directly.
                        /// Every string field here starts null.
                        /// </summary>
                        public BasicInfo(Param _enclosing)
                        {
                            this._enclosing = _enclosing;
                            controlMode = new ControlMode(this);
                        }

                        private readonly Param _enclosing;

                        /// <summary>
                        /// パラメータ基本情報に該当する制御方式フィールドを定義する
                        /// </summary>
                        public class ControlMode
                        {
                            /// <summary>
                            /// Each field holds the text for the control mode it is named after,
                            /// unparsed.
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

                            internal ControlMode(BasicInfo _enclosing)
                            {
                                this._enclosing = _enclosing;
                            }

                            private readonly BasicInfo _enclosing;
                        }
                    }

                    /// <summary>
                    /// パラメータに該当する詳細情報フィールドを定義する
                    /// </summary>
                    public class Setting
                    {
                        /// <summary>
                        /// Unlike the other nested types, Setting has no constructor of its own. It
                        /// keeps no owner reference and can be built with new Setting() anywhere.
                        /// </summary>
                        public string value;
                        public string desc;
                        public string detail;
                        /// <summary>
                        /// Not initialized, so it is null until assigned. Code that walks nested
                        /// settings must check for null before iterating.
                        /// </summary>
                        public List<Setting> settingInfo;
                    }
                }
            }
        }
    }
}
