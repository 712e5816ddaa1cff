/*
 * Holds the rows read by DbOperationParameterSetting.GetParameterSettingHistoryList: the model
 * owns one list, and that method appends one Item per history row, highest history id first. Item
 * carries the identity, raw values, display values and format data of a single change. The history
 * reader leaves several fields at their defaults: displayDefaultValue, defaultValue, attribute,
 * masterUnitsID, isFavoriteParameter and isPrefixA2. Item.Equals compares most fields by value,
 * and ToString on both types builds text for logging.
 */
using System;
using System.Collections.Generic;
using DriveWizard.Component.Memobus.Data;

namespace DriveWizard.Component.Database
{
    /// <summary>
    /// Database operation Model of parameter setting
    /// </summary>
    public class DbOperationParameterSettingModel
    {
        
        // parameter Operation list
        public IList<Item> parameterOperationList = new List<Item>();

        /// <summary>
        /// constructor default
        /// </summary>
        public DbOperationParameterSettingModel()
        {
        }

        /// <summary>
        /// The list is concatenated using List's own ToString, which gives its type name rather
        /// than its items.
        /// </summary>
        override
        public string ToString()
        {
            return "DbOperationParameterSettingModel{" +
                    ", parameterOperationList=" + parameterOperationList +
                    '}';
        }

        /// <summary>
        /// Data structure of the operation history information table 
        /// </summary>
        public class Item
        {
            /// <summary>
            /// Id of the history row; the reader sorts on it, highest first. Equals does not
            /// compare it.
            /// </summary>
            public int historyId;

            // Datetime 
            public string historyTimeStamp;

            // Inverter name 
            public string inverterName;

            // parameter number 
            public string parameterNo;

            // parameter Srg Key 
            public int parameterSrgKey;

            // Address
            public int address;

            // parameter name 
            public string parameterName;

            // Default Value display 
            public string displayDefaultValue;

            // Default Value value 
            public int defaultValue;

            // Previous value display 
            public string displayOldValue;

            // Currente value value 
            public string nowValue;

            // Previous value value 
            public string oldValue;

            // Current value display 
            public string displayNewValue;

            // Units number
            public int units;

            // Type dialog
            public int dialogType;

            // Attribute
            public AttributeData attribute;

            // DecimalPoint
            public int decimalPoint;

            // Master Unit name 
            public int masterUnitsID;

            // Number format 
            public int numberFormat;

            // Is favorite parameter 
            public bool isFavoriteParameter;

            // Is prefix a2
            public bool isPrefixA2;

            /// <summary>
            /// Raw old_dispvalue text without any division label, as read from the history row. It
            /// is left out of ToString and Equals.
            /// </summary>
            public string oldDigitValue;

            /// <summary>
            /// Raw new_dispvalue text, which the reader falls back to when no division label was
            /// found. It is left out of ToString and Equals.
            /// </summary>
            public string newDigitValue;

            /// <summary>
            /// True when convert_ux is 1. For dialog type 1, it makes the reader build both display
            /// values with ConvertUparam instead of the SQL label.
            /// </summary>
            public bool isConvertUx;

            /// <summary>
            /// constructor default
            /// </summary>
            public Item()
            {
            }

            override
            public string ToString()
            {
                // Not every field is printed: historyId, isFavoriteParameter, isPrefixA2, the two
                // digit strings and isConvertUx are missing, and masterUnitsID appears under the
                // label masterUnitsName.
                return "Item{" +
                        "historyTimeStamp='" + historyTimeStamp + '\'' +
                        ", inverterName='" + inverterName + '\'' +
                        ", parameterNo='" + parameterNo + '\'' +
                        ", parameterSrgKey=" + parameterSrgKey +
                        ", address=" + address +
                        ", parameterName='" + parameterName + '\'' +
                        ", displayDefaultValue='" + displayDefaultValue + '\'' +
                        ", defaultValue=" + defaultValue +
                        ", displayOldValue='" + displayOldValue + '\'' +
                        ", nowValue=" + nowValue +
                        ", oldValue=" + oldValue +
                        ", displayNewValue='" + displayNewValue + '\'' +
                        ", units=" + units +
                        ", dialogType=" + dialogType +
                        ", attribute=" + attribute +
                        ", decimalPoint=" + decimalPoint +
                        ", masterUnitsName=" + masterUnitsID +
                        ", numberFormat=" + numberFormat +
                        '}';
            }

