/*
 * Declares the application's enumerations as types nested in one class. They cover the outcomes of
 * backup, restore, verify, login, import and tuning operations, flash write errors and steps,
 * screen, menu and setting selectors, and sort and filter choices. Members without explicit
 * numbers take consecutive values from 0 in source order, or from the last explicit number. So
 * inserting or reordering members renumbers the ones after them, and a field left unset holds the
 * member numbered 0.
 */
using System;

namespace DriveWizard.Application
{
    /// <summary>
    /// Enum関連
    /// </summary>
    public class ApplicationEnum
    {
        public enum AccessPoint
        {
            Local,
            Cloud
        }

        public enum AutoTuningResult
        {
            /// <summary>
            /// 正常に実施完了
            /// </summary>
            Success,

            /// <summary>
            /// Invコマンド送信時にエラー
            /// </summary>
            Error,

            /// <summary>
            /// Ybkupが保存終了
            /// </summary>
            Cancel,

            /// <summary>
            /// Invコマンド送信時にエラー(Qr再チェック時にエラー時もDialog表示)
            /// </summary>
            CancelError
        }

        public enum BackupResult
        {
            /// <summary>
            /// Succeed is 0, so a BackupResult field never assigned reads as success. The same
            /// holds for RestoreResult, RevertRestoreResult, InverterConnectedResult and
            /// SelectInverterUnitResult, and for VerifyResult, where 0 is Match.
            /// </summary>
            Succeed,
            FailedBackup,
            FailedVerify
        }

        // EditDialogのtypeを設定する。
        public enum EditDialogType
        {
            /// <summary>
            /// An unset EditDialogType is SeekBar, the member numbered 0, not None, which is last
            /// at 4.
            /// </summary>
            SeekBar,
            Radio,
            Password,
            ParameterNo,
            None
        }

        // Yボタンランチャーのバックアップ取得処理の異常終了時の取得状態を設定する
        public enum ExecuteBackupResult
        {
            Success,
            Failed,
            FailedShownMessage,
            Cancel,
            // A removal stopped part-way; its error dialog has already been shown.
            FailedRemove
        }

        public enum FilterType
        {
            /// <summary>
            /// Here too the default is the first member, Monitor (0); None is last, with the value
            /// 7.
            /// </summary>
            Monitor,
            Parameter,
            Favorite,
            Verify,
            History,
            AutoTuning,
            Traceback,
            None
        }

        public enum FlashWriteError
        {
            NONE,
            NOT_COMPATIBLE_INVERTER,
            INVERTER_ID_MISMATCH,
            FORMAT_ERROR,
            WRITE_ERROR
        }

        /// <summary>
        /// IDLE (0) is the state ApplicationInformation starts with. STEP1 through STEP2 are
        /// numbered 1 to 4 in source order.
        /// </summary>
        public enum FlashWriteStatus
        {
            IDLE,
            STEP1,
            WAIT_DISCONNECT,
            WAIT_RECONNNECT,
            STEP2
        }

        public enum GoBackAppHomeResponse
        {
            /// <summary>通常</summary>
            None,
            /// <summary>スマートオペレータはAppHomeに戻った</summary>
            SmartOperator,
            /// <summary>パラメータマネージャはAppHomeに戻った</summary>
            ParameterManager,
            /// <summary>バックアップ・インポートはAppHomeに戻った</summary>
            BackupImport,
            /// <summary>ドキュメント・インポートはAppHomeに戻った</summary>
            DocImport,
            /// <summary>セットアップ・インポートはAppHomeに戻った</summary>
            SetupImport,
            /// <summary>ファームウェアfduwはAppHomeに戻った</summary>
            SrecFlashWrite,
            /// <summary>ドキュメントメニューはAppHomeに戻った</summary>
            Document,
            /// <summary>QR-リード画面はAppHomeに戻った</summary>
            QRRead
        }

        public enum GoBackHomeResponse
        {
            Normal,
            Irregular
        }

        public enum InverterConnectedResult
        {
            Succeed,
            Failed,
            Cancel
        }

        public enum ItemSort
        {
            Init,
            No,
            Name,
            Date,
            ModelNo
        }

