/*
 * View model for the master-detail page; it adds no members to MasterDetailPageViewModelBase.
 */
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI
{
	public class DwMasterDetailPageViewModel :
		MasterDetailPageViewModelBase
	{
		public DwMasterDetailPageViewModel()
		{
		}
	}
}
