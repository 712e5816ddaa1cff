/*
 * Turns a flat array of attribute values read from the drive into a list of AttributeData records,
 * one record per block of Constants.SimpleAttributeOneOfDataSize values. One constructor takes the
 * parameter type from the caller. The other derives the type from the parameter numbers used for
 * the read. Both leave the list null when the array is empty or its length is not a whole number
 * of blocks, and GetAttributeDataList returns that null unchanged.
 */
using System.Collections.Generic;
using DriveWizard.Component.Memobus.Data;

namespace DriveWizard.Component.Memobus.Command
{
	public class NonContiguousAttribute
	{
		private IList<AttributeData>	mAttributeDataList;
		public int Result { get; set; }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public NonContiguousAttribute()
		{
            // Null is the no-data state that GetAttributeDataList hands back as it is.
            mAttributeDataList = null;
        }

        /// <summary>
        /// パラメータ・モニタ値の最小値から最大値のみ取得可能な機種用コンストラクタ(旧タイプ)
        /// </summary>
        /// <param name="type">AttributeDataパラメータ種別</param>
        /// <param name="values">Drive応答データ</param>
        public NonContiguousAttribute(AttributeData.ParameterType type, int[] values)
        {
            // A length that is not an exact multiple, for example one value short of two blocks,
            // counts as no data rather than being partly decoded, so the list stays null.
            if (values.Length != 0 && values.Length % Constants.SimpleAttributeOneOfDataSize == 0)
            {
                int size = values.Length / Constants.SimpleAttributeOneOfDataSize;
                mAttributeDataList = new List<AttributeData>();

                for(int i=0; i<size; i++)
                {
                    // Each block gets its own array, filled from the first four values found at i
                    // × block size onward.
                    int[] data = new int[Constants.SimpleAttributeOneOfDataSize];
                    data[0] = values[i * Constants.SimpleAttributeOneOfDataSize + 0];
                    data[1] = values[i * Constants.SimpleAttributeOneOfDataSize + 1];
                    data[2] = values[i * Constants.SimpleAttributeOneOfDataSize + 2];
                    data[3] = values[i * Constants.SimpleAttributeOneOfDataSize + 3];

                    AttributeData attrData = new AttributeData(type, data);
                    mAttributeDataList.Add(attrData);
                }
            }
        }

        /// <summary>
        /// パラメータ・モニタ値の最小値から最大値のみ取得可能な機種用コンストラクタ(新タイプ)
        /// </summary>
        /// <param name="paramNos">読み出し時のパラメータ番号</param>
        /// <param name="values">Drive応答データ</param>
        public NonContiguousAttribute(string[] paramNos, int[] values)
        {
            if (values.Length != 0 && values.Length % Constants.SimpleAttributeOneOfDataSize == 0)
            {
                int size = values.Length / Constants.SimpleAttributeOneOfDataSize;
                mAttributeDataList = new List<AttributeData>();

                for (int i = 0; i < size; i++)
                {
                    int[] data = new int[Constants.SimpleAttributeOneOfDataSize];
                    data[0] = values[i * Constants.SimpleAttributeOneOfDataSize + 0];
                    data[1] = values[i * Constants.SimpleAttributeOneOfDataSize + 1];
                    data[2] = values[i * Constants.SimpleAttributeOneOfDataSize + 2];
                    data[3] = values[i * Constants.SimpleAttributeOneOfDataSize + 3];

                    AttributeData.ParameterType type = AttributeData.ParameterType.Parameter;
                    // The type is taken from paramNos[0] on every pass, so all records in the list
                    // share one type: Monitor when that first number is a monitor parameter,
                    // otherwise Parameter.
                    if(Utils.MemobusUtils.IsMonitorParam(paramNos[0]))
                    {
                        type = AttributeData.ParameterType.Monitor;
                    }

                    AttributeData attrData = new AttributeData(type, data);
                    mAttributeDataList.Add(attrData);
                }
            }
        }

        public virtual IList<AttributeData> GetAttributeDataList()
		{
			return mAttributeDataList;
		}
	}
}