        public enum LoginOperationResult
        {
            /// <summary>
            /// Numbering starts at 1, so Cancel is 2, MemberRegist 3 and ForgetPassword 4. 0
            /// matches no member, so default(LoginOperationResult) equals none of these names.
            /// </summary>
            Login = 1,
            Cancel,
            MemberRegist,
            ForgetPassword
        }

        public enum LoginStatus
        {
            LoginOK,
            IdError,
            PasswordError,
            NoNetwork,
            WrongIdPass,
            NetworkTimeout,
            LoginFailed,
            ServiceUrlAccessViolation,//サービスURLへのアクセス違反
            ServiceUrlServerError,//サービスURLへの接続時サーバーエラー
            EventImpossible
        }

        public enum MenuID
        {
            /// <summary>
            /// Twenty-one members, from Home (0) to Cloud (20). This is a separate enum type from
            /// the string IDs in ApplicationDefine.MenuId.
            /// </summary>
            Home,
            SmartOperator,
            ParameterManager,
            DocumentInfo,
            QrInfo,
            Login,
            Logout,
            SetupHome,
            Monitor,
            MonitorWithStar,
            ParameterSetting,
            ParameterSettingWithStar,
            Verify,
            Traceback,
            SetupWizard,
            OperationHistory,
            Setup,
            Tools,
            Ystick,
            Local,
            Cloud
        }

        /// <summary>
        /// パーミッションの許可状態列挙定義
        /// </summary>
        public enum PermissionStatus
        {
            /// <summary>
            /// 確認前
            /// </summary>
            NotDetermined,

            /// <summary>
            /// 制限により利用不可
            /// </summary>
            Restricted,

            /// <summary>
            /// 利用不可
            /// </summary>
            Denied,

            /// <summary>
            /// 利用可能
            /// </summary>
            Authorized,

            /// <summary>
            /// 利用不可(再問い合わせ不可)
            /// </summary>
            DeniedCanNotAsk
        }

        public enum RestoreResult
        {
            Succeed,
            FailedRestore,
            FailedBackup
        }

        public enum RevertRestoreResult
        {
            Succeed,
            Failed
        }

        public enum SelectInverterUnitResult
        {
            Succeed,
            WrongInverterNo,
            WrongSelectedInverterUnit,
            BanMessage,
            WrongSoftVersion
        }

        /// <summary>
        /// SettingID
        /// </summary>
        public enum SettingId
        {
            /// <summary>
            /// Starts at 1, so FlashWrite is 21 and the last member, AutoUpdateProductInformation,
            /// is 24. Adding a member anywhere but the end shifts the numbers of every member after
            /// it.
            /// </summary>
            Policy = 1,
            Version,
            CheckProduct,
            Tutorial,
            EnterFunc,
            ParameterSettingEnterFunc,
            StubDev,
            TestUrl,
            DummyNetwork,
            StorageCopy,
            LogExport,
            LogDelete,
            DataCreate,
            DataImport,
            DisableCheckBluetoothId,
            License,
            TestHelp,
            CheckInverterId,
            InitAppData,
            SetupFileImport,
            FlashWrite,
            ReadFixedIdSplit,
            AdminMode,
            AutoUpdateProductInformation
        }

        public enum SetupImportResult
        {
            /// <summary>
            /// Import成功
            /// </summary>
            Succeed,

            /// <summary>
            /// ファイルが存在するので、上書きしてよいかの確認が必要
            /// </summary>
            ExistFile,

            /// <summary>
            /// Importをキャンセルしたので、処理を中止する
            /// </summary>
            Cancel,

            /// <summary>
            /// 未ログイン状態のため、処理を中断する。
            /// </summary>
            NotLogin,

            /// <summary>
            /// 識別台数が見つからない
            /// </summary>
            NotModel,

            /// <summary>
            /// ダウンロードが完了していない
            /// </summary>
            NotDownload,

            Error
        }

        public enum UnzipWithPasswordResponse
        {
            Correct,
            Incorrect,
            Error
        }

        public enum VerifyResult
        {
            Match,
            Mismatch,
            Failed
        }

        public enum WebAccessKind
        {
            /// <summary>
            /// Manual is 1, so Html5Help is 6 and 0 matches no member.
            /// </summary>
            Manual = 1,
            Welcome,
            MemberRegist,
            ForgetPassword,
            ProductRegist,
            Html5Help
        }

        public enum WebEvent
        {
            Reload,
            Next,
            Back
        }
    }
}
