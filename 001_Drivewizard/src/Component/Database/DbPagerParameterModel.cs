/*
 * Plain data holders that describe one inverter's parameters as a tree: categories hold
 * subcategories, subcategories hold parameter items, and each item holds its bit descriptions. No
 * methods are defined here. Each list field starts as an empty list, so it is non-null unless it
 * is reassigned.
 */
using System.Collections.Generic;
namespace DriveWizard.Component.Database
{
    public class DbPagerParameterModel
    {
        public string inverterId;
        public List<Category> categoryList = new List<Category>();

        public class Category
        {
            public string categoryId;
            public List<SubCategory> subCategoryList = new List<SubCategory>();

            public class SubCategory
            {
                public string subCategoryId;
                public List<Item> parameterList = new List<Item>();

                public class Item
                {
                    public string parameterNo;
                    public int parameterSrgKey;
                    public string parameterName;
                    public int address;
                    public string units;
                    public int bitCount;
                    public int alarmDisplayFlg;
                    public int dialogType;
                    public int convertUx;
                    /// <summary>
                    /// Only a flag set by whoever fills the model. Nothing here reads the favorites
                    /// table.
                    /// </summary>
                    public bool isFavoriteParameter;
                    /// <summary>
                    /// Starts empty. Entries pair a bit position with its description, both stored
                    /// as strings.
                    /// </summary>
                    public List<BitInfo> bitInfoList = new List<BitInfo>();

                    public class BitInfo
                    {
                        public string bitPosition;
                        public string bitDesc;
                    }
                }
            }
        }
    }
}
