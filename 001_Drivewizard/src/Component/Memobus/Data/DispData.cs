/*
 * Decodes one 16-bit status value into four flags, exist, show, edit and mismatch, taken from
 * positions 15 down to 12; the Is methods report each flag and ToString prints them.
 */
using System.Linq;
using System.Text;
using DriveWizard.Component.Memobus.Utils;

namespace DriveWizard.Component.Memobus.Data
{
    public class DispData
    {
		public enum DispEnum
		{
			Exist,
			Show,
			Edit,
			Mismatch,
			Max
		}

		private int[] mDisp;

		/// <summary>
		/// Only positions 15 to 12 of the value are read; the rest are ignored.
		/// </summary>
		public DispData(int values)
		{
			mDisp = new int[4];
			string bits = MemobusUtils.GetBits(values, 16);
			mDisp[0] = MemobusUtils.GetBit2Value(bits, 15, 15);
			mDisp[1] = MemobusUtils.GetBit2Value(bits, 14, 14);
			mDisp[2] = MemobusUtils.GetBit2Value(bits, 13, 13);
			mDisp[3] = MemobusUtils.GetBit2Value(bits, 12, 12);
		}

		/// <summary>
		/// True only when the stored flag is exactly 1, as for the other three checks.
		/// </summary>
		public virtual bool IsExist()
		{
			return mDisp[0] == 1;
		}

		public virtual bool IsShow()
		{
			return mDisp[1] == 1;
		}

		public virtual bool IsEdit()
		{
			return mDisp[2] == 1;
		}

		public virtual bool IsMismatch()
		{
			return mDisp[3] == 1;
		}

		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (mDisp != null) {
				stringBuilder.Append("[EXIST] : ").Append(mDisp[0]).Append(" ");
				stringBuilder.Append("[SHOW] : ").Append(mDisp[1]).Append(" ");
				stringBuilder.Append("[EDIT] : ").Append(mDisp[2]).Append(" ");
				stringBuilder.Append("[MISMATCH] : ").Append(mDisp[3]).Append("\n");
			}
			return stringBuilder.ToString();
		}
    }
}
