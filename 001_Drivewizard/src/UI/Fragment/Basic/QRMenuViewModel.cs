/*
 * Provides the QR menu with three fixed entries: read a QR code, open the scan history and open
 * the cloud firmware web page. Each entry carries a screen id in StringOption. A tap is routed by
 * that id. The cloud entry goes through AutoLoginAsync and passes a URL and a ticket cookie to the
 * web screen. The read entry first checks for a camera and asks for camera permission. Any other
 * entry navigates directly. The read entry's id depends on the platform, but both values are
 * routed to the permission check. SelectedItem is set back to null after each handled tap.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Prism.Commands;
using Prism.Unity;
using Xamarin.Forms;
using DriveWizard.Base;
using Ixbeza.Xamarin.Framework.Base;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.Control;
using DriveWizard.DependencyServices;
using DriveWizard.Utils;
using DriveWizard.Application;
using DriveWizard.Component.IO.WebControl;
using static DriveWizard.Application.ResourceDefine;

namespace DriveWizard.UI.Fragment.Basic
{
    class QRMenuViewModel : FragmentViewModelBase
    {
        private static readonly string logTag = typeof(QRMenuViewModel).Name;
        /// <summary>
        /// These are compared with the integer returned by IPermission.AcquireCameraPermission.
        /// Only PermissionGranted opens the read screen, and the other two pick the quiet case on
        /// each platform in TransQRRead.
        /// </summary>
        private const int PermissionGranted = 3;
        private const int PermissionNotDetermined = 0;
        private const int PermissionRestricted = 2;
        private BasicIndexMenuItem selectedItem;
        public BasicIndexMenuItem SelectedItem
        {
            get { return selectedItem; }
            set { SetProperty(ref selectedItem, value); }
        }
        public ObservableCollection<BasicIndexMenuItem> Documents { get; set; }
        public DelegateCommand<object> ItemTappedCommand { get; set; }

        public QRMenuViewModel()
        {
            Documents = new ObservableCollection<BasicIndexMenuItem>
            {
                new BasicIndexMenuItem()
                {
                    // StringOption is "G210201" on iOS and "G210202" elsewhere, and this is the id
                    // later passed to GoNext once permission is granted.
                    Image = "ic_readqr.png",
                    Text = ResourceUtil.GetString(Strings.apphome_readqrcode),
                    StringOption= Device.RuntimePlatform ==  Device.iOS ? "G210201" : "G210202"
                },
                new BasicIndexMenuItem()
                {
                    Image = "ic_qrcodehistory.png",
                    Text = ResourceUtil.GetString(Strings.apphome_qrcodehistory),
                    StringOption="G2103"
                },
                new BasicIndexMenuItem()
                {
                    Image = "ic_drivecloud.png",
                    Text = ResourceUtil.GetString(Strings.ixbeza_drive_cloud_firmware),
                    StringOption="G0601"
                },

            };

            // Configuration header style
            this.HeaderStyle = new ActionBarStyle
            {
                NavigationIcon = "ic_menu_back.png",
                Title = ResourceUtil.GetString(Strings.title_qr_index),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => { this.ShowContextMenu(); },
            };

            // Configuration context menu
            ContextMenuStyle menu = new ContextMenuStyle();
            menu.Add(new ContextMenuItem()
            {
                Id = "M0004",
                Text = ResourceUtil.GetString(Strings.option_menu_help),
                Action = () => { this.ShowHelp(); }
            });
            this.ContextMenuStyle = menu;
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            // Configuration item tapped event action.
            ItemTappedCommand = new DelegateCommand<object>((p) =>
            {
                if ((p as ItemTappedEventArgs).Item is BasicIndexMenuItem item)
                {
                    // The cloud id gets the login flow, either read id gets the camera checks, and
                    // the history entry ("G2103") falls to plain navigation with empty parameters.
                    if ("G0601".Equals(item.StringOption))
                    {
                        TransDriveCloud();
                    }
                    else if ("G210201".Equals(item.StringOption)
                    || "G210202".Equals(item.StringOption))
                    {
                        TransQRRead(item.StringOption);
                    }
                    else
                    {
                        GoNext(item.StringOption, new Dictionary<string, object>());
                    }
                    // This runs right after the calls above start. TransDriveCloud and TransQRRead
                    // are async void and are not awaited, so the selection resets before they
                    // finish.
                    SelectedItem = null;
                }
            });
        }
        /**
        * DRIVE CLOUD画面へ遷移
        */
        private async void TransDriveCloud()
        {
            // Navigation sits in the callback given to AutoLoginAsync. The URL is built with
            // UriBuilder from the HTTP scheme and the firmware address constant, and the ticket
            // from the global IPreference is sent as "Cookie" with Kind set to Welcome.
            await AutoLoginAsync(() =>
            {
                IPreference preference = DependencyService.Get<IPreference>(DependencyFetchTarget.GlobalInstance);
                string url = new UriBuilder(WebControlDefine.HttpScheme, WebControlDefine.IxbezaEmechaCloudDriveFirmwareUrl).ToString();
                string cookie = preference.GetTicket();
                GoNext("G0601", new Dictionary<string, object>()
                {
                    { "Kind", ApplicationEnum.WebAccessKind.Welcome },
                    { "Url", url },
                    { "Cookie", cookie },
                });
            });
        }
        /**
        * Camera利用権限確認後に、QR読取画面へ遷移
        */
        private async void TransQRRead(string id)
        {
            // Check existence of camera
            if (DependencyService.Get<IPermission>().hasCameraDevice() == false)
            {
                // Without a camera, an error dialog is shown and no permission request is made.
                await ShowErrorDialogAsync(Strings.dialog_error_camera_not_found);
                return;
            }

            // Acquire permission of camera
            int result = await DependencyService.Get<IPermission>().AcquireCameraPermission();
            // Permission is granted, so the platform-specific read screen id received from the tap
            // handler is opened.
            if(result == PermissionGranted)
            {
                LogUtil.d(logTag, "TransQRRead() Permission authoried");
                GoNext(id, new Dictionary<string, object>());
                return;
            }

            // Any other result: on iOS every value except PermissionNotDetermined counts as
            // denied, and on other platforms every value except PermissionRestricted does. For
            // example, a result of 1 is denied on both platforms, while 0 on iOS or 2 elsewhere
            // ends quietly.
            bool permissionDenied = false;
            // iOSの場合、一度でもUserが拒否したらDeniedになる
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (result != PermissionNotDetermined)
                {
                    permissionDenied = true;
                }
            }
            else 
            {
                if (result != PermissionRestricted)
                {
                    permissionDenied = true;
                }
            }
            if (permissionDenied)
            {
                // A denied result shows a toast naming the camera function instead of navigating,
                // and the quiet cases return without any message.
                LogUtil.d(logTag, "TransQRRead() Permission denied");
                string functionName = ResourceUtil.GetString(Strings.toast_permission_function_camera);
                ToastUtil.ShowMessageToast(string.Format(ResourceUtil.GetString(Strings.toast_permission_no_shown_dialog), functionName));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The menu list and the command are released only on explicit disposal, before the
            // base class cleanup.
            if (disposing)
            {
                // Dispose UI Component.
                Documents.Clear();
                Documents = null;
                ItemTappedCommand = null;
            }
            base.Dispose(disposing);
        }
    }

}
