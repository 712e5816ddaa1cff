/*
 * Holds the state of one parameter or monitor row for listing and editing: number, name, raw and
 * displayed value, value range, address and display formatting. Constructors fill sentinel
 * defaults (-1 for value, min, max, unit and decimal point, bit position "0").
 * SetParameterAttribute then copies the formatting from an AttributeData and reports whether
 * anything that affects display changed. The stored formatting drives the display-value setters
 * through digit count and zero padding, SetParameterEditDialogValue through the sign flag, and
 * ShowStrToValue through the decimal point. The mIsShown flag gates when display text may be
 * overwritten, and unit text is looked up from the inverter database.
 */
using DriveWizard.Component.Memobus.Data;
using static DriveWizard.Component.Utils.SmartOperatorUtil;
using System.Collections.Generic;
using System.Globalization;
using Drivewizard.Application;

namespace DriveWizard.Utils.DataItem
{
	public class ParameterLineData
	{
		/// <summary>
		/// Holds the class name, "ParameterLineData", taken through typeof so it follows a rename.
		/// </summary>
		public static readonly string Tag = typeof(ParameterLineData).Name;
		/// <summary>
		/// Row kind constants; only the constructors that take targetKind set mKind, so rows made
		/// by the others report kind 0, which matches none of them.
		/// </summary>
		public const int KindList = 1;

		public const int KindPicker = 2;

		public const int KindSeek = 3;

		/// <summary>
		/// Dialog types as MemobusUtils.GetDialogType sets them: 0 numeric entry, 1 selection
		/// setting, 3 parameter-number value of an A2-prefixed parameter.
		/// </summary>
		public const int DIALOG_TYPE_TEXTBOX = 0;
		public const int DIALOG_TYPE_RADIO = 1;
		public const int DIALOG_TYPE_LINK = 3;

		/// <summary>
		/// Number display formats (attribute Base) as NumericalUtils.GetParameterValueFormat reads
		/// them: 0 decimal, 1 hexadecimal, 2 binary.
		/// </summary>
		public const int NumberDisplayFormatV10 = 0;
		public const int NumberDisplayFormatV16 = 1;
		public const int NumberDisplayFormatV2 = 2;
		private int mKind;
		private string mCategoryId;
		private string mParameterNo;
		private int mParameterSrgKey;
		private string mParameterName;
		private string mParameterDisplayValue;
		/// <summary>
		/// Value fields start at -1 so a row that was never read can be told apart from one holding
		/// 0.
		/// </summary>
		private int mParameterValue = -1;
		private int mParameterOldValue = -1;
		private int mOriginalParameterValue = -1;
		private int mParameterValueIndex;
		private string mBitPosition;
		private int mAddress;
		private int mValueInit;
		private int mValueMin;
		private int mValueMax;
		private int mDecimalPoint;
		private int mUnitId;

		/// <summary>
		/// 異常データの判定 </summary>
		private bool mIsAlarmData;
		/// <summary>
		/// Constructors set this to 4, none of the three dialog constants, until
		/// SetParameterAttribute or SetDialogType replaces it.
		/// </summary>
		private int mDialogType;
		private bool mIsEnabled;
		private bool mIsExist;
		private bool mIsEdit;
		private bool mIsMismatch;
		/// <summary>
		/// While false, the display-value setters store any value, even empty; once true, only
		/// non-empty values that differ from the stored text are kept.
		/// </summary>
		private bool mIsShown;
		private bool mNormCurrent;
		private bool mIsMinusSign;
		private bool mIsGetMinMax;
		private bool mIsTenHour;
		private bool mIsMemAbs;
		/// <summary>
		/// Stays -1, matching none of the 0/1/2 formats, until an attribute supplies its Base
		/// value.
		/// </summary>
		private int mNumberDisplayFormat = -1;
		private int mNumberOfDigits;
		private bool mIsZeroPadding;
		private string mSubCategory;
		private bool mUnregistXml;
		private bool mIsFavoriteParameter;
		private bool isPrefixA2;
		private bool isConvertUx;

