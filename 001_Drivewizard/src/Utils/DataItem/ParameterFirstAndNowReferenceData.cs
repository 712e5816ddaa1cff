/*
 * Holds one parameter row that pairs its current value with its first value, along with title,
 * literal value, dialog type, number display format, favorite flag, two boolean flags and the full
 * database setting item. Everything is set in the constructor; afterwards the parameter number,
 * literal value, dialog type and favorite flag have setters, and the now value changes only
 * through NotifyObservers, which ignores values StringUtils.IsNotEmpty rejects.
 */
namespace DriveWizard.Utils.DataItem
{
    using System;
    using DriveWizard.Component.Database;
    using static DriveWizard.Component.Utils.SmartOperatorUtil;

    public class ParameterFirstAndNowReferenceData
    {
        public static readonly String Tag = typeof(ParameterLineData).Name;

        private string mParameterNo;
        private string mParameterName;
        private string mNowValue;
        private string mFirstValue;
        private int mNowLiteralValue;
        private int mDialogType;
        private bool mIsFavoriteParameter;
        /// <summary>
        /// Starts at -1, but the constructor always overwrites it with the format argument.
        /// </summary>
        private int mNumberDisplayFormat = -1;
        private bool isPrefixA2;
        private bool isConvertUx;
        private DbOperationParameterSettingModel.Item mItemAllData;


        /// <summary>
        /// Arguments are copied field by field, and the item is stored so GetItemData hands back
        /// what was passed here.
        /// </summary>
        public ParameterFirstAndNowReferenceData(String parameterNo, string parameterTitle, string nowValue, string firstValue, int nowLiteralValue, int dialogType, int format,
                                                bool isFavoriteParameter, bool isPrefixA2, bool isConvertUx, DbOperationParameterSettingModel.Item itemData)
        {
            mParameterNo = parameterNo;
            mParameterName = parameterTitle;
            mNowValue = nowValue;
            mFirstValue = firstValue;
            mNowLiteralValue = nowLiteralValue;
            mDialogType = dialogType;
            mNumberDisplayFormat = format;
            mIsFavoriteParameter = isFavoriteParameter;
            this.isPrefixA2 = isPrefixA2;
            this.isConvertUx = isConvertUx;
            this.mItemAllData = itemData;
        }
        public virtual String GetParameterNo()
        {
            return mParameterNo;
        }
        public virtual void SetParameterNo(string value)
        {
            mParameterNo = value;
        }
        public virtual string GetParameterTitle()
        {
            return mParameterName;
        }
        public virtual string GetNowValue()
        {
            return mNowValue;
        }
        public virtual string GetFirstValue()
        {
            return mFirstValue;
        }
        public virtual int GetNowLiteralValue()
        {
            return mNowLiteralValue;
        }
        /// <summary>
        /// Changes only the integer literal value; the now value text is not touched, so the two
        /// can differ until NotifyObservers updates the text.
        /// </summary>
        public virtual void SetNowLiteralValue(int mvNowValue)
        {
            mNowLiteralValue = mvNowValue;
        }
        public virtual int GetDialogType()
        {
            return mDialogType;
        }

        public int GetNumberDisplayFormat()
        {
            return mNumberDisplayFormat;
        }

        public virtual void SetDialogType(int mDialogType)
        {
            this.mDialogType = mDialogType;
        }

        public override string ToString()
        {
            // Parameter number, name, now value and first value separated by spaces; the literal
            // value and flags are left out.
            return mParameterNo + " " + mParameterName + " " + mNowValue + " " + mFirstValue;
        }

        public virtual void NotifyObservers(string value)
        {
            // When the check fails the previous now value stays, so the row keeps its last
            // accepted value.
            if (StringUtils.IsNotEmpty(value) == true)
            {
                mNowValue = value;
            }
        }

        public virtual int DescribeContents()
        {
            // Always 0, whatever the object holds.
            return 0;
        }
        public virtual bool IsFavoriteParameter()
        {
            return mIsFavoriteParameter;
        }
        public virtual void SetIsFavoriteParameter(bool mIsFavoriteParameter)
        {
            this.mIsFavoriteParameter = mIsFavoriteParameter;
        }
        public virtual bool IsPrefixA2()
        {
            return isPrefixA2;
        }
        public virtual bool IsConvertUx()
        {
            return isConvertUx;
        }

        public DbOperationParameterSettingModel.Item GetItemData()
        {
            return mItemAllData;
        }
    }
}
