/*
 * Defines the identifiers that inverter communication code uses to report outcomes. A nested enum
 * names steps such as start, completion, error and cancel for reads, writes, traces, backups,
 * restores, tuning and flashing. Three nested static classes each hold one int request code. The
 * enum values are implicit, so each member's number is its position counted from 0, while the
 * request codes are fixed at 5001 to 5003. The file holds no logic; it only supplies names that
 * senders and receivers must agree on.
 */
namespace DriveWizard.Component.IO.InverterControl
{
    /// <summary>
    /// SRS2に記載あり
    /// </summary>
    public class InverterEvent
    {
        /// <summary>
        /// No member has an explicit value, so C# numbers them from 0 in declaration order:
        /// CHANGE_INVERTER_STATUS is 0, CHANGE_ALARM_STATUS 1, RECEIVING_START 2, and so on.
        /// Inserting, removing or reordering a member shifts the number of every member after it,
        /// so code that persists or compares the raw int, rather than the name, would see a
        /// different event.
        /// </summary>
        public enum Event
        {
            /// <summary>
            /// インバータと接続するたびにステータスを変更する
            /// </summary>
            CHANGE_INVERTER_STATUS,
            /// <summary>
            /// インバータと接続するたびにアラーム状態を変更する
            /// </summary>
            CHANGE_ALARM_STATUS,
            /// <summary>
            /// インバータ情報取得開始
            /// </summary>
            RECEIVING_START,
            /// <summary>
            /// インバータ情報取得キャンセル
            /// </summary>
            RECEIVING_CANCEL,
            /// <summary>
            /// インバータ情報取得完了
            /// </summary>
            RECEIVED_INVERTER_INFO,
            /// <summary>
            /// These two sit between RECEIVED_INVERTER_INFO (4) and RECEIVED_ERROR_INVERTER_INFO,
            /// which pushes the error member to 7 rather than 5; list position, not grouping by
            /// name, decides each value.
            /// </summary>
            RECEIVING_FREQUENCY_START,
            RECEIVED_FREQUENCY,
            /// <summary>
            /// インバータ情報取得エラー
            /// </summary>
            RECEIVED_ERROR_INVERTER_INFO,
            /// <summary>
            /// 診断のための情報を読込完了
            /// </summary>
            RECEIVED_FIXEDID_INFO,
            /// <summary>
            /// 診断のための情報を読込エラー
            /// </summary>
            RECEIVED_ERROR_FIXEDID_INFO,
            RECEIVED_CANCEL_FIXEDID_INFO,
            /// <summary>
            /// パラメータリスト取得完了
            /// </summary>
            RECEIVED_PARAMETER,
            /// <summary>
            /// パラメータ書き込み開始
            /// </summary>
            WRITING_START,
            /// <summary>
            /// The frequency write outcomes are declared between WRITING_START and WROTE_PARAMETER,
            /// so their numbers fall inside that range: WRITING_START is 12, WROTE_FREQUENCY 13,
            /// WROTE_ERROR_FREQUENCY 14 and WROTE_PARAMETER 15.
            /// </summary>
            WROTE_FREQUENCY,
            WROTE_ERROR_FREQUENCY,
            /// <summary>
            /// パラメータ書き込み完了
            /// </summary>
            WROTE_PARAMETER,
            /// <summary>
            /// From here several operations use a run of a _START member, a bare success member,
            /// then ERROR and CANCEL variants; the rollback set has no cancel member.
            /// </summary>
            WROTE_ROLLBACK_OPERATION_START,
            WROTE_ROLLBACK_OPERATION,
            WROTE_ERROR_ROLLBACK_OPERATION,
            WROTE_REQUEST_OPERATION_START,
            WROTE_REQUEST_OPERATION,
            WROTE_ERROR_REQUEST_OPERATION,
            WROTE_CANCEL_REQUEST_OPERATION,
            WROTE_REQUEST_START_TRACE_START,
            WROTE_REQUEST_START_TRACE,
            WROTE_ERROR_REQUEST_START_TRACE,
            WROTE_CANCEL_REQUEST_START_TRACE,
            /// <summary>
            /// トレースデータ読込中
            /// </summary>
            READ_TRACE_DATA,
            /// <summary>
            /// トレース停止中
            /// </summary>
            WROTE_REQUEST_STOP_TRACE_START,
            WROTE_REQUEST_INIT_TRACE,
            WROTE_REQUEST_STOP_TRACE,
            WROTE_ERROR_REQUEST_STOP_TRACE,
            WROTE_CANCEL_REQUEST_STOP_TRACE,
            /// <summary>
            /// The trace-info and trace-data reads list success first, then cancel, then error,
            /// which reverses the error-then-cancel order used by the operation and start-trace
            /// sets above.
            /// </summary>
            READ_REQUEST_TRACE_INIT_INFO,
            READ_CANCEL_REQUEST_TRACE_INIT_INFO,
            READ_ERROR_REQUEST_TRACE_INIT_INFO,
            /// <summary>
            /// メモリ空間の読み込み
            /// </summary>
            READ_REQUEST_TRACE_INFO,
            READ_CANCEL_REQUEST_TRACE_INFO,
            READ_ERROR_REQUEST_TRACE_INFO,
            /// <summary>
            /// メモリ空間の読み込み
            /// </summary>
            READ_REQUEST_TRACE_DATA,
            READ_CANCEL_REQUEST_TRACE_DATA,
            READ_ERROR_REQUEST_TRACE_DATA,
            /// <summary>
            /// データ更新
            /// </summary>
            UPDATE_TRACEBACK_CHART,
            WRITE_LED,
            WRITE_ERROR_LED,
            /// <summary>
            /// The run, rotate-change and stop sets use WRITE_ for the start member and WROTE_ for
            /// the outcomes, and place the success member last, after error and cancel.
            /// </summary>
            WRITE_RUN_START,
            WROTE_ERROR_RUN,
            WROTE_CANCEL_RUN,
            WROTE_RUN,
            /// <summary>
            /// ノードまたは所有権の未取得
            /// </summary>
            ERROR_NOT_ACQUIRED_OPERATION_RUN,
            /// <summary>
            /// 運転指令受信の未許可
            /// </summary>
            ERROR_NOT_READY,
            WRITE_ROTATE_CHANGE_START,
            WROTE_ERROR_ROTATE_CHANGE,
            WROTE_CANCEL_ROTATE_CHANGE,
            WROTE_ROTATE_CHANGE,
            WRITE_STOP_START,
            WROTE_ERROR_STOP,
            WROTE_CANCEL_STOP,
            WROTE_STOP,
            /// <summary>
            /// Alarm reset uses the WRITE_ prefix for success, error and cancel alike and has no
            /// start member.
            /// </summary>
            WRITE_RESET_ALARM,
            WRITE_ERROR_RESET_ALARM,
            WRITE_CANCEL_RESET_ALARM,
            /// <summary>
            /// SRS70に記載あり
            /// </summary>
            RECEIVED_MONITORING_DATA_CHANGED,
            /// <summary>
            /// Together with RECEIVED_MONITORING_DATA_CHANGED, the monitoring read has four
            /// non-failure outcomes (changed, updated, empty, not updated) before its cancel and
            /// error members.
            /// </summary>
            RECEIVED_MONITORING_DATA_UPDATED,
            RECEIVED_MONITORING_DATA_EMPTY,
            RECEIVED_MONITORING_DATA_NO_UPDATED,
            RECEIVED_CANCEL_MONITORING_DATA,
            RECEIVED_ERROR_MONITORING_DATA,
            RECEIVED_TARGET_PARAMETER_LIST,
            RECEIVED_CANCEL_TARGET_PARAMETER_LIST,
            RECEIVED_ERROR_TARGET_PARAMETER_LIST,
            RECEIVED_TARGET_PARAMETER_SETTING_VALUE,
            RECEIVED_CANCEL_TARGET_PARAMETER_SETTING_VALUE,
            RECEIVED_ERROR_TARGET_PARAMETER_SETTING_VALUE,
            RECEIVED_TARGET_PARAMETER_PARAMETER_NO_WRITABLE,
            RECEIVED_CANCEL_TARGET_PARAMETER_PARAMETER_NO_WRITABLE,
            RECEIVED_ERROR_TARGET_PARAMETER_PARAMETER_NO_WRITABLE,
            WRITE_PARAMETER_VALUE,
            WRITE_CANCEL_PARAMETER_VALUE,
            WRITE_ERROR_PARAMETER_VALUE,
            /// <summary>
            /// SRS73に記載あり
            /// </summary>
            RECEIVED_BACK_UP_START,
            /// <summary>
            /// Backup and verify each have their own start, success and failure members, and verify
            /// splits success into MATCH and MISMATCH.
            /// </summary>
            RECEIVED_BACK_UP_SUCCESS,
            RECEIVED_BACK_UP_FAILED,
            RECEIVED_VERIFY_START,
            RECEIVED_VERIFY_MATCH,
            RECEIVED_VERIFY_MISMATCH,
            RECEIVED_VERIFY_FAILED,
            /// <summary>
            /// The restore flow has separate backup, restore, verify and revert phases, each with a
            /// START member; among these, RECEIVED_RESTORE_CANCEL is the only cancel member.
            /// </summary>
            RECEIVED_RESTORE_BACK_UP_START,
            RECEIVED_RESTORE_BACK_UP_SUCCESS,
            RECEIVED_RESTORE_BACK_UP_FAILED,
            RECEIVED_RESTORE_START,
            RECEIVED_RESTORE_SUCCESS,
            RECEIVED_RESTORE_FAILED,
            RECEIVED_RESTORE_CANCEL,
            RECEIVED_RESTORE_VERIFY_START,
            RECEIVED_RESTORE_VERIFY_MATCH,
            RECEIVED_RESTORE_VERIFY_MISMATCH,
            RECEIVED_RESTORE_VERIFY_FAILED,
            RECEIVED_RESTORE_REVERT_START,
            RECEIVED_RESTORE_REVERT_SUCCESS,
            RECEIVED_RESTORE_REVERT_FAILED,
            WRITE_ALARM_BACK,
            WRITE_CANCEL_ALARM_BACK,
            WRITE_ERROR_ALARM_BACK,
            READ_DRIVE_DATA,
            READ_CANCEL_DRIVE_DATA,
            READ_ERROR_DRIVE_DATA,
            READ_MONITOR_VERIFY_DATA,
            READ_CANCEL_MONITOR_VERIFY_DATA,
            READ_ERROR_MONITOR_VERIFY_DATA,
            /// <summary>
            /// The show/hide checks encode their outcome in which member is used: IS_SHOW or
            /// IS_HIDE, and for the on-positive check also IS_IMPOSSIBLE_EDIT.
            /// </summary>
            READ_PRE_CHECK_SHOW_HIDE_IS_SHOW,
            READ_PRE_CHECK_SHOW_HIDE_IS_HIDE,
            READ_CANCEL_PRE_CHECK_SHOW_HIDE,
            READ_ERROR_PRE_CHECK_SHOW_HIDE,
            READ_ON_POSITIVE_CHECK_DISPLAY_SHOW_HIDE_IS_SHOW,
            READ_ON_POSITIVE_CHECK_DISPLAY_SHOW_HIDE_IS_HIDE,
            READ_ON_POSITIVE_CHECK_DISPLAY_SHOW_HIDE_IS_IMPOSSIBLE_EDIT,
            READ_CANCEL_ON_POSITIVE_CHECK_DISPLAY_SHOW_HIDE,
            READ_ERROR_ON_POSITIVE_CHECK_DISPLAY_SHOW_HIDE,
            WRITE_INVERTER_PARAMETER,
            WRITE_CANCEL_INVERTER_PARAMETER,
            WRITE_ERROR_INVERTER_PARAMETER,
            /// <summary>
            /// These two put ERROR and CANCEL after the noun, unlike WRITE_ERROR_INVERTER_PARAMETER
            /// just above, so a search by one prefix pattern misses some members.
            /// </summary>
            WROTE_PARAMETER_ERROR,
            WROTE_PARAMETER_CANCEL,
            WRITE_AUTO_TUNING_START,
            WRITE_ERROR_AUTO_TUNING_START,
            WRITE_CANCEL_AUTO_TUNING_START,
            RECEIVED_INVERTER_AUTO_STATE_CHECKING_TUNING,
            RECEIVED_ERROR_INVERTER_AUTO_STATE_CHECKING_TUNING,
            RECEIVED_CANCEL_INVERTER_AUTO_STATE_CHECKING_TUNING,
            RECEIVED_INVERTER_AUTO_TUNING_PROGRESS_RATE,
            RECEIVED_ERROR_INVERTER_AUTO_TUNING_PROGRESS_RATE,
            RECEIVED_CANCEL_INVERTER_AUTO_TUNING_PROGRESS_RATE,
            RECEIVED_INVERTER_AUTO_TUNING_PARAMETER,
            RECEIVED_ERROR_INVERTER_AUTO_TUNING_PARAMETER,
            RECEIVED_CANCEL_INVERTER_AUTO_TUNING_PARAMETER,
            WRITE_INVERTER_AUTO_TUNING_2_NORMAL_OPERATION,
            WRITE_ERROR_INVERTER_AUTO_TUNING_2_NORMAL_OPERATION,
            WRITE_CANCEL_INVERTER_AUTO_TUNING_2_NORMAL_OPERATION,
            WRITE_AUTO_TUNING_ERROR_EXIT_END,
            WRITE_ERROR_AUTO_TUNING_ERROR_EXIT_END,
            WRITE_CANCEL_AUTO_TUNING_ERROR_EXIT_END,
            WRITE_INVERTER_AUTO_TUNING_CANCEL,
            WRITE_ERROR_INVERTER_AUTO_TUNING_CANCEL,
            WRITE_CANCEL_INVERTER_AUTO_TUNING_CANCEL,
            READ_COMMUNICATION_ENTER_FUNCTION_0,
            READ_COMMUNICATION_ENTER_FUNCTION_1,
            READ_COMMUNICATION_ERROR,
            READ_COMMUNICATION_CANCEL,
            READ_SELECT_INVERTER_UNIT,
            READ_ERROR_SELECT_INVERTER_UNIT,
            READ_CANCEL_SELECT_INVERTER_UNIT,
            READ_OPERATION_HISTORY_DATA,
            READ_OPERATION_HISTORY_DATA_FAILED,
            READ_MODEL_INFO_DATA,
            READ_ERROR_MODEL_INFO_DATA,
            READ_CANCEL_MODEL_INFO_DATA,
            READ_BLIETOOTH_ID,
            READ_ERROR_BLIETOOTH_ID,
            READ_CANCEL_BLIETOOTH_ID,
            WRITE_INVERTER_NAME,
            WRITE_ERROR_INVERTER_NAME,
            WRITE_CANCEL_INVERTER_NAME,
            TRACEBACK_UPDATE_UNIT_TIME,

