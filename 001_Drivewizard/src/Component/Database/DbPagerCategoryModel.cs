using System.Collections.Generic;

namespace DriveWizard.Component.Database
{
    /// <summary>
    /// カテゴリのリストを保持するDBから引っ張る前提のモデルです。
    /// </summary>
    public class DbPagerCategoryModel
    {
        /// <summary>
        /// インバータId
        /// </summary>
        public string inverterId;

        /// <summary>
        /// カテゴリ一覧
        /// </summary>
        public IList<Item> categoryList = new List<Item>();

        /// <summary>
        /// データベースから引っ張ってきたカテゴリを保持するデータクラスです。
        /// </summary>
        public class Item
        {
            /// <summary>
            /// カテゴリId
            /// </summary>
            public string categoryId;

            /// <summary>
            /// カテゴリ名
            /// </summary>
            public string categoryName;
        }
    }
}
