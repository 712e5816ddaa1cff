/*
 * Shows the saved QR-code scan history as a tappable list and lets the user delete all of it. The
 * view model loads a QrHistoryData snapshot from DbQrCodeHistory into historyData and turns each
 * history item into a three-line row in Documents. Both are rebuilt whenever the screen becomes
 * active again. Tapping a row uses its position in Documents as the index into that same snapshot,
 * builds a QrInfoData and navigates with it. The footer delete button asks for confirmation, then
 * clears the database, the snapshot and the rows, and disables itself. Initialize has to run
 * before OnLoaded, because the footer refresh reads historyData and FooterStyle, which Initialize
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DriveWizard.Application;
using static DriveWizard.Application.ResourceDefine;
using Prism.Unity;
using Ixbeza.Xamarin.Framework.Base;
using DriveWizard.Base;
using DriveWizard.Utils;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Footer;
using Prism.Commands;
using DriveWizard.Model.Basic;
using DriveWizard.Component.Database;

namespace DriveWizard.UI.Fragment.Basic
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class QRHistory : ContentBase
	{
		public QRHistory ()
		{
			InitializeComponent ();
        }
	}

    class QRHistoryViewModel : FragmentViewModelBase
    {
        public ObservableCollection<BasicIndexMenuItem> Documents { get; set; }
        public DelegateCommand<object> ItemTappedCommand { get; set; }

        private QrHistoryData historyData;

        public QRHistoryViewModel()
        {
            // Set instance property.
            Documents = new ObservableCollection<BasicIndexMenuItem>();
            // Configuration header style
            this.HeaderStyle = new ActionBarStyle
            {
                NavigationIcon = "ic_menu_back.png",
                Title = ResourceUtil.GetString(Strings.apphome_qrcodehistory),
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
            // CreateList
            CreateHistoryList();

            // Configuration item tapped event action.
            ItemTappedCommand = new DelegateCommand<object>((p) =>
            {
                // The pattern match lets only tapped items that are BasicIndexMenuItem rows
                // through.
                if ((p as ItemTappedEventArgs).Item is BasicIndexMenuItem item)
                {
                    // Documents is filled in the same order as historyData.ItemList, so the row
                    // position also serves as the history index. For example, tapping the third
                    // row gives index 2.
                    int index = Documents.IndexOf(item);
                    QrInfoData qrinfo = DbQrCode2ProductInfoModel.convertHistory2QrCodeInfo(historyData, index);
                    // CreateHistoryList sets every history row's StringOption to "G2104", so each
                    // tap opens that screen with the converted record under the key
                    // "QrInfo_History".
                    GoNext(item.StringOption, new Dictionary<string, object>()
                    {
                        { "QrInfo_History", qrinfo }
                    });
                }
            });


            this.FooterStyle = new OperationFooterStyle()
            {
                Function1Name = ResourceUtil.GetString(Strings.dialog_button_delete),
                Function1NormalIcon = "ic_action_delete.png",
                Function1HighlightIcon = "ic_action_delete_press.png",
                Function1DisabledIcon = "ic_action_delete_disabled.png",
                Function1Action = async () => {
                    // The history is cleared only when the confirmation dialog returns true, that
                    // is, when the delete button in the dialog is chosen.
                    if (await this.OnClickDeleteButton())
                    {
                        DeleteQrHistory();
                    }
                },
            };

        }
        /// <summary>
        /// The delete button starts enabled only if the loaded history holds at least one item.
        /// </summary>
        public override void OnLoaded()
        {
            // Refresh action footer
            RefreshActionFooter();
        }

        /// <summary>
        /// This replaces historyData but only appends to Documents, so the caller must clear
        /// Documents first or rows would be duplicated. Active clears it, and Initialize starts
        /// from the empty collection made in the constructor.
        /// </summary>
        public void CreateHistoryList()
        {
            // QrHistory database select
            historyData = DbQrCodeHistory.GetHistory();

            BasicIndexMenuItem item;
            string qrText = string.Empty;
            foreach (QrHistoryItem historyItem in historyData.ItemList)
            {
                qrText = MakeHistoryString(historyItem);
                item = new BasicIndexMenuItem()
                {
                    Image = "ic_list_qrcode.png", Text = qrText,
                    StringOption = "G2104",
                    TextColor = ResourceUtil.GetColor(Colors.qr_history_list_text)
                };
                Documents.Add(item);
            }
        }

        /// <summary>
        /// Row text is the serial number, the product model and the scan time converted from its
        /// Unix timestamp by DbUtil, each separated by "\n".
        /// </summary>
        private string MakeHistoryString(QrHistoryItem item)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(item.SerialNo);
            sb.Append("\n");
            sb.Append(item.ProductModel);
            sb.Append("\n");
            sb.Append(DbUtil.FromUnixTime(item.TimeStamp));
            return sb.ToString();
        }

        public override void Active(Object responce)
        {
            // Clearing and reloading together keeps the row positions aligned with historyData,
            // which the tap handler relies on.
            Documents.Clear();
            CreateHistoryList();
        }

        private async Task<bool> OnClickDeleteButton()
        {
            return await ShowConfirmDialogAsync(ResourceUtil.GetString(Strings.qrdelete_title),
                    ResourceUtil.GetString(Strings.qrdelete_guidemessage),
                    ResourceUtil.GetString(Strings.dialog_button_delete),
                    ResourceUtil.GetString(Strings.dialog_button_cancel));

        }
        /// <summary>
        /// A count of zero disables delete. Both branches call RefreshFooterStyle after changing
        /// the flag, so the footer redraws with the new state.
        /// </summary>
        private void RefreshActionFooter()
        {
            // Update the data display button
            if (historyData.ItemList.Count > 0)
            {
                ((FooterStyle as OperationFooterStyle)).IsEnabledFunction1 = true;
                RefreshFooterStyle();
            }
            else
            {
                ((FooterStyle as OperationFooterStyle)).IsEnabledFunction1 = false;
                RefreshFooterStyle();
            }
        }

        private void DeleteQrHistory()
        {
            // The database is cleared first, then the in-memory snapshot, so RefreshActionFooter
            // sees a count of 0 and disables delete. Documents is cleared so the list empties.
            DbQrCodeHistory.ClearHistory();
            historyData.ItemList.Clear();
            Documents.Clear();
            RefreshActionFooter();
        }

        protected override void Dispose(bool disposing)
        {
            // The list and the command are released only on explicit disposal, before the base
            // class cleanup.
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
