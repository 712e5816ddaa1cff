/*
 * Decodes a four-value attribute record for a parameter or a monitor into two integer arrays, one
 * of attribute fields and one of display-attribute fields, whose layout depends on the
 * ParameterType given to the constructor. The enums name the array positions for each kind, and
 * the getters, Equals, ToString and GetUnitId all read through those positions. Callers must use
 * the Prm enums with Parameter data and the Mon enums with Monitor data, because the same index
 * means a different field in each layout. Data built from a record of the wrong length, or with
 * the parameterless constructor, keeps null arrays, so the detail getters, Equals and GetUnitId
 * throw on it while ToString returns an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DriveWizard.Component.Memobus.Utils;

namespace DriveWizard.Component.Memobus.Data
{
    public class AttributeData
    {
        /// <summary>
        /// Set only by the two-argument constructor; the parameterless one leaves the default,
        /// Parameter, and this value picks the layout and enum family that apply.
        /// </summary>
        private AttributeData.ParameterType mType;

		/// <summary>
		/// Attribute fields indexed by PrmAttrEnum (7 entries) or MonAttrEnum (6 entries); null
		/// when nothing was decoded.
		/// </summary>
		private int[] mAttrDetail;

		/// <summary>
		/// Display-attribute fields indexed by PrmDisplayAttrEnum (12 entries) or
		/// MonDisplayAttrEnum (10 entries); null when nothing was decoded.
		/// </summary>
		private int[] mDisplayAttrDetail;

		public enum ParameterType
		{
            Parameter,
			Monitor
		}

		/// <summary>
		/// Positions in mAttrDetail for Parameter data; Max equals the entry count, 7, and is not a
		/// valid index.
		/// </summary>
		public enum PrmAttrEnum
		{
            Sign,
			SelectSetting,
			CanChangeInCpf06,
			CanChangeInRunning,
			ParameterAdjustment,
			NotInitioalizedByTheInitialize,
			UnitIdUpper,
			Max
		};
		/// <summary>
		/// Positions in mDisplayAttrDetail for Parameter data; Max equals the entry count, 12.
		/// </summary>
		public enum PrmDisplayAttrEnum
		{
            Base,
			ZeroPadding,
			NotDisplayVerifyMode,
			AccessLevel,
			ParametersOfPrefixA2,
			PoleNum,
			RPM_Hz,
			Size,
			Sign,
			UnitId,
			NumberOfDigits,
			DecimalPoint,
			Max
		};
		/// <summary>
		/// Monitor layout of mAttrDetail; Max is 6, and UnitIdUpper sits at index 5 here but at 6
		/// for parameters.
		/// </summary>
		public enum MonAttrEnum
		{
			Sign,
			AlarmCode,
			Show12Bit,
			WithPrimaryDelayFilter,
			OptionOnly,
			UnitIdUpper,
			Max
		};
		/// <summary>
		/// Monitor layout of mDisplayAttrDetail; Max is 10, and positions 16 and 17 of the record
		/// are not decoded for monitors.
		/// </summary>
		public enum MonDisplayAttrEnum
		{
			Base,
			ZeroPadding,
			NormCurrent,
			TenHour,
			MemAbs,
			Size,
			Sign,
			UnitId,
			NumberOfDigits,
			DecimalPoint,
			Max
		};
		public AttributeData()
		{
		}

		public AttributeData(AttributeData.ParameterType type, int[] values)
		{
			mType = type;
			// Decoding happens only when values has exactly Constants.SimpleAttributeOneOfDataSize
			// entries, and only values[0] to values[3] are read.
			if (values.Length == Constants.SimpleAttributeOneOfDataSize) {
				int[] array = new int[Constants.SimpleAttributeOneOfDataSize];
				array[0] = values[0];
				array[1] = values[1];
				array[2] = values[2];
				array[3] = values[3];
				// The four 8-wide bit strings are joined in order values[0] to values[3], and each
				// field below is then read from this text by a position range between 0 and 31.
				string text = string.Empty;
				text += MemobusUtils.GetBits(array[0], 8);
				text += MemobusUtils.GetBits(array[1], 8);
				text += MemobusUtils.GetBits(array[2], 8);
				text += MemobusUtils.GetBits(array[3], 8);
				// Monitor layout: one-position flags at 31 and 29 to 26, the two-position
				// UnitIdUpper at 24 to 25, then display fields down to 0; position 30 is not read.
				if (type == AttributeData.ParameterType.Monitor) {
					mAttrDetail = new int[6];
					mAttrDetail[0] = MemobusUtils.GetBit2Value(text, 31, 31);
					mAttrDetail[1] = MemobusUtils.GetBit2Value(text, 29, 29);
					mAttrDetail[2] = MemobusUtils.GetBit2Value(text, 28, 28);
					mAttrDetail[3] = MemobusUtils.GetBit2Value(text, 27, 27);
					mAttrDetail[4] = MemobusUtils.GetBit2Value(text, 26, 26);
					mAttrDetail[5] = MemobusUtils.GetBit2Value(text, 24, 25);
					mDisplayAttrDetail = new int[10];
					// Base alone goes through GetBit2ValueBase rather than GetBit2Value; keep that
					// when moving the field.
					mDisplayAttrDetail[0] = MemobusUtils.GetBit2ValueBase(text, 22, 23);
					mDisplayAttrDetail[1] = MemobusUtils.GetBit2Value(text, 21, 21);
					mDisplayAttrDetail[2] = MemobusUtils.GetBit2Value(text, 20, 20);
					mDisplayAttrDetail[3] = MemobusUtils.GetBit2Value(text, 19, 19);
					mDisplayAttrDetail[4] = MemobusUtils.GetBit2Value(text, 18, 18);
					mDisplayAttrDetail[5] = MemobusUtils.GetBit2Value(text, 14, 15);
					mDisplayAttrDetail[6] = MemobusUtils.GetBit2Value(text, 13, 13);
					// UnitId takes five positions, 8 to 12; GetUnitId joins it with UnitIdUpper.
					mDisplayAttrDetail[7] = MemobusUtils.GetBit2Value(text, 8, 12);
					mDisplayAttrDetail[8] = MemobusUtils.GetBit2Value(text, 4, 7);
					mDisplayAttrDetail[9] = MemobusUtils.GetBit2Value(text, 0, 3);
				} else {
					// Parameter layout reads every position from 31 to 26 as a flag plus 24 to 25,
					// and adds PoleNum and RPM_Hz at 17 and 16, giving 7 and 12 entries.
					mAttrDetail = new int[7];
					mAttrDetail[0] = MemobusUtils.GetBit2Value(text, 31, 31);
					mAttrDetail[1] = MemobusUtils.GetBit2Value(text, 30, 30);
					mAttrDetail[2] = MemobusUtils.GetBit2Value(text, 29, 29);
					mAttrDetail[3] = MemobusUtils.GetBit2Value(text, 28, 28);
					mAttrDetail[4] = MemobusUtils.GetBit2Value(text, 27, 27);
					mAttrDetail[5] = MemobusUtils.GetBit2Value(text, 26, 26);
					mAttrDetail[6] = MemobusUtils.GetBit2Value(text, 24, 25);
					mDisplayAttrDetail = new int[12];
					mDisplayAttrDetail[0] = MemobusUtils.GetBit2ValueBase(text, 22, 23);
					mDisplayAttrDetail[1] = MemobusUtils.GetBit2Value(text, 21, 21);
					mDisplayAttrDetail[2] = MemobusUtils.GetBit2Value(text, 20, 20);
					mDisplayAttrDetail[3] = MemobusUtils.GetBit2Value(text, 19, 19);
					mDisplayAttrDetail[4] = MemobusUtils.GetBit2Value(text, 18, 18);
					mDisplayAttrDetail[5] = MemobusUtils.GetBit2Value(text, 17, 17);
					mDisplayAttrDetail[6] = MemobusUtils.GetBit2Value(text, 16, 16);
					mDisplayAttrDetail[7] = MemobusUtils.GetBit2Value(text, 14, 15);
					mDisplayAttrDetail[8] = MemobusUtils.GetBit2Value(text, 13, 13);
					mDisplayAttrDetail[9] = MemobusUtils.GetBit2Value(text, 8, 12);
					mDisplayAttrDetail[10] = MemobusUtils.GetBit2Value(text, 4, 7);
					mDisplayAttrDetail[11] = MemobusUtils.GetBit2Value(text, 0, 3);
				}
			}
		}

		/// <summary>
		/// Hides object.GetType() instead of overriding it, so a call through an object-typed
		/// reference still returns the System.Type, not the ParameterType.
		/// </summary>
		public virtual AttributeData.ParameterType GetType()
		{
			return mType;
		}

		/// <summary>
		/// Throws when the arrays are null or index is Max, and an enum from the other kind reads a
		/// different field: PrmDisplayAttrEnum.UnitId, 9, is DecimalPoint in Monitor data.
		/// </summary>
		public virtual int GetDisplayAttributeDetailValue(AttributeData.PrmDisplayAttrEnum index)
		{
			return mDisplayAttrDetail[(int)index];
		}

		public virtual int GetDisplayAttributeDetailValue(AttributeData.MonDisplayAttrEnum index)
		{
			return mDisplayAttrDetail[(int)index];
		}

		/// <summary>
		/// Same rules as the display getters: PrmAttrEnum.UnitIdUpper is 6, which is out of range
		/// in six-entry Monitor data.
		/// </summary>
		public virtual int GetAttributeDetailValue(AttributeData.PrmAttrEnum index)
		{
			return mAttrDetail[(int)index];
		}

		public virtual int GetAttributeDetailValue(AttributeData.MonAttrEnum index)
		{
			return mAttrDetail[(int)index];
		}

		/// <summary>
		/// Produces an empty string when nothing was decoded; otherwise a dashed frame around the
		/// fields of this instance's kind, with Japanese section titles.
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (mAttrDetail != null && mDisplayAttrDetail != null) {
				stringBuilder.Append("-+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+-\n");
				if (mType == AttributeData.ParameterType.Monitor) {
					stringBuilder.Append("モニタ属性").Append("\n");
					stringBuilder.Append("[SIGN] : ").Append(mAttrDetail[0]).Append(" ");
					stringBuilder.Append("[ALARM_CODE] : ").Append(mAttrDetail[1]).Append(" ");
					stringBuilder.Append("[SHOW_12_BIT] : ").Append(mAttrDetail[2]).Append(" ");
					stringBuilder.Append("[WITH_PRIMARY_DELAY_FILTER] : ").Append(mAttrDetail[3]).Append(" ");
					stringBuilder.Append("[OPTION_ONLY] : ").Append(mAttrDetail[4]).Append(" ");
					stringBuilder.Append("モニタ表示属性").Append("\n");
					stringBuilder.Append("[BASE] : ").Append(mDisplayAttrDetail[0]).Append(" ");
					stringBuilder.Append("[ZERO_PADDING] : ").Append(mDisplayAttrDetail[1]).Append(" ");
					stringBuilder.Append("[NORM_CURRENT] : ").Append(mDisplayAttrDetail[2]).Append(" ");
					stringBuilder.Append("[TEN_HOUR] : ").Append(mDisplayAttrDetail[3]).Append(" ");
					stringBuilder.Append("[MEM_ABS] : ").Append(mDisplayAttrDetail[4]).Append(" ");
					stringBuilder.Append("[SIZE] : ").Append(mDisplayAttrDetail[5]).Append(" ");
					stringBuilder.Append("[SIGN] : ").Append(mDisplayAttrDetail[6]).Append(" ");
					stringBuilder.Append("[UNIT_ID] : ").Append(mDisplayAttrDetail[7]).Append(" ");
					stringBuilder.Append("[NUMBER_OF_DIGITS] : ").Append(mDisplayAttrDetail[8]).Append(" ");
					stringBuilder.Append("[DECIMAL_POINT] : ").Append(mDisplayAttrDetail[9]).Append("\n");
				} else {
					stringBuilder.Append("パラメータ属性").Append("\n");
					stringBuilder.Append("[SIGN] : ").Append(mAttrDetail[0]).Append(" ");
					stringBuilder.Append("[SELECT_SETTING] : ").Append(mAttrDetail[1]).Append(" ");
					stringBuilder.Append("[CAN_CHANGE_IN_CPF06] : ").Append(mAttrDetail[2]).Append(" ");
					stringBuilder.Append("[CAN_CHANGE_IN_RUNNING] : ").Append(mAttrDetail[3]).Append(" ");
					stringBuilder.Append("[PARAMETER_ADJUSTMENT] : ").Append(mAttrDetail[4]).Append(" ");
					stringBuilder.Append("[NOT_INITIOALIZED_BY_THE_INITIALIZE] : ").Append(mAttrDetail[5]).Append("\n");
					stringBuilder.Append("パラメータ表示属性").Append("\n");
					stringBuilder.Append("[BASE] : ").Append(mDisplayAttrDetail[0]).Append(" ");
					stringBuilder.Append("[ZERO_PADDING] : ").Append(mDisplayAttrDetail[1]).Append(" ");
					stringBuilder.Append("[NOT_DISPLAY_VERIFY_MODE] : ").Append(mDisplayAttrDetail[2]).Append(" ");
					stringBuilder.Append("[ACCESS_LEVEL] : ").Append(mDisplayAttrDetail[3]).Append(" ");
					stringBuilder.Append("[PARAMETERS_OF_PREFIX_A2] : ").Append(mDisplayAttrDetail[4]).Append(" ");
					stringBuilder.Append("[POLE_NUM] : ").Append(mDisplayAttrDetail[5]).Append(" ");
					stringBuilder.Append("[RPM_Hz] : ").Append(mDisplayAttrDetail[6]).Append(" ");
					stringBuilder.Append("[SIZE] : ").Append(mDisplayAttrDetail[7]).Append(" ");
					stringBuilder.Append("[SIGN] : ").Append(mDisplayAttrDetail[8]).Append(" ");
					stringBuilder.Append("[UNIT_ID] : ").Append(mDisplayAttrDetail[9]).Append("\n");
					stringBuilder.Append("[NUMBER_OF_DIGITS] : ").Append(mDisplayAttrDetail[10]).Append(" ");
					stringBuilder.Append("[DECIMAL_POINT] : ").Append(mDisplayAttrDetail[11]).Append(" ");
				}
				stringBuilder.Append("-+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+--+-\n");
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Overload taking AttributeData, not an override of object.Equals(object). Compares
		/// position by position over this instance's array lengths, so diffData should be decoded
		/// for the same kind: shorter arrays in diffData throw, and mType itself is not compared.
		/// Returns false at the first differing entry and true only when every entry matches.
		/// </summary>
		public virtual bool Equals(AttributeData diffData)
		{
			int num;
			List<MonAttrEnum> list;
			MonAttrEnum monAttrEnum;
			if (mType == AttributeData.ParameterType.Monitor) {
				// Enum.GetValues yields values in ascending order, so list2[i] is simply index i,
				// and the loop stops before Max.
				List<AttributeData.MonDisplayAttrEnum> list2 = (from AttributeData.MonDisplayAttrEnum x in Enum.GetValues(typeof(AttributeData.MonDisplayAttrEnum))
					select x).ToList<AttributeData.MonDisplayAttrEnum>();
				for (int i = 0; i < mDisplayAttrDetail.Length; i++) {
					AttributeData.MonDisplayAttrEnum index = list2[i];
					int displayAttributeDetailValue = GetDisplayAttributeDetailValue(index);
					num = diffData.GetDisplayAttributeDetailValue(index);
					if (displayAttributeDetailValue != num) {
						return false;
					}
				}
			} else {
				List<AttributeData.PrmDisplayAttrEnum> list3 = (from AttributeData.PrmDisplayAttrEnum x in Enum.GetValues(typeof(AttributeData.PrmDisplayAttrEnum))
					select x).ToList<AttributeData.PrmDisplayAttrEnum>();
				for (int j = 0; j < mDisplayAttrDetail.Length; j++) {
					AttributeData.PrmDisplayAttrEnum index2 = list3[j];
					int displayAttributeDetailValue2 = GetDisplayAttributeDetailValue(index2);
					num = diffData.GetDisplayAttributeDetailValue(index2);
					if (displayAttributeDetailValue2 != num) {
						return false;
					}
				}
			}
			// MonAttrEnum is used for both kinds; its values are only cast back to indices, so a
			// Parameter instance compares positions 0 to 6, reaching index 6 through Max.
			list = (from MonAttrEnum x in Enum.GetValues(typeof(AttributeData.MonAttrEnum))
				select x).ToList<MonAttrEnum>();
			for (int k = 0; k < mAttrDetail.Length; k++) {
				monAttrEnum = list[k];
				int attributeDetailValue = GetAttributeDetailValue(monAttrEnum);
				num = diffData.GetAttributeDetailValue(monAttrEnum);
				if (attributeDetailValue != num) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Builds the full unit ID from the two-position UnitIdUpper field and the five-position
		/// UnitId field of the current kind.
		/// </summary>
		public int GetUnitId()
		{
			int num;
			int num2;
			if (mType == AttributeData.ParameterType.Monitor) {
				num = GetAttributeDetailValue(AttributeData.MonAttrEnum.UnitIdUpper);
				num2 = GetDisplayAttributeDetailValue(AttributeData.MonDisplayAttrEnum.UnitId);
			} else {
				num = GetAttributeDetailValue(AttributeData.PrmAttrEnum.UnitIdUpper);
				num2 = GetDisplayAttributeDetailValue(AttributeData.PrmDisplayAttrEnum.UnitId);
			}
			// The lower field fills the low five bits: upper 1 and lower 3 give (1 << 5) | 3 = 35,
			// upper 2 and lower 0 give 64.
			return (num << 5) | num2;
		}
    }
}
