/*
 * Wraps a parameter definition as a graph entry: it copies display attributes from a source
 * ParameterLineData into itself and keeps that source so Update can copy them again. Update reads
 * the stored source, so it needs an earlier SetParameterLineData call and no Clear in between.
 * ConvertData turns a raw reading into a display value using the copied sign and norm-current
 * flags.
 */
using System;
using static DriveWizard.Component.Utils.SmartOperatorUtil;
using DriveWizard.Utils.DataItem;

namespace DriveWizard.UI.Fragment.SmartOperator {
	public class TracebackGraphInfo : ParameterLineData  {

		private ParameterLineData mData;
		/// <summary>
		///ビット名称
		/// </summary>
		public string BitName { get; set; }

		public ParameterLineData GetParameterLineData()
		{
			return this;
		}

		public void SetParameterLineData(ParameterLineData data)
		{
			// A bit position that does not parse as an integer leaves bitPosition at 0, so it is
			// stored as "0".
			int.TryParse(data.GetBitPosition(), out var bitPosition);
			SetParameterLineData(data, bitPosition);
		}

		public void SetParameterLineData(ParameterLineData data, int bitPosition)
		{
			SetParameterNo(data.GetParameterNo());
			SetParameterName(data.GetParameterName());
			SetValueMax(data.GetValueMax());
			SetValueMin(data.GetValueMin());
			SetAddress(data.GetAddress());
			SetBitPosition(bitPosition.ToString());
			SetIsMinusSign(data.IsMinusSign());
			SetNumberOfDigits(data.GetNumberOfDigits());
			SetNumberDisplayFormat(data.GetNumberDisplayFormat());
			SetDecimalPoint(data.GetDecimalPoint());
			SetNormCurrent(data.IsNormCurrent());
			SetTenHour(data.IsTenHour());
			SetUnitId(data.GetUnitId());
			SetIsEnable(data.IsEnabled());
			SetIsEdit(data.IsEdit());
			mData = data;
		}

		public void Update()
		{
			var m = mData;
			SetParameterNo(m.GetParameterNo());
			SetParameterName(m.GetParameterName());
			SetValueMax(m.GetValueMax());
			SetValueMin(m.GetValueMin());
			SetAddress(m.GetAddress());
			// Takes the source's own bit position string, so a position passed to the two-argument
			// overload is not kept here.
			SetBitPosition(mData.GetBitPosition());
			SetIsMinusSign(m.IsMinusSign());
			SetNumberOfDigits(m.GetNumberOfDigits());
			SetNumberDisplayFormat(m.GetNumberDisplayFormat());
			SetDecimalPoint(m.GetDecimalPoint());
			SetNormCurrent(m.IsNormCurrent());
			SetTenHour(m.IsTenHour());
			SetUnitId(m.GetUnitId());
			SetIsEnable(m.IsEnabled());
			SetIsEdit(m.IsEdit());
		}

		public void Clear()
		{
			mData = null;
		}

		/// <summary>
		/// 値変換
		/// </summary>
		/// <param name="value">数値</param>
		/// <returns>変換後数値</returns>
		public int ConvertData(int value) {
			if(!IsMinusSign()) {
				value = Math.Abs(value);
			} else {
				// Keeps only the low 16 bits as a signed value: 65535 becomes -1 and 32768 becomes
				// -32768.
				value = (Int16)value;
			}
			if(IsNormCurrent()) {
				value = NumericalUtils.GetNormCurrentValue(value);
			}
			return value;
		}
	}
}
