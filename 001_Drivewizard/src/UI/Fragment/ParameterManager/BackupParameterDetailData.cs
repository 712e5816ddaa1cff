using System.Collections.Generic;
using DriveWizard.Model.Parameter;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.ParameterManager
{
	/// <summary>
	/// One screen of BackupParameter
	/// </summary>
	public partial class BackupParameterDetail
	{
	}

	/// <summary>
	/// Data of BackupParameter
	/// </summary>
	public class BackupParameterDetailData
	{
		/// <summary>
		/// Backup date time
		/// </summary>
		public string BackupDateTime { set; get; }

		/// <summary>
		/// Product series
		/// </summary>
		public string ProductSeries { set; get; }

		/// <summary>
		/// Product model.
		/// </summary>
		public string ProductModel { set; get; }

		/// <summary>
		/// Product name
		/// </summary>
		public string ProductName { set; get; }

		/// <summary>
		/// Serial number
		/// </summary>
		public string SerialNo { set; get; }

		/// <summary>
		/// Software version
		/// </summary>
		public string SoftwareVersion { set; get; }

		/// <summary>
		/// Control mode.
		/// </summary>
		public string ControlMode { set; get; }

		/// <summary>
		/// backup comment
		/// </summary>
		public string BackupComment { set; get; }

		/// <summary>
		/// DWEZ flag
		/// </summary>
		public bool IsDwezBackup { set; get; }

		/// <summary>
		/// Attached document list.
		/// </summary>
		public List<AttachedDocumentData> AttachedDocumentList { set; get; }

		/// <summary>
		/// the list of backup parameter
		/// </summary>
		public List<BackupParameterDetailLineData> BackupParameterList { set; get; }

		/// <summary>
		/// the list of monitor parameter.
		/// </summary>
		public List<BackupParameterDetailLineData> MonitorParameterList { set; get; }

		/// <summary>
		/// Backup parameter item.
		/// </summary>
		public BackupParameterItem BackupParameterItem { set; get; }

		/// <summary>
		/// constructor
		/// </summary>
		public BackupParameterDetailData()
		{
			// All three lists start empty so callers can add items and iterate without null
			// checks; BackupParameterItem is left null and must be set by the caller.
			this.AttachedDocumentList = new List<AttachedDocumentData>();
			this.BackupParameterList = new List<BackupParameterDetailLineData>();
			this.MonitorParameterList = new List<BackupParameterDetailLineData>();
		}
	}

	/// <summary>
	/// Data of detail line
	/// </summary>
	public class BackupParameterDetailLineData
	{
		/// <summary>
		/// parameter number
		/// </summary>
		public string ParameterNo { set; get; }

		/// <summary>
		/// parameter name
		/// </summary>
		public string ParameterName { set; get; }

		/// <summary>
		/// Parameter title.
		/// </summary>
		public string ParameterTitle
		{
			// Computed on each read and raises no change notification, so the bound title label
			// shows the value read at binding time only.
			get
			{
				// A null, empty or whitespace-only number yields the name alone, so message lines
				// created with the single-argument constructor show no leading space.
				if (string.IsNullOrWhiteSpace(this.ParameterNo))
				{
					return this.ParameterName;
				}
				else
				{
					// Example: ParameterNo "b1-01" with ParameterName "Frequency Reference" gives
					// "b1-01 Frequency Reference", separated by one space.
					return $"{this.ParameterNo} {this.ParameterName}";
				}
			}
		}

		/// <summary>
		/// parameter value
		/// </summary>
		public string ParameterValue { set; get; }

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="no">no</param>
		/// <param name="name">name</param>
		/// <param name="value">value</param>
		public BackupParameterDetailLineData(string no, string name, string value)
		{
			this.ParameterNo = no;
			this.ParameterName = name;
			this.ParameterValue = value;
		}

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="message">message</param>
		public BackupParameterDetailLineData(string message)
		{
			// Empty strings rather than null keep ParameterTitle on its name-only branch and leave
			// the bound value label showing nothing.
			this.ParameterNo = string.Empty;
			this.ParameterName = message;
			this.ParameterValue = string.Empty;
		}
	}
}
