/*
 * Declares no members of its own; it inherits the result code and data array storage from
 * ReadNewRegAddressData.
 */
namespace DriveWizard.Component.IO.InverterControl.Data
{
	public class ReadOldRegAddressData : ReadNewRegAddressData
	{
	}
}
