/*
 * Row holder for one parameter-setting history entry: integer historyId with inverter name,
 * parameter number, key, address, convertUx, name, dialog type, new and old values in display, raw
 * and str forms, units, timestamp, decimal point and number format as strings.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbParameterSettingHistoryList
	{
		public int historyId { get; set;}

		public string inverter_name { get; set;}

		public string parameterNo { get; set;}

		public string segKey { get; set;}

		public string address { get; set;}

		public string convertUx { get; set;}

		public string parameterName { get; set;}

		public string dialogType { get; set;}

		public string displayNowValue { get; set;}

		public string newValue { get; set;}

		public string displayOldValue { get; set;}

		public string oldValue { get; set;}

		public string units { get; set;}

		public string historyTimeStamp { get; set;}

		public string decimalPoint { get; set;}

		public string numberFormat { get; set;}

		public string strNewValue { get; set;}

		public string strOldValue { get; set;}
}
}