		/// <summary>
		/// Sets none of the sentinels, so min, max, unit, decimal point and dialog type stay 0 and
		/// bit position stays null.
		/// </summary>
		public ParameterLineData()
		{
		}

		/// <summary>
		/// Builds a row known only by number and sub-category; kind, category and name stay unset.
		/// </summary>
		public ParameterLineData(string no, string subCategory)
		{
			mParameterNo = no;
			mSubCategory = subCategory;

			mParameterNo = no;
			mParameterDisplayValue = string.Empty;
			mBitPosition = "0";
			mValueMin = -1;
			mValueMax = -1;
			mUnitId = -1;
			mDecimalPoint = -1;
			mDialogType = 4;
			mIsEnabled = false;
			mIsExist = false;
			mIsEdit = false;
			mIsMismatch = false;
			mIsShown = false;
			mIsMinusSign = false;
			mUnregistXml = false;
			isPrefixA2 = false;
			mNormCurrent = false;
			mIsTenHour = false;
		}

		/// <summary>
		/// Same defaults as the two-argument constructor, plus the memory address.
		/// </summary>
		public ParameterLineData(string no, string subCategory, int address)
		{
			mParameterNo = no;
			mSubCategory = subCategory;

			mParameterNo = no;
			mParameterDisplayValue = string.Empty;
			mBitPosition = "0";
			mValueMin = -1;
			mValueMax = -1;
			mUnitId = -1;
			mDecimalPoint = -1;
			mDialogType = 4;
			mIsEnabled = false;
			mIsExist = false;
			mIsEdit = false;
			mIsMismatch = false;
			mIsShown = false;
			mIsMinusSign = false;
			mUnregistXml = false;
			isPrefixA2 = false;
			mNormCurrent = false;
			mIsTenHour = false;
			mAddress = address;
		}

		/// <summary>
		/// The titled constructors store kind, category, name and alarm flag and apply the same
		/// sentinel defaults as the others.
		/// </summary>
		public ParameterLineData(int targetKind, string categoryId, string no, string title, bool isAlarmData)
		{
			mKind = targetKind;
			mCategoryId = categoryId;

			mParameterNo = no;
			mParameterName = title;
			mParameterDisplayValue = string.Empty;
			mBitPosition = "0";
			mValueMin = -1;
			mValueMax = -1;
			mIsAlarmData = isAlarmData;
			mUnitId = -1;
			mDecimalPoint = -1;
			mDialogType = 4;
			mIsEnabled = false;
			mIsExist = false;
			mIsEdit = false;
			mIsMismatch = false;
			mIsShown = false;
			mIsMinusSign = false;
			mUnregistXml = false;
			isPrefixA2 = false;
			mNormCurrent = false;
			mIsTenHour = false;
			mIsMemAbs = false;
		}

		public ParameterLineData(int targetKind, string categoryId, string no, string title, bool isAlarmData, bool isEnable)
		{
			mKind = targetKind;
			mCategoryId = categoryId;

			mParameterNo = no;
			mParameterName = title;
			mParameterDisplayValue = string.Empty;
			mBitPosition = "0";
			mValueMin = -1;
			mValueMax = -1;
			mIsAlarmData = isAlarmData;
			mUnitId = -1;
			mDecimalPoint = -1;
			mDialogType = 4;
			mIsEnabled = isEnable;
			mIsExist = false;
			mIsEdit = false;
			mIsMismatch = false;
			mIsShown = false;
			mIsMinusSign = false;
			mUnregistXml = false;
			isPrefixA2 = false;
			mNormCurrent = false;
			mIsTenHour = false;
			mIsMemAbs = false;
		}

