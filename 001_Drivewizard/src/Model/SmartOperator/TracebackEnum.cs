/*
 * Groups the enums of the traceback screen: the displayed trace state, the start/stop button state
 * and the trigger type. It also has a lookup that turns a trigger type into its localized label
 * through ResourceUtil and the Strings resource keys. TraceStatus takes its numbers from the
 * inverter state constants, so it stays in step with them. TriggerType's numbers follow the
 * dialog's order.
 */
using DriveWizard.Utils;
using static DriveWizard.Application.ResourceDefine;

namespace DriveWizard.Application
{
    /// <summary>
    /// トレースバックEnum
    /// </summary>
    public class TracebackEnum
    {
        /// <summary>
        /// 画面に表示するトレース状態。
        /// 値はインバータのトレース状態(Constants.TracebackInverterState)と同じ番号
        /// </summary>
        public enum TraceStatus
        {
            // 未設定
            None = -1,
            /// <summary>
            /// Each member copies its number from the inverter state constant of the same name. So
            /// an int holding an inverter state casts to the matching member, and None (-1) is the
            /// only number defined here.
            /// </summary>
            Idle = Component.Memobus.Constants.TracebackInverterState.TraceStatusIdle,
            Serial = Component.Memobus.Constants.TracebackInverterState.TraceStatusSerial,
            OneShot = Component.Memobus.Constants.TracebackInverterState.TraceStatusOneShot,
            WaitTrigger = Component.Memobus.Constants.TracebackInverterState.TraceStatusWaitTrigger,
            WarningLag = Component.Memobus.Constants.TracebackInverterState.TraceStatusWarningLag,
            Error = Component.Memobus.Constants.TracebackInverterState.TraceStatusError,
            Complete = Component.Memobus.Constants.TracebackInverterState.TraceStatusComplete,
        }

        /// <summary>
        /// トレース開始/停止ボタンの状態
        /// </summary>
        public enum TraceOperationStatus
        {
            /// <summary>
            /// These have implicit values: None is 0 and also the type's default, Start is 1 and
            /// Stop is 2.
            /// </summary>
            None,
            Start,
            Stop,
        }

        /// <summary>
        /// トリガー種別(トリガー設定ダイアログの選択順)
        /// </summary>
        public enum TriggerType
        {
            /// <summary>
            /// The explicit values 0 to 6 follow the dialog's choice order, so a selected index
            /// from that dialog casts directly to this type.
            /// </summary>
            None = 0,
            StartingEdge = 1,
            FallingEdge = 2,
            ChangeEdge = 3,
            LevelMatch = 4,
            LevelUp = 5,
            LevelDown = 6,
        }

        /// <summary>
        /// トリガー種別の表示文字列を返す
        /// </summary>
        /// <param name="type">トリガー種別</param>
        /// <returns>表示文字列(None:空文字)</returns>
        public static string GetTriggetTypeStr(TriggerType type)
        {
            switch (type)
            {
                case TriggerType.StartingEdge:
                    return ResourceUtil.GetString(Strings.trace_trigger_type_starting_edge);
                case TriggerType.FallingEdge:
                    return ResourceUtil.GetString(Strings.trace_trigger_type_falling_edge);
                case TriggerType.ChangeEdge:
                    return ResourceUtil.GetString(Strings.trace_trigger_type_change_edge);
                case TriggerType.LevelMatch:
                    return ResourceUtil.GetString(Strings.trace_trigger_type_level_match);
                case TriggerType.LevelUp:
                    return ResourceUtil.GetString(Strings.trace_trigger_type_level_up);
                case TriggerType.LevelDown:
                    return ResourceUtil.GetString(Strings.trace_trigger_type_level_down);
                // Reached for None and for any int outside 1 to 6 cast to TriggerType, such as
                // (TriggerType)7, which then gets an empty label instead of an exception.
                default:
                    return string.Empty;
            }
        }
    }
}
