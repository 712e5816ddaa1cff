/*
 * Carries one favorite parameter's settings for display: its numbers, name, value text, received
 * data, address, range, decimal point, display format, unit id, dialog type and sign flag, mostly
 * through plain get and set pairs. The value is kept as text, so SetFavoriteParameterValue
 * converts an integer on the way in. GetValueUnit is the only member that reaches outside the
 * object: it looks the unit id up in the units map held by the InverterInformation singleton's
 * database data. ToString joins the parameter number, line text and value into a compact one-line
 * description.
 */
namespace DriveWizard.Utils.DataItem
{
    using Drivewizard.Application;
    using System;
    using System.Collections.Generic;
    public class FavoriteParameterData
    {
        /// <summary>
        /// Holds the class name, read from the type so it follows a rename.
        /// </summary>
        public static readonly String Tag = typeof(FavoriteParameterData).Name;

        private string mParameterNo;
        private String mFavoriteParameterNo;
        private string mFavoriteParameterName;
        private string mFavoriteParameterValue;
        private string mReceiveData;
        private int mBitPosition;
        private int mAddress;
        private int mValueInit;
        private int mValueMin;
        private int mValueMax;
        private int mDecimalPoint;
        /// <summary>
        /// Starts empty rather than null, so ToString shows blank text for it.
        /// </summary>
        private string mFavoriteParameterLine = string.Empty;
        /// <summary>
        /// Stays -1 until SetNumberDisplayFormat is called.
        /// </summary>
        private int mNumberDisplayFormat = -1;
        private int mUnitId;
        private int mDialogType;
        private bool mIsEnabled;
        private bool mIsMinusSign;
        private bool[] mBooleanArray = new bool[1];

        public override string ToString()
        {
            // Each part is prefixed with a space, so parameter number P1, an empty line and value
            // 5 give " P1  5".
            return " " + mParameterNo + " " + mFavoriteParameterLine + " " + mFavoriteParameterValue;
        }
        public virtual String GetParameterNo()
        {
            return mParameterNo;
        }
        public virtual void SetParameterNo(string mParameterNo)
        {
            this.mParameterNo = mParameterNo;
        }
        public virtual String GetFavoriteParameterNo()
        {
            return mFavoriteParameterNo;
        }
        public virtual void SetFavoriteParameterNo(string mParameterNo)
        {
            mFavoriteParameterNo = mParameterNo;
        }
        public virtual String GetFavoriteParameterName()
        {
            return mFavoriteParameterName;
        }
        public virtual void SetFavoriteParameterName(string value)
        {
            mFavoriteParameterName = value;
        }
        public virtual string GetFavoriteParameterValue()
        {
            return mFavoriteParameterValue;
        }
        public virtual void SetFavoriteParameterValue(int value)
        {
            // Stored as decimal text, so 25 becomes "25"; the getter returns that string, not the
            // integer.
            mFavoriteParameterValue = value.ToString();
        }
        public virtual int GetBitPosition()
        {
            return mBitPosition;
        }
        public virtual int GetAddress()
        {
            return mAddress;
        }
        public virtual void SetAddress(int address)
        {
            mAddress = address;
        }
        public virtual int GetValueInit()
        {
            return mValueInit;
        }
        public virtual void SetValueInit(int value)
        {
            mValueInit = value;
        }
        public virtual int GetValueMin()
        {
            return mValueMin;
        }
        /// <summary>
        /// Unlike the other setters it also returns the stored value.
        /// </summary>
        public virtual int SetValueMin(int valueMin)
        {
            return mValueMin = valueMin;
        }
        public virtual int GetValueMax()
        {
            return mValueMax;
        }
        public virtual void SetValueMax(int valueMax)
        {
            mValueMax = valueMax;
        }
        public virtual int GetDecimalPoint()
        {
            return mDecimalPoint;
        }
        public virtual void SetDecimalPoint(int decimalPoint)
        {
            mDecimalPoint = decimalPoint;
        }
        public virtual int GetUnitId()
        {
            return mUnitId;
        }
        public virtual void SetUnitId(int value)
        {
            mUnitId = value;
        }
        public virtual int GetDialogType()
        {
            return mDialogType;
        }
        public virtual void SetDialogType(int dialogType)
        {
            mDialogType = dialogType;
        }
        public virtual bool IsEnabled()
        {
            return mIsEnabled;
        }
        public virtual int GetNumberDisplayFormat()
        {
            return mNumberDisplayFormat;
        }
        public virtual void SetNumberDisplayFormat(int numberDisplayFormat)
        {
            mNumberDisplayFormat = numberDisplayFormat;
        }
        public virtual string GetValueUnit()
        {
            String valueUnit = string.Empty;
            Dictionary<int, string> unitsMap = InverterInformation.GetInstance().GetInverterDbData().GetUnitsMap();
            // A unit id of -1 or a missing map skips the lookup and yields an empty string.
            if (unitsMap != null && mUnitId != -1)
            {
                // On a miss TryGetValue sets the out value to null, and the check below turns
                // that, or a null stored in the map, into an empty string; for example unit id 7
                // absent from the map gives "".
                unitsMap.TryGetValue(mUnitId, out valueUnit);
                if (valueUnit == null)
                {
                    valueUnit = string.Empty;
                }
            }
            return valueUnit;
        }
        public virtual bool IsMinusSign()
        {
            return mIsMinusSign;
        }
        public virtual void SetIsMinusSign(bool value)
        {
            mIsMinusSign = value;
        }
        public virtual int DescribeContents()
        {
            // Always 0; no state of the object affects it.
            return 0;
        }
        public virtual String GetReceiveData()
        {
            return mReceiveData;
        }
        public virtual void SetReceiveData(string mReceiveData)
        {
            this.mReceiveData = mReceiveData;
        }
    }
}