            CHECK_SREC_OK,
            CHECK_SREC_NG,
            CHECK_SREC_CANCEL,

            FLASH_CHANGE_FLASH_MODE,
            FLASH_CHANGE_ERROR_FLASH_MODE,
            FLASH_CHANGE_CANCEL_FLASH_MODE,

            FLASH_WRITE_INVERTER,
            FLASH_WRITE_ERROR_INVERTER,
            FLASH_WRITE_CANCEL_INVERTER,

            FLASH_WRITE_PROGRESS,
            CREATE_INITIAL_DATA_CANCEL,

            WAIT_PARAMETER_SETTING_DATA,
            WAIT_PARAMETER_SETTING_DATA_ERROR,

            WAIT_MONITORING_DATA,
            WAIT_MONITORING_DATA_ERROR,

            WAIT_CANCEL,

            WAIT_HTML5HELP_DOWNLOAD,
            WAIT_HTML5HELP_DECOMPRESS,
            WAIT_HTML5HELP_CANCEL,

            WEB_WRITE_OLD_REG_ADDRESS_DATA_SUCCESS,
            WEB_WRITE_OLD_REG_ADDRESS_DATA_ERROR,

            WEB_RECEIVED_NEW_REG_ADDRESS_DATA_SUCCESS,
            WEB_RECEIVED_NEW_REG_ADDRESS_DATA_ERROR,