		/// <summary>
		/// parameterValue is stored straight as display text, bypassing the zero padding and
		/// mIsShown gate of SetParameterDisplayValue.
		/// </summary>
		public ParameterLineData(int targetKind, string categoryId, string no, string title, string parameterValue, bool isAlarmData, bool isEnable)
		{
			mKind = targetKind;
			mCategoryId = categoryId;

			mParameterNo = no;
			mParameterName = title;
			mParameterDisplayValue = parameterValue;
			mBitPosition = "0";
			mValueMin = -1;
			mValueMax = -1;
			mIsAlarmData = isAlarmData;
			mUnitId = -1;
			mDecimalPoint = -1;
			mDialogType = 4;
			mIsEnabled = isEnable;
			mIsExist = false;
			mIsEdit = false;
			mIsMismatch = false;
			mIsShown = false;
			mIsMinusSign = false;
			mUnregistXml = false;
			isPrefixA2 = false;
			mNormCurrent = false;
			mIsTenHour = false;
			mIsMemAbs = false;
		}

		/// <summary>
		/// Takes the bit position string instead of the default "0".
		/// </summary>
		public ParameterLineData(int targetKind, string categoryId, string no, string title, string bitPosition, bool isAlarmData)
		{
			mKind = targetKind;
			mCategoryId = categoryId;

			mParameterNo = no;
			mParameterName = title;
			mParameterDisplayValue = string.Empty;

			mBitPosition = bitPosition;
			mValueMin = -1;
			mValueMax = -1;
			mUnitId = -1;
			mDecimalPoint = -1;
			mIsAlarmData = isAlarmData;
			mDialogType = 4;
			mIsEnabled = false;
			mIsExist = false;
			mIsEdit = false;
			mIsMismatch = false;
			mIsShown = false;
			mIsMinusSign = false;
			mUnregistXml = false;
			isPrefixA2 = false;
			mNormCurrent = false;
			mIsTenHour = false;
			mIsMemAbs = false;
		}

		/// <summary>
		/// Fullest constructor, also recording the srg key and the address.
		/// </summary>
		public ParameterLineData(int targetKind, string categoryId, string no, int srgKey, string title, string bitPosition, int address, bool isAlarmData)
		{
			mKind = targetKind;
			mCategoryId = categoryId;

			mParameterNo = no;
			mParameterSrgKey = srgKey;
			mParameterName = title;
			mParameterDisplayValue = string.Empty;
			mBitPosition = bitPosition;
			mUnitId = -1;
			mValueMin = -1;
			mValueMax = -1;
			mDecimalPoint = -1;
			mAddress = address;
			mIsAlarmData = isAlarmData;
			mDialogType = 4;
			mIsEnabled = false;
			mIsExist = false;
			mIsEdit = false;
			mIsMismatch = false;
			mIsShown = false;
			mIsMinusSign = false;
			mUnregistXml = false;
			isPrefixA2 = false;
			mNormCurrent = false;
			mIsTenHour = false;
			mIsMemAbs = false;
		}

		public virtual void SetIsAlarmData(bool value)
		{
			mIsAlarmData = value;
		}

		public virtual bool IsAlarmData()
		{
			return mIsAlarmData;
		}

		public virtual bool IsNormCurrent()
		{
			return mNormCurrent;
		}

		public virtual void SetNormCurrent(bool normCurrent)
		{
			mNormCurrent = normCurrent;
		}

		public virtual string GetValueUnit()
		{
			// Returns empty text when the unit id is -1, the map is null, the map has no entry for
			// the id, or the entry is null; the map is fetched from the inverter database on each
			// call.
			string unit = string.Empty;
			Dictionary<int, string> unitMap = InverterInformation.GetInstance().GetInverterDbData().GetUnitsMap();
			if (unitMap != null && mUnitId != -1)
			{
				if (unitMap.ContainsKey(mUnitId))
				{
					unit = unitMap[mUnitId];
					if (unit == null)
					{
						unit = string.Empty;
					}
				}
			}
			return unit;
		}

