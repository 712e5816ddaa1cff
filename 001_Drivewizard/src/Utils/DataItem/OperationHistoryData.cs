/*
 * Records one entry of an operation history: which parameter of which model was changed, with its
 * current, first and reverse values in text and digit form plus display settings. All values come
 * in through the constructor and are read back through getters; only the dialog type and decimal
 * point can change afterwards. GetValueUnit turns the stored unit id into unit text through the
 * units map of the InverterInformation singleton, and ToString joins title, model, parameter
 * number, now and first values and name.
 */
namespace DriveWizard.Utils.DataItem
{
    using Drivewizard.Application;
    using System;
    using System.Collections.Generic;

    public class OperationHistoryData
    {
        private static readonly string logTag = typeof(OperationHistoryData).Name;

        private int mId;
        private string mTitle;
        private string mModelNo;
        private int mParameterSrgKey;
        private string mParameterNo;
        private string mParameterName;
        private string mNowValue;
        private string mNowDigitValue;
        private string mFirstValue;
        private int mOption;
        private int mAddress;
        private string mReverseValue;
        private string mReverseDigitValue;
        private string mValue;
        private int mDialogType;
        private int mUnitsId;
        private int mDecimalPoint;
        private int mNumberFormat;
        /// <summary>
        /// Arguments map to fields by position: NewDigitValue fills the now-digit field,
        /// parameterTitle the name and reserveDigitValue the reverse digit; srgKey comes after
        /// parameterNo in the list.
        /// </summary>
        public OperationHistoryData(int id, string title, string modelNo, string parameterNo, int srgKey, string parameterTitle,
            string nowValue, string NewDigitValue, string firstValue, int option, string reverseValue,
            string reserveDigitValue, string value, int dialogType, int unitsId, int decimalPoint, int numberFormat)
        {
            mId = id;
            mTitle = title;
            mModelNo = modelNo;
            mParameterNo = parameterNo;
            mParameterSrgKey = srgKey;
            mParameterName = parameterTitle;
            mUnitsId = unitsId;
            mNowValue = nowValue;
            mNowDigitValue = NewDigitValue;
            mFirstValue = firstValue;
            mOption = option;
            mReverseValue = reverseValue;
            mReverseDigitValue = reserveDigitValue;
            mValue = value;
            mDialogType = dialogType;
            mDecimalPoint = decimalPoint;
            mNumberFormat = numberFormat;
        }
        public int GetId()
        {
            return mId;
        }
        public virtual string GetValueUnit()
        {
            String valueUnit = string.Empty;
            Dictionary<int, string> unitsMap = InverterInformation.GetInstance().GetInverterDbData().GetUnitsMap();
            // A unit id of -1 or a missing map leaves the result empty without a lookup.
            if (unitsMap != null && mUnitsId != -1)
            {
                // TryGetValue writes null when the id is missing, so the check below keeps the
                // result an empty string rather than null; unit id 3 absent from the map gives "".
                unitsMap.TryGetValue(mUnitsId, out valueUnit);
                if (valueUnit == null)
                {
                    valueUnit = string.Empty;
                }
            }
            return valueUnit;
        }
        public virtual string GetTitle()
        {
            return mTitle;
        }
        public virtual string GetModelNo()
        {
            return mModelNo;
        }
        public virtual string GetParameterNo()
        {
            return mParameterNo;
        }
        public virtual int GetParameterSrgKey()
        {
            return mParameterSrgKey;
        }
        public virtual string GetParameterTitle()
        {
            return mParameterName;
        }
        public virtual string GetNowValue()
        {
            return mNowValue;
        }
        public virtual string GetNowDigitValue()
        {
            return mNowDigitValue;
        }
        public virtual string GetFirstValue()
        {
            return mFirstValue;
        }
        public virtual int GetOption()
        {
            return mOption;
        }
        /// <summary>
        /// No constructor argument or setter assigns the address, so it reads as the int default of
        /// 0.
        /// </summary>
        public virtual int GetAddress()
        {
            return mAddress;
        }

        public virtual string GetReverseValue()
        {
            return mReverseValue;
        }
        public virtual string GetReverseDigitValue()
        {
            return mReverseDigitValue;
        }
        public virtual string GetValue()
        {
            return mValue;
        }
        public virtual int GetDialogType()
        {
            return mDialogType;
        }
        /// <summary>
        /// Together with SetDecimalPoint, the only way to change an entry after construction.
        /// </summary>
        public virtual void SetDialogType(int mDialogType)
        {
            this.mDialogType = mDialogType;
        }
        public virtual int GetUnitsId()
        {
            return mUnitsId;
        }
        public virtual int GetDecimalPoint()
        {
            return mDecimalPoint;
        }
        public virtual void SetDecimalPoint(int mDecimalPoint)
        {
            this.mDecimalPoint = mDecimalPoint;
        }
        public virtual int GetNumberFormat()
        {
            return mNumberFormat;
        }

        /// <summary>
        /// Fields are separated by single spaces, and a null field adds nothing, so only its
        /// surrounding spaces remain.
        /// </summary>
        public override string ToString()
        {
            return mTitle + " " + mModelNo + " " + mParameterNo + " " + mNowValue + " " + mFirstValue + " " + mParameterName;
        }
    }
}