            WEB_RECEIVED_OLD_REG_ADDRESS_DATA_SUCCESS,
            WEB_RECEIVED_OLD_REG_ADDRESS_DATA_ERROR,

            RECEIVED_DATA,
            RECEIVED_ERROR_DATA,
            RECEIVED_CANCEL_DATA,

            TRACE_SERIAL,
            TRACE_ONE_SHOT,
            TRACE_WAIT_TRIGGER,
            TRACE_LAG,
            TRACE_ERROR,
            TRACE_COMPLETE,

            /// <summary>
            /// The trailing comma after the last member is legal in C#. Appending a new member at
            /// the end is the only way to add one without changing any existing member's number.
            /// </summary>
            READ_SHOW_HIDE,
            READ_CANCEL_SHOW_HIDE,
            READ_ERROR_SHOW_HIDE,
        }

        /// <summary>
        /// InverterConnectionManagerが親ハンドラへ送るイベントID(値は推定、切断の5003のみコードに記載あり)
        /// 引数は接続結果(Constants.Result)
        /// </summary>
        public static class ConnectDeviceRequest
        {
            /// <summary>
            /// A C# const int is copied into each caller when it compiles, so a caller in another
            /// assembly only sees a changed value after it is rebuilt. Codes 5001 to 5003 sit far
            /// above the enum's implicit values, which stay in the low hundreds.
            /// </summary>
            public const int CONNECT_DEVICE_RESULT_REQUEST_CODE = 5001;
        }

        /// <summary>
        /// 引数はステータスコマンドのMemobusCommandInfo
        /// </summary>
        public static class InverterManageRequest
        {
            /// <summary>
            /// Reached as InverterEvent.InverterManageRequest.UPDATE_MONITORING_DATE_REQUEST_CODE;
            /// each nested static class holds one code, so the class name groups the code by
            /// request kind.
            /// </summary>
            public const int UPDATE_MONITORING_DATE_REQUEST_CODE = 5002;
        }

        /// <summary>
        /// 引数は切断結果(Constants.Result)
        /// </summary>
        public static class DisconnectDeviceRequest
        {
            /// <summary>
            /// Distinct values let a receiver that switches on the int tell the three requests
            /// apart; a new code reusing any of 5001 to 5003 would make two requests look the same.
            /// </summary>
            public const int DISCONNECT_DEVICE_RESULT_REQUEST_CODE = 5003;
        }
    }
}
