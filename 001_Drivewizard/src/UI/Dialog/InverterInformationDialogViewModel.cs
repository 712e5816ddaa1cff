/*
 * Backs an inverter information dialog. Initialize reads the shown values from InverterInformation
 * and uses the Edit parameter to pick one of two layouts: a Yes/No confirmation, or an OK-only
 * view with editing. In the edit layout the name can be edited inline, and so can the serial
 * number when DebugUtil reports debug mode. Opening one editor hides the other and disables the
 * dialog's main OK until the editor closes. Each text change revalidates the edit text to enable
 * the editor's OK; that OK trims the text, writes it through the InverterModel given to
 * Initialize, then updates the shown value.
 */
using System;
using System.Collections.Generic;
using Prism.Commands;
using Prism.Navigation;
using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms;
using Prism.Mvvm;
using DriveWizard.Application;
using DriveWizard.Utils;
using DriveWizard.Component.Memobus.Data;
using System.Text.RegularExpressions;
using DriveWizard.Model.Basic;
using DriveWizard.Base;
using Strings = DriveWizard.Application.ResourceDefine.Strings;

namespace DriveWizard.UI.Dialog
{

    public class InverterInformationDialogViewModel : DialogViewModelBase
    {
        /// <summary>
        /// 空白文字代替え文字
        /// </summary>
        private const string NullStrFilter = "***************";

        /// <summary>
        /// 使用可能文字
        /// </summary>
        private const string Filter = @"^[\u0020-\u007E]+$";
        /// <summary>
        /// Comes only from the InverterModel key of Initialize's parameters and is used only by the
        /// two editor OK handlers; if it was not supplied, the write call throws inside their try,
        /// the exception is logged, and the shown value is still updated.
        /// </summary>
        private InverterModel InverterModel;

        #region Constructor
        /// <summary>
        /// Only wires commands; titles, texts and values stay unset until Initialize runs.
        /// </summary>
        public InverterInformationDialogViewModel()
        {
            NegativeCommand = new DelegateCommand(() =>
            {
                // In the confirmation layout this is the No button; the edit layout hides it
                // through IsVisibleNegativeButton.
                CloseDialog(false);
            });


            PositiveCommand = new DelegateCommand(() =>
            {
                // Serves as Yes in the confirmation layout and as OK in the edit layout;
                // Initialize sets its text for each.
                CloseDialog(true);
            });


            // インバーター情報名称編集ボタン処理設定
            NegativeInverterNameEditCommand = new DelegateCommand(NegativeInverterNameEdit);
            // Name and serial editors have separate Cancel/OK commands but share one OK-enabled
            // flag, IsEnabledPositiveTextEditButton, which works because ShowInverterNameEditor
            // and ShowSerialNoEditor each hide the other editor first.
            PositiveInverterNameEditCommand = new DelegateCommand(PositiveInverterNameEdit);

            // インバーター情報シリアル番号編集ボタン処理設定
            NegativeSerialNoEditCommand = new DelegateCommand(NegativeSerialNoEdit);
            PositiveSerialNoEditCommand = new DelegateCommand(PositiveSerialNoEdit);

            // インバーター情報名称エディッターテキスト編集処理設定
            InverterNameEditTextChangedCommand = new DelegateCommand(InverterNameEditTextChanged);

            // インバーター情報シリアル番号エディッターテキスト編集処理設定
            SerialNoEditTextChangedCommand = new DelegateCommand(SerialNoEditTextChanged);

        }
        #endregion

        #region Property

        /// <summary>
        /// インバーター情報編集可能フラグ
        /// </summary>
        public bool IsEditModel { get; set; } = false;

        /// <summary>
        /// Message above the fields: a connected-state text in the edit layout and a plain text
        /// otherwise, chosen in Initialize.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// タイトル：Product Series
        /// </summary>
        public string ProductSeriesTitle { get; set; }

