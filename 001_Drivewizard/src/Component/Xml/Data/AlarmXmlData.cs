/*
 * Holds alarm definitions read from XML as a tree. Categories have a name and a type, and each
 * holds alarms with a code, name and note. Each alarm holds trouble solutions made of cause and
 * remedy text lists. The header comes from HeaderXmlData, and the image list sits beside the
 * categories. Every constructor starts its lists empty so a reader can add items straight away,
 * and each nested object keeps a reference to the object that created it.
 */
using System.Collections.Generic;
using DriveWizard.Application;
using DriveWizard.Component.Utils;

namespace DriveWizard.Component.Xml.Data
{
    public class AlarmXmlData : HeaderXmlData
    {
        // Xmlの値をフィールドとして持つ
        public List<Category> categories;
        public ImageList imageList;

        public AlarmXmlData()
        {
            this.categories = new List<Category>();
            this.imageList = new ImageList();
        }

        /// <summary>
        /// アラーム情報の分類の内容フィールドを定義する
        /// </summary>
        public class Category
        {
            public string name;
            public string type;
            public List<Alarm> alarms;

            /// <summary>
            /// The owning AlarmXmlData is only stored, not added to, so the caller must still add
            /// the category to categories.
            /// </summary>
            public Category(AlarmXmlData _enclosing)
            {
                this._enclosing = _enclosing;
                alarms = new List<Alarm>();
            }

            private readonly AlarmXmlData _enclosing;

            /// <summary>
            /// カテゴリに該当する分類の内容フィールドを定義する
            /// </summary>
            public class Alarm
            {
                public string msgph;
                public string code;
                public string name;
                public List<TroubleSolution> troubleSolutions;
                public string note;

                public Alarm(Category _enclosing)
                {
                    this._enclosing = _enclosing;
                    troubleSolutions = new List<TroubleSolution>();
                }

                private readonly Category _enclosing;

                /// <summary>
                /// アラームに該当する分類の内容フィールドを定義する
                /// </summary>
                public class TroubleSolution
                {
                    public List<string> causes;
                    public List<string> remedies;

                    public TroubleSolution(Alarm _enclosing)
                    {
                        this._enclosing = _enclosing;
                        this.causes = new List<string>();
                        this.remedies = new List<string>();
                    }

                    private readonly Alarm _enclosing;
                }
            }
        }
    }
}
