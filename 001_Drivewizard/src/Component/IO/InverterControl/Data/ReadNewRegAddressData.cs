/*
 * Carries a result code and an int array. SetData keeps the caller's array reference, so GetData
 * returns that same array.
 */
namespace DriveWizard.Component.IO.InverterControl.Data
{
	public class ReadNewRegAddressData
	{
		private int Result;
        private int[] Data;

		public void SetResult(int result)
		{
			Result = result;
		}

		public int GetResult()
		{
			return Result;
		}

		public void SetData(int[] data)
		{
			this.Data = data;
		}

		public int[] GetData()
		{
			return this.Data;
		}

	}
}