        /// <summary>
        /// 値：Product Series
        /// </summary>
        public string ProductSeries { get; set; }

        /// <summary>
        /// タイトル：Inverter Type
        /// </summary>
        public string InverterTypeTitle { get; set; }

        /// <summary>
        /// 値：Inverter Type
        /// </summary>
        public string InverterType { get; set; }

        /// <summary>
        /// タイトル：Inverter Name
        /// </summary>
        public string InverterNameTitle { get; set; }


        /// <summary>
        /// Backing field for the shown name; unlike the auto-properties filled once in Initialize,
        /// it changes after the dialog is open, so it is set through SetProperty.
        /// </summary>
        private string invarterName;

        /// <summary>
        /// 値：Inverter Name
        /// </summary>
        public string InverterName
        {
            get { return invarterName; }
            set { SetProperty(ref invarterName, value); }
        }

        /// <summary>
        /// Working copy bound to the name editor; it starts from InverterName with the blank
        /// placeholder removed and is what the text-changed and OK handlers read.
        /// </summary>
        private string invarterNameEdit;

        /// <summary>
        /// 編集値：Inverter InverterNameEdit
        /// </summary>
        public string InverterNameEdit
        {
            get { return invarterNameEdit; }
            set { SetProperty(ref invarterNameEdit, value); }
        }

        /// <summary>
        /// True while the name editor is shown; ShowInverterNameEditor returns early when it is
        /// already set, so reopening does not reset the text being typed.
        /// </summary>
        private bool isVisibleInverterEdit;

        /// <summary>
        /// 編集可能フラグ：Inverter InverterNameEdit
        /// </summary>
        public bool IsVisibleInverterEdit
        {
            get { return isVisibleInverterEdit; }
            set { SetProperty(ref isVisibleInverterEdit, value); }
        }

        /// <summary>
        /// タイトル：Serial No
        /// </summary>
        public string SerialNoTitle { get; set; }

        /// <summary>
        /// Holds either the serial read from the drive or, after an OK with blank input, the
        /// asterisk placeholder.
        /// </summary>
        private string serialNo;

        /// <summary>
        /// 値：Serial No
        /// </summary>
        public string SerialNo
        {
            get { return serialNo; }
            set { SetProperty(ref serialNo, value); }
        }

        /// <summary>
        /// Editor copy of the serial, refilled from SerialNo each time the serial editor opens.
        /// </summary>
        private string serialNoEdit;
        /// <summary>
        /// 編集値：Serial No
        /// </summary>
        public string SerialNoEdit
        {
            get { return serialNoEdit; }
            set { SetProperty(ref serialNoEdit, value); }
        }

        /// <summary>
        /// True while the serial editor is shown; it can only be set in the edit layout under debug
        /// mode.
        /// </summary>
        private bool isVisibleSerialEdit;
        /// <summary>
        /// 編集可能フラグ：Serial No
        /// </summary>
        public bool IsVisibleSerialEdit
        {
            get { return isVisibleSerialEdit; }
            set { SetProperty(ref isVisibleSerialEdit, value); }
        }

        /// <summary>
        /// タイトル：Software Version
        /// </summary>
        public string SoftwareVersionTitle { get; set; }

        /// <summary>
        /// 値：Software Version
        /// </summary>
        public string SoftwareVersion { get; set; }


        /// <summary>
        /// タイトル：Control Mode
        /// </summary>
        public string ControlModeTitle { get; set; }

        /// <summary>
        /// 値：Control Mode
        /// </summary>
        public string ControlMode { get; set; }

        /// <summary>
        /// Negativeのボタン名称
        /// </summary>
        public string NegativeTextEditButtonName { get; set; }

        /// <summary>
        /// Positiveのボタン名称
        /// </summary>
        public string PositiveTextEditButtonName { get; set; }

        /// <summary>
        /// インバーター情報名称編集可能フラグ
        /// </summary>
        public bool IsVisibleInverterNameEditButton { get; set; }