		public virtual int GetParameterValueIndex()
		{
			return mParameterValueIndex;
		}

		public virtual void SetAddress(int value)
		{
			mAddress = value;
		}

		public virtual int GetAddress()
		{
			return mAddress;
		}

		public virtual void SetParameterSrgKey(int mParameterSrgKey)
		{
			this.mParameterSrgKey = mParameterSrgKey;
		}

		public virtual int GetParameterSrgKey()
		{
			return mParameterSrgKey;
		}

		public virtual string GetParameterDisplayValue()
		{
			return mParameterDisplayValue;
		}

		public virtual int GetParameterValue()
		{
			return mParameterValue;
		}

		public virtual int GetParameterOldValue()
		{
			return mParameterOldValue;
		}

		public virtual void SetParameterOldValue(int value)
		{
			mParameterOldValue = value;
		}

		public virtual int GetOriginalParameterValue()
		{
			return mOriginalParameterValue;
		}

		public virtual void SetParameterDisplayValue(string value)
		{
			// Comparison is against the stored padded text, so giving "12" when "00012" is stored
			// passes the check and stores the same padded text again.
			if ((StringUtils.IsNotEmpty(value) && !value.Equals(mParameterDisplayValue)) || !mIsShown)
			{
				if (mIsZeroPadding && mNumberOfDigits != 0)
				{
					try
					{
						// Pads as an integer: with 5 digits "12" becomes "00012" and "-5" becomes
						// "-00005". Non-integer text makes Convert.ToInt32 throw; the exception is
						// logged and the text is stored unpadded.
						value = string.Format("{0:D" + mNumberOfDigits + "}", System.Convert.ToInt32(value));
					}
					catch (System.Exception e)
					{
						LogUtil.d("SetParameterDisplayValue", e.ToString());
					}
				}
				mParameterDisplayValue = value;
			}
		}

		/// <summary>
		/// Under C# overload rules a call with one string argument binds to the single-parameter
		/// version above, so this one runs only when desc is passed.
		/// </summary>
		public virtual void SetParameterDisplayValue(string value, string desc = "")
		{
			if ((StringUtils.IsNotEmpty(value) && !value.Equals(mParameterDisplayValue)) || !mIsShown)
			{
				if (mIsZeroPadding && mNumberOfDigits != 0)
				{
					try
					{
						// Pads by characters, not by number: "12" with 5 digits becomes "00012"; a
						// negative digit count throws, which is logged and leaves the text
						// unpadded. desc is appended after padding, so it never counts toward the
						// width.
						value = value.PadLeft(mNumberOfDigits, '0');
					}
					catch (System.Exception e)
					{
						LogUtil.d("SetParameterDisplayValue", e.ToString());
					}
				}
				mParameterDisplayValue = value + desc;
			}
		}

		/// <summary>
		/// Builds the same text as the desc overload but returns it without storing it and without
		/// the mIsShown gate; empty values skip padding.
		/// </summary>
		public string CreateParameterDisplayValue(string value, string desc = "")
		{
			{
				if (StringUtils.IsNotEmpty(value) && mIsZeroPadding && mNumberOfDigits != 0)
				{
					try
					{
						value = value.PadLeft(mNumberOfDigits, '0');
					}
					catch (System.Exception e)
					{
						LogUtil.d("CreateParameterDisplayValue", e.ToString());
					}
				}
				return value + desc;
			}
		}

		/// <summary>
		/// Same update gate as SetParameterDisplayValue, but the bit text is stored as given, never
		/// padded.
		/// </summary>
		public virtual void SetParameterDisplayBitValue(string value)
		{
			if ((StringUtils.IsNotEmpty(value) && !value.Equals(mParameterDisplayValue)) || !mIsShown)
			{
				mParameterDisplayValue = value;
			}
		}

		public virtual void SetParameterValue(int value)
		{
			if (mParameterValue != value)
			{
				mParameterValue = value;
			}
		}

