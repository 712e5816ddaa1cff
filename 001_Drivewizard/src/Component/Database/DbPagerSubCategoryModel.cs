/*
 * Holds an inverter id with its categories; each category holds its id, name and sub-categories,
 * and each sub-category has an id and a name.
 */
using System.Collections.Generic;
using DriveWizard.Component.Database.Data;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Utils;
using Drivewizard.Application;
using SQLiteNetExtensions.Attributes;

namespace DriveWizard.Component.Database
{
    /// <summary>
    /// サブカテゴリー情報データ構造クラス
    /// インバータID
    /// カテゴリー情報リスト
    ///            カテゴリーID
    ///            カテゴリー名
    ///            サブカテゴリー情報リスト
    ///                       サブカテゴリーID
    ///                       サブカテゴリー名
    /// </summary>
    public class DbPagerSubCategoryModel
    {
        /// <summary>
        /// インバータID
        /// </summary>
        public string inverterId;

        /// <summary>
        /// Starts empty rather than null, so categories can be added straight away, and an inverter
        /// with none gives an empty list.
        /// </summary>
        public List<Category> categoryList = new List<Category>();

        public class Category
        {
            /// <summary>
            /// カテゴリーID
            /// </summary>
            public string categoryId;

            /// <summary>
            /// カテゴリー名
            /// </summary>
            public string categoryName;

            /// <summary>
            /// Also created empty with each category, so sub-categories can be added without a null
            /// check.
            /// </summary>
            public List<SubCategory> subCategoryList = new List<SubCategory>();

            public class SubCategory
            {
                /// <summary>
                /// サブカテゴリーID
                /// </summary>
                public string subCategoryId;
                /// <summary>
                /// サブカテゴリー名
                /// </summary>
                public string subCategoryName;
            }
        }
    }
}