        /// <summary>
        /// インバーター情報シリアル番号編集可能フラグ
        /// </summary>
        public bool IsVisibleSerialNoEditButton { get; set; }

        /// <summary>
        /// PositiveTextボタンの活性フラグ
        /// </summary>
        private bool isEnabledPositiveTextEditButton = true;
        /// <summary>
        /// Enables the editor's own OK; shared by both editors and recomputed when an editor opens
        /// and on every text change.
        /// </summary>
        public bool IsEnabledPositiveTextEditButton
        {
            get { return isEnabledPositiveTextEditButton; }
            set { SetProperty(ref isEnabledPositiveTextEditButton, value); }
        }

        /// <summary>
        /// Positive/Negativeボタンの活性フラグ
        /// </summary>

        private bool isEnabledPositiveButton = true;
        /// <summary>
        /// Enables the dialog's main button; each Show method turns it off and each Hide method
        /// turns it back on, so the main OK stays off while an editor is open.
        /// </summary>
        public bool IsEnabledPositiveButton
        {
            get { return isEnabledPositiveButton; }
            set { SetProperty(ref isEnabledPositiveButton, value); }
        }

        /// <summary>
        /// Negativeボタンの表示/非表示フラグ
        /// </summary>
        public bool IsVisibleNegativeButton { get; set; }

        /// <summary>
        /// インバーター情報名称編集ボタンコマンド
        /// </summary>
        public DelegateCommand InverterNameEditCommand { get; set; }

        /// <summary>
        /// インバーター情報名称編集キャンセルボタンコマンド
        /// </summary>
        public DelegateCommand NegativeInverterNameEditCommand { get; set; }

        /// <summary>
        /// インバーター情報名称編集OKボタンコマンド
        /// </summary>
        public DelegateCommand PositiveInverterNameEditCommand { get; set; }

        /// <summary>
        /// インバーター情報名称編集テキスト編集コマンド
        /// </summary>
        public DelegateCommand InverterNameEditTextChangedCommand { get; set; }

        /// <summary>
        /// インバーター情報シリアル番号編集キャンセルボタンコマンド
        /// </summary>
        public DelegateCommand NegativeSerialNoEditCommand { get; set; }

        /// <summary>
        /// インバーター情報シリアル番号編集OKボタンコマンド
        /// </summary>
        public DelegateCommand PositiveSerialNoEditCommand { get; set; }

        /// <summary>
        /// インバーター情報シリアル番号編集テキスト編集コマンド
        /// </summary>
        public DelegateCommand SerialNoEditTextChangedCommand { get; set; }


        #endregion