		public virtual void SetParameterNo(string value)
		{
			mParameterNo = value;
		}

		public virtual void SetParameterName(string value)
		{
			mParameterName = value;
		}

		public virtual string GetParameterName()
		{
			return mParameterName;
		}

		public virtual string GetParameterNo()
		{
			return mParameterNo;
		}

		public virtual int GetKind()
		{
			return mKind;
		}

		public virtual string GetSubCategory()
		{
			return mSubCategory;
		}

		public virtual void SetFavoriteSubCategory(string subCategory)
		{
			mSubCategory = subCategory;
		}

		public virtual int GetDialogType()
		{
			return mDialogType;
		}

		public virtual void SetDialogType(int value)
		{
			mDialogType = value;
		}

		public virtual string GetBitPosition()
		{
			return mBitPosition;
		}

		public virtual void SetBitPosition(string bitPosition)
		{
			mBitPosition = bitPosition;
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

		public virtual void SetValueMin(int mValueMin)
		{
			this.mValueMin = mValueMin;
		}

		public virtual int GetValueMax()
		{
			return mValueMax;
		}

		public virtual void SetValueMax(int mValueMax)
		{
			this.mValueMax = mValueMax;
		}

		public virtual int GetDecimalPoint()
		{
			return mDecimalPoint;
		}

		public virtual void SetDecimalPoint(int value)
		{
			mDecimalPoint = value;
		}

		public virtual int GetUnitId()
		{
			return mUnitId;
		}

		public virtual void SetUnitId(int value)
		{
			mUnitId = value;
		}

		public virtual void SetUnregistXml(bool value)
		{
			mUnregistXml = value;
		}

		public virtual bool IsUnregistXml()
		{
			return mUnregistXml;
		}

		public virtual bool IsEnabled()
		{
			return mIsEnabled;
		}

		public virtual void SetIsEnable(bool isEnabled)
		{
			mIsEnabled = isEnabled;
		}

		public virtual void SetIsExist(bool isExist)
		{
			mIsExist = isExist;
		}

		public virtual bool IsEdit()
		{
			return mIsEdit;
		}

		public virtual void SetIsEdit(bool isEdit)
		{
			mIsEdit = isEdit;
		}

		public virtual void SetIsMismatch(bool isMismatch)
		{
			mIsMismatch = isMismatch;
		}

		public virtual bool IsMismatch()
		{
			return mIsMismatch;
		}

		public virtual void SetIsShown(bool value)
		{
			mIsShown = value;
		}

		public virtual int GetNumberDisplayFormat()
		{
			return mNumberDisplayFormat;
		}

		public virtual void SetNumberDisplayFormat(int mNumberDisplayFormat)
		{
			this.mNumberDisplayFormat = mNumberDisplayFormat;
		}

		public virtual bool IsMinusSign()
		{
			return mIsMinusSign;
		}

		public virtual void SetIsMinusSign(bool value)
		{
			// While MemAbs is set the sign flag is forced false whatever value is passed.
			if (IsMemAbs())
			{
				mIsMinusSign = false;
			}
			else
			{
				mIsMinusSign = value;
			}

		}

		public virtual void SetTenHour(bool value)
		{
			mIsTenHour = value;
		}

		public virtual bool IsTenHour()
		{
			return mIsTenHour;
		}

		public virtual void SetMemAbs(bool value)
		{
			mIsMemAbs = value;
		}

		public virtual bool IsMemAbs()
		{
			return mIsMemAbs;
		}

		public virtual void SetIsZeroPadding(bool mIsZeroPadding)
		{
			this.mIsZeroPadding = mIsZeroPadding;
		}

		public bool IsZeroPadding()
		{
			return mIsZeroPadding;
		}

		public virtual void SetNumberOfDigits(int mNumberOfDigits)
		{
			this.mNumberOfDigits = mNumberOfDigits;
		}

		public virtual int GetNumberOfDigits()
		{
			return mNumberOfDigits;
		}

		/// <summary>
		/// Snapshots nine formatting properties, applies the attribute, then returns true if any of
		/// them differs. Zero padding, alarm and norm-current are not in the snapshot, so a change
		/// to those alone returns false.
		/// </summary>
		public virtual bool SetParameterAttribute(AttributeData attribute, string targetParameterNo)
		{
			bool isChanged = false;

			int displayFormatBeforeChra = GetNumberDisplayFormat();
			bool isMinusSignBeforeChage = IsMinusSign();
			int decimalPointBeforeChage = GetDecimalPoint();
			int unitIdBeforeChage = GetUnitId();
			int dialogTypeBeforeChage = GetDialogType();
			int numberOfDigitsBeforeChage = GetNumberOfDigits();
			bool prefixA2BeforeChage = IsPrefixA2();
			bool tenHourBeforeChage = IsTenHour();
			bool memAbsBeforeChange = IsMemAbs();

			// Monitor attributes leave dialog type and the A2 prefix untouched; other attributes
			// leave MemAbs, alarm, norm-current and ten-hour as they were, so a MemAbs set earlier
			// still forces the sign off.
			if (attribute.GetType().Equals(AttributeData.ParameterType.Monitor))
			{
				SetNumberDisplayFormat(attribute.GetDisplayAttributeDetailValue(AttributeData.MonDisplayAttrEnum.Base));
				// MemAbs is set before Sign because SetIsMinusSign clears the sign whenever MemAbs
				// is on; swapping them would let a stale MemAbs decide the sign.
				SetMemAbs(attribute.GetDisplayAttributeDetailValue(AttributeData.MonDisplayAttrEnum.MemAbs) == 1);
				SetIsMinusSign(attribute.GetDisplayAttributeDetailValue(AttributeData.MonDisplayAttrEnum.Sign) == 1);
				SetDecimalPoint(attribute.GetDisplayAttributeDetailValue(AttributeData.MonDisplayAttrEnum.DecimalPoint));
				SetUnitId(attribute.GetUnitId());

				SetNumberOfDigits(attribute.GetDisplayAttributeDetailValue(AttributeData.MonDisplayAttrEnum.NumberOfDigits));
				SetIsZeroPadding(attribute.GetDisplayAttributeDetailValue(AttributeData.MonDisplayAttrEnum.ZeroPadding) == 1);

				SetIsAlarmData(attribute.GetAttributeDetailValue(AttributeData.MonAttrEnum.AlarmCode) == 1);

				SetNormCurrent(attribute.GetDisplayAttributeDetailValue(AttributeData.MonDisplayAttrEnum.NormCurrent) == 1);

				SetTenHour(attribute.GetDisplayAttributeDetailValue(AttributeData.MonDisplayAttrEnum.TenHour) == 1);
			}
			else
			{
				SetNumberDisplayFormat(attribute.GetDisplayAttributeDetailValue(AttributeData.PrmDisplayAttrEnum.Base));
				SetIsMinusSign(attribute.GetDisplayAttributeDetailValue(AttributeData.PrmDisplayAttrEnum.Sign) == 1);
				SetDecimalPoint(attribute.GetDisplayAttributeDetailValue(AttributeData.PrmDisplayAttrEnum.DecimalPoint));

				SetUnitId(attribute.GetUnitId());
				// The dialog type depends on the target parameter number as well as on the
				// attribute.
				SetDialogType(DriveWizard.Component.Memobus.Utils.MemobusUtils.GetDialogType(attribute, targetParameterNo));
				SetNumberOfDigits(attribute.GetDisplayAttributeDetailValue(AttributeData.PrmDisplayAttrEnum.NumberOfDigits));
				SetIsZeroPadding(attribute.GetDisplayAttributeDetailValue(AttributeData.PrmDisplayAttrEnum.ZeroPadding) == 1);
				SetPrefixA2(attribute.GetDisplayAttributeDetailValue(AttributeData.PrmDisplayAttrEnum.ParametersOfPrefixA2) == 1);
			}

			// The chain stops at the first difference; the result equals OR-ing all nine
			// comparisons.
			if (displayFormatBeforeChra != GetNumberDisplayFormat())
			{
				isChanged = true;
			}
			else if (isMinusSignBeforeChage != IsMinusSign())
			{
				isChanged = true;
			}
			else if (decimalPointBeforeChage != GetDecimalPoint())
			{
				isChanged = true;
			}
			else if (unitIdBeforeChage != GetUnitId())
			{
				isChanged = true;
			}
			else if (dialogTypeBeforeChage != GetDialogType())
			{
				isChanged = true;
			}
			else if (numberOfDigitsBeforeChage != GetNumberOfDigits())
			{
				isChanged = true;
			}
			else if (prefixA2BeforeChage != IsPrefixA2())
			{
				isChanged = true;
			}
			else if (tenHourBeforeChage != IsTenHour())
			{
				isChanged = true;
			}
			else if (memAbsBeforeChange != IsMemAbs())
			{
				isChanged = true;
			}

			return isChanged;
		}

		public virtual void SetParameterEditDialogValue(int maxValue, int minValue, int initValue)
		{
			// Signed rows reinterpret each bound as a 16-bit signed value: 65535 becomes -1 and
			// 32768 becomes -32768, while values up to 32767 are unchanged. IsMinusSign reflects
			// the last attribute applied, so SetParameterAttribute has to run first.
			if (IsMinusSign())
			{
				SetValueMax((short)maxValue);
				SetValueMin((short)minValue);
				SetValueInit((short)initValue);
			}
			else
			{
				SetValueMax(maxValue);
				SetValueMin(minValue);
				SetValueInit(initValue);
			}
		}

		public override string ToString()
		{
			// Joins number, name, display text and unit with single spaces after a leading space;
			// the unit lookup runs on every call.
			return " " + mParameterNo + " " + mParameterName + " " + mParameterDisplayValue + " " + GetValueUnit();
		}

		public virtual int DescribeContents()
		{
			return 0;
		}

		public virtual ParameterLineData Clone()
		{
			// MemberwiseClone copies each field; every field is a value type or a string, so the
			// clone shares no mutable state with this row.
			return (ParameterLineData)base.MemberwiseClone();
		}

		public virtual bool IsFavoriteParameter()
		{
			return mIsFavoriteParameter;
		}

		public virtual void SetIsFavoriteParameter(bool mIsFavoriteParameter)
		{
			this.mIsFavoriteParameter = mIsFavoriteParameter;
		}

		public virtual void SetPrefixA2(bool isPrefixA2)
		{
			this.isPrefixA2 = isPrefixA2;
		}

		public virtual bool IsPrefixA2()
		{
			return isPrefixA2;
		}

		public virtual bool IsGetMinMax()
		{
			return mIsGetMinMax;
		}

		public virtual void SetGetMinMax(bool getMinMax)
		{
			mIsGetMinMax = getMinMax;
		}

		public virtual double ShowStrToValue(string str)
		{
			// Turns displayed text into the raw scaled number: with decimal point 1, "12.5" gives
			// 125.0, and with the -1 default the factor is 0.1. Parsing uses en-US, so '.' is the
			// decimal separator whatever the device culture; bad text throws FormatException from
			// double.Parse, which is not caught here.
			int decimalPoint = GetDecimalPoint();
			double max = System.Math.Pow(10.0, decimalPoint);
			CultureInfo culture = new CultureInfo("en-us");
			return double.Parse(str, culture.NumberFormat) * max;
		}

		public virtual void SetConvertUx(bool isConvert)
		{
			isConvertUx = isConvert;
		}

		public virtual bool IsConvertUx()
		{
			return isConvertUx;
		}
	}
}