            /// <summary>
            /// Compares an operation history and a history that is defined in the database. 
            /// </summary>
            /// <param name="target">target data</param>
            /// <returns>True: match, false: dismatch</returns>
            public virtual bool Equals(Item target)
            {
                // historyTimeStamp
                if (this.historyTimeStamp != null)
                {
                    // Each reference field follows the same pattern. Two nulls are equal, and two
                    // non-null strings are compared with string.Equals, which is ordinal and
                    // case-sensitive. A null on one side only means unequal. A null target throws
                    // NullReferenceException at this first access to its fields.
                    if (!historyTimeStamp.Equals(target.historyTimeStamp))
                    {
                        return false;
                    }
                }
                else if (target.historyTimeStamp != null)
                {
                    return false;
                }
                // inverterName 
                if (this.inverterName != null)
                {
                    if (!inverterName.Equals(target.inverterName))
                    {
                        return false;
                    }
                }
                else if (target.inverterName != null)
                {
                    return false;
                }
                // parameterNo 
                if (this.parameterNo != null)
                {
                    if (!parameterNo.Equals(target.parameterNo))
                    {
                        return false;
                    }
                }
                else if (target.parameterNo != null)
                {
                    return false;
                }
                // parameterSrgKey 
                if (this.parameterSrgKey != target.parameterSrgKey)
                {
                    return false;
                }

                //address
                if (this.address != target.address)
                {
                    return false;
                }

                // parameterName
                if (this.parameterName != null)
                {
                    if (!parameterName.Equals(target.parameterName))
                    {
                        return false;
                    }
                }
                else if (target.parameterName != null)
                {
                    return false;
                }
                //displayDefaultValue
                if (this.displayDefaultValue != null)
                {
                    if (!displayDefaultValue.Equals(target.displayDefaultValue))
                    {
                        return false;
                    }
                }
                else if (target.displayDefaultValue != null)
                {
                    return false;
                }
                //defaultValue
                if (this.defaultValue != target.defaultValue)
                {
                    return false;
                }
                // displayOldValue
                if (this.displayOldValue != null)
                {
                    if (!displayOldValue.Equals(target.displayOldValue))
                    {
                        return false;
                    }
                }
                else if (target.displayOldValue != null)
                {
                    return false;
                }
                // nowValue
                if (this.nowValue != null)
                {
                    // nowValue holds the raw new value, so two items with the same display text
                    // but different raw values are unequal.
                    if (!nowValue.Equals(target.nowValue))
                    {
                        return false;
                    }
                }
                else if (target.nowValue != null)
                {
                    return false;
                }
                // oldValue
                if (this.oldValue != null)
                {
                    if (!oldValue.Equals(target.oldValue))
                    {
                        return false;
                    }
                }
                else if (target.oldValue != null)
                {
                    return false;
                }
                // displayNewValue
                if (this.displayNewValue != null)
                {
                    if (!displayNewValue.Equals(target.displayNewValue))
                    {
                        return false;
                    }
                }
                else if (target.displayNewValue != null)
                {
                    return false;
                }
                // units 
                if (this.units != target.units)
                {
                    return false;
                }
                // dialogType 
                if (this.dialogType != target.dialogType)
                {
                    return false;
                }

                // attribute 
                if (this.attribute != null)
                {
                    // attribute is compared through AttributeData's own Equals.
                    if (!attribute.Equals(target.attribute))
                    {
                        return false;
                    }
                }
                else if (target.attribute != null)
                {
                    return false;
                }

                // decimalPoint 
                if (this.decimalPoint != target.decimalPoint)
                {
                    return false;
                }

                // masterUnitsName 
                if (this.masterUnitsID != target.masterUnitsID)
                {
                    return false;
                }

                // numberFormat 
                if (this.numberFormat != target.numberFormat)
                {
                    return false;
                }

                // favoriteParam 
                if (this.isFavoriteParameter != target.isFavoriteParameter)
                {
                    return false;
                }

                // isPrefixA2 
                if (!this.isPrefixA2.Equals(target.isPrefixA2))
                {
                    return false;
                }

                // Reached only when every compared field matched. historyId, oldDigitValue,
                // newDigitValue and isConvertUx are not compared, so items that differ only in
                // those count as equal. This is an overload taking Item, so Equals(object) and
                // GetHashCode are unchanged, and List.Contains still compares references.
                return true;
            }
        }
    }
}