        #region Method
        /// <summary>
        /// 初期化処理
        /// </summary>
        public override void Initialize(Dictionary<string, object> param)
        {

            // Reset before the parameters are read, so a missing Edit key or a null dictionary
            // gives the confirmation layout.
            IsEditModel = false;
            if (param != null)
            {
                if (param.ContainsKey("Edit"))
                {
                    // A direct cast: the Edit value must be a boxed bool, and any other value
                    // makes the cast throw.
                    IsEditModel = (bool)param["Edit"];
                }

                if (param.ContainsKey("InverterModel"))
                {
                    InverterModel = (InverterModel)param["InverterModel"];
                }
            }

            if (IsEditModel == true)
            {
                // MEMOBUS通信成功時は、OKボタンのみ表示、インバーター情報名称は編集可能
                Description = ResourceUtil.GetString(Strings.dialog_inverter_info_message_connected);
                PositiveButtonText = ResourceUtil.GetString(Strings.dialog_button_ok);
                IsVisibleInverterNameEditButton = true;
                // The serial edit button is turned on only here, and only in debug mode;
                // ShowSerialNoEditor checks debug mode again.
                if (DebugUtil.IsDebugMode())
                {
                    IsVisibleSerialNoEditButton = true;
                }
                IsVisibleNegativeButton = false;
            }
            else
            {
                // アプリケーション上ではインバーター情報を確認しない
                Description = ResourceUtil.GetString(Strings.dialog_inverter_info_message);
                // Confirmation layout: No/Yes buttons and no edit buttons, and
                // ShowInverterNameEditor and ShowSerialNoEditor do nothing while IsEditModel is
                // false.
                NegativeButtonText = ResourceUtil.GetString(Strings.dialog_button_no);
                PositiveButtonText = ResourceUtil.GetString(Strings.dialog_button_yes);
                IsVisibleInverterNameEditButton = false;
                IsVisibleSerialNoEditButton = false;
                IsVisibleNegativeButton = true;
            }

            // タイトル設定
            Title = ResourceUtil.GetString(Strings.dialog_inverter_info_title);

            // インバーター情報項目タイトル設定
            ProductSeriesTitle = ResourceUtil.GetString(Strings.dialog_inverter_info_label_product_sereis_name);
            InverterTypeTitle = ResourceUtil.GetString(Strings.dialog_inverter_info_label_product_inverter_type);
            InverterNameTitle = ResourceUtil.GetString(Strings.dialog_inverter_info_label_product_inverter_name);
            SerialNoTitle = ResourceUtil.GetString(Strings.dialog_inverter_info_label_product_serialno);
            SoftwareVersionTitle = ResourceUtil.GetString(Strings.dialog_inverter_info_label_product_software_version);
            ControlModeTitle = ResourceUtil.GetString(Strings.dialog_inverter_info_label_product_control_mode);

            // インバーター情報名称編集エディッター非表示
            HideInverterNameEditor();

            // インバーター情報名称編集ボタン処理設定
            NegativeTextEditButtonName = ResourceUtil.GetString(Strings.dialog_button_cancel);
            PositiveTextEditButtonName = ResourceUtil.GetString(Strings.dialog_button_ok);

            // Positive/Negativeボタンの活性フラグ
            isEnabledPositiveButton = true;

            // インバーター情報取得
            InverterInfoData inverterInfoData = Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo();

            // Values come from InverterInformation.GetInstance(), not from the InverterModel
            // parameter.
            ProductSeries = inverterInfoData.GetModelNo();
            InverterType = inverterInfoData.GetProductFormat();
            InverterName = inverterInfoData.GetInverterName();
            // Replace strips every occurrence of the 15-asterisk placeholder, so a name equal to
            // the placeholder leaves the editor empty, while a real name passes through unchanged.
            InverterNameEdit = InverterName.Replace(NullStrFilter, string.Empty);
            SerialNo = inverterInfoData.GetSerialNo();
            SerialNoEdit = SerialNo.Replace(NullStrFilter, string.Empty);
            SoftwareVersion = inverterInfoData.GetSoftVersionStr();
            ControlMode = inverterInfoData.GetControlMode();
        }

        /// <summary>
        /// インバーター情報名称編集する
        /// </summary>
        public void ShowInverterNameEditor()
        {
            // Does nothing outside the edit layout, even if called.
            if (IsEditModel == true)
            {
                if (IsVisibleInverterEdit == true)
                {
                    return;
                }
                // インバーター情報シリアル番号のエディッタ非表示
                HideSerialNoEditor();

                // The editor is refilled from the shown name on every open, so text typed before a
                // Cancel is discarded.
                InverterNameEdit = InverterName.Replace(NullStrFilter, string.Empty);

                // Validated at once so the OK state matches the refilled text before the user
                // types anything.
                if (CheckParameterName(InverterNameEdit) == true)
                {
                    IsEnabledPositiveTextEditButton = true;
                }
                else
                {
                    IsEnabledPositiveTextEditButton = false;
                }

                // The main dialog button stays disabled until HideInverterNameEditor restores it.
                IsEnabledPositiveButton = false;
                IsVisibleInverterEdit = true;
            }
        }

