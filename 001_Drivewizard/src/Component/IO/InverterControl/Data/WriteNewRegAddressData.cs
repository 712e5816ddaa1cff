/*
 * Carries an int result code, a string result and two dictionaries of int values, one keyed by int
 * and one keyed by string. Each setter keeps the caller's reference and each getter returns it, so
 * every member is null until it is set.
 */
using System.Collections.Generic;

namespace DriveWizard.Component.IO.InverterControl.Data
{
	public class WriteNewRegAddressData
	{
		private int Result;
		private string SetupWizardResult;
		private Dictionary<int, int> Data;
		private Dictionary<string, int> newRegDagta;

		public void SetResult(int result)
		{
			Result = result;
		}

		public int GetResult()
		{
			return Result;
		}

		public void SetSetupWizardResult(string result)
		{
			SetupWizardResult = result;
		}

		public string GetSetupWizardResult()
		{
			return SetupWizardResult;
		}

		public void SetData(Dictionary<int, int> data)
		{
			this.Data = data;
		}

		public Dictionary<int, int> GetData()
		{
			return this.Data;
		}

		public void SetNewRegData(Dictionary<string, int> data)
		{
			newRegDagta = data;
		}

		public Dictionary<string, int> GetNewRegData()
		{
			return newRegDagta;
		}
	}
}
