/*
 * Lets any dialog view model show or close a progress dialog by notifying the main view model,
 * which receives both requests through SendNotifyToMainViewModel under two different keys.
 */
using Ixbeza.Xamarin.Framework.Base;
using System.Collections.Generic;

namespace DriveWizard.Base
{
    public static class DialogViewModelBaseExtension
    {
        public static void ShowProgressDialog(this DialogViewModelBase vm, string title, string message) 
        {
            // Title and message pass through as given, while Cancel is fixed to false on every
            // call.
            var dic = new Dictionary<string, object>
            {
                { "Title", title },
                { "Message", message },
                { "Cancel", false },
            };
            var notify = new DialogNotifyMessage
            {
                DialogId = "D0401",
                Parameter = dic,
            };
            vm.SendNotifyToMainViewModel("ProgressDialogShow", notify);
        }

        public static void CloseProgressDialog(this DialogViewModelBase vm) 
        {
            vm.SendNotifyToMainViewModel("ProgressDialogClose", null);
        }
    }
}