        /// <summary>
        /// インバーター情報名称非表示
        /// </summary>
        public void HideInverterNameEditor()
        {
            // Positive/Negativeボタンの活性フラグ
            IsEnabledPositiveButton = true;
            IsVisibleInverterEdit = false;
        }

        /// <summary>
        /// インバーター情報名称編集OKボタン押下処理
        /// </summary>
        public async void PositiveInverterNameEdit()
        {
            // Only trailing whitespace is removed: ' Pump A  ' becomes ' Pump A'.
            string newInverterName = InverterNameEdit.TrimEnd();
            // Invalid text does nothing and leaves the editor open; the text-changed check sees
            // the untrimmed text, so 15 characters plus a trailing space disable OK even though
            // the trimmed 15 would pass here.
            if (CheckParameterName(newInverterName) == true)
            {
                this.ShowProgressDialog(ResourceUtil.GetString(Strings.dialog_progress_title_inverter_name_edit), string.Empty);
                // The drive write is awaited before the displayed name is updated. If the write
                // throws, the exception is logged and the progress dialog is closed all the same.
                try
                {
                    await InverterModel.WriteInverterName(newInverterName);
                }
                catch (Exception ex)
                {
                    LogUtil.e(nameof(InverterInformationDialogViewModel), "PositiveInverterNameEdit() Exception:", ex);
                }
                this.CloseProgressDialog();

                // A blank result, such as '   ' trimmed to '', is still written to the drive
                // above, but the shown name becomes the asterisk placeholder.
                if (string.IsNullOrWhiteSpace(newInverterName) == true)
                {
                    InverterName = NullStrFilter;
                }
                else
                {
                    InverterName = newInverterName;
                }

                // Keeps the editor copy in line with what was written; a name typed as exactly 15
                // asterisks is shown as such but leaves the editor empty.
                InverterNameEdit = newInverterName.Replace(NullStrFilter, string.Empty);

                HideInverterNameEditor();
            }
        }

        /// <summary>
        /// インバーター情報ナメ編集キャンセルボタン押下処理
        /// </summary>
        public void NegativeInverterNameEdit()
        {
            // Cancel discards the editor text only by hiding it; the next open refills it from
            // InverterName.
            HideInverterNameEditor();
        }

        /// <summary>
        /// インバーター名称チェック
        /// </summary>
        /// <param name="name">入力文字列</param>
        /// <returns>True:正常、False：エラー</returns>
        private bool CheckParameterName(string name)
        {
            bool ret = true;

            // Null or empty input counts as valid, which lets a name be cleared.
            if (string.IsNullOrEmpty(name) != true)
            {
                // Up to 15 characters: 'ABC-123' (7) passes, and a 16-character string fails.
                if (name.Length > 15)
                {
                    ret = false;
                }
                else if (Regex.IsMatch(name, Filter) != true)
                {
                    // Filter accepts only printable ASCII from space to tilde, so any control
                    // character or non-ASCII character such as kana fails.
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// 編集状態変更時処理
        /// </summary>
        private void InverterNameEditTextChanged()
        {
            // Bound to the editor's text-changed event; it only toggles the editor's OK and never
            // changes the shown name.
            if (CheckParameterName(InverterNameEdit) == true)
            {
                IsEnabledPositiveTextEditButton = true;
            }
            else
            {
                IsEnabledPositiveTextEditButton = false;
            }
        }

        /// <summary>
        /// インバーター情報シリアル番号編集する
        /// </summary>
        public void ShowSerialNoEditor()
        {
            if (IsEditModel == true)
            {
                // The serial editor opens only in debug mode, matching the button visibility set
                // in Initialize.
                if (DebugUtil.IsDebugMode() == false)
                {
                    return;
                }
                if (IsVisibleSerialEdit == true)
                {
                    return;
                }
                // インバーター情報名称のエディッタ非表示
                HideInverterNameEditor();

                // As in the name editor, the placeholder shown for a blank serial is stripped, so
                // the editor starts empty instead of holding the asterisks.
                SerialNoEdit = SerialNo.Replace(NullStrFilter, string.Empty);

                // Same length and character rules as the name, applied through CheckSerialNo.
                if (CheckSerialNo(SerialNoEdit) == true)
                {
                    IsEnabledPositiveTextEditButton = true;
                }
                else
                {
                    IsEnabledPositiveTextEditButton = false;
                }

                // The main dialog button stays off until HideSerialNoEditor.
                IsEnabledPositiveButton = false;
                IsVisibleSerialEdit = true;
            }
        }


        /// <summary>
        /// インバーター情報シリアル番号非表示
        /// </summary>
        public void HideSerialNoEditor()
        {
            // Positive/Negativeボタンの活性フラグ
            IsEnabledPositiveButton = true;
            IsVisibleSerialEdit = false;
        }

        /// <summary>
        /// インバーター情報シリアル番号登録キャンセルボタン押下処理
        /// </summary>
        public void NegativeSerialNoEdit()
        {
            HideSerialNoEditor();
        }

        /// <summary>
        /// インバーター情報シリアル番号登録OKボタン押下処理
        /// </summary>
        public async void PositiveSerialNoEdit()
        {
            // Trimmed like the name: 'A12345  ' becomes 'A12345' before validation and writing.
            string newSerialNo = SerialNoEdit.TrimEnd();
            if (CheckSerialNo(newSerialNo) == true)
            {
                this.ShowProgressDialog(ResourceUtil.GetString(Strings.dialog_progress_title_serial_no_edit), string.Empty);
                try
                {
                    // Awaited before the shown serial changes; a failure is logged, the progress
                    // dialog still closes, and SerialNo is updated regardless.
                    await InverterModel.WriteSerialNoAsync(newSerialNo);
                }
                catch (Exception ex)
                {
                    LogUtil.e(nameof(InverterInformationDialogViewModel), "PositiveSerialNoEdit() Exception:", ex);
                }
                this.CloseProgressDialog();

                if (string.IsNullOrWhiteSpace(newSerialNo) == true)
                {
                    // Blank input shows the asterisk placeholder rather than an empty field.
                    SerialNo = NullStrFilter;
                }
                else
                {
                    SerialNo = newSerialNo;
                }
                SerialNoEdit = newSerialNo.Replace(NullStrFilter, string.Empty);
                HideSerialNoEditor();
            }
        }

        /// <summary>
        /// 編集状態変更時処理
        /// </summary>
        private void SerialNoEditTextChanged()
        {
            // Recomputes the shared editor OK flag from the untrimmed serial text.
            if (CheckSerialNo(SerialNoEdit) == true)
            {
                IsEnabledPositiveTextEditButton = true;
            }
            else
            {
                IsEnabledPositiveTextEditButton = false;
            }
        }

        /// <summary>
        /// シリアル番号チェック
        /// </summary>
        /// <param name="no">入力文字列</param>
        /// <returns>True:正常、False：エラー</returns>
        private bool CheckSerialNo(string no)
        {
            bool ret = true;

            // Same rules as CheckParameterName: null or empty passes, otherwise at most 15
            // printable ASCII characters, so '12345678901234567' (17) fails.
            if (string.IsNullOrEmpty(no) != true)
            {
                if (no.Length > 15)
                {
                    ret = false;
                }
                else if (Regex.IsMatch(no, Filter) != true)
                {
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Disposeパターン
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Drops command and model references only on managed disposal; the base class is
            // disposed in either case.
            if (disposing)
            {
                NegativeInverterNameEditCommand = null;
                PositiveInverterNameEditCommand = null;
                NegativeSerialNoEditCommand = null;
                PositiveSerialNoEditCommand = null;
                InverterNameEditTextChangedCommand = null;
                InverterModel = null;
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
