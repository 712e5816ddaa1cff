namespace DriveWizard.Application
{
    /// <summary>
    /// インバータ情報Enum
    /// </summary>
    public class InverterEnum
    {
        /// <summary>
        /// 機器のUnit
        /// </summary>
        public enum ConnectionDeviceType
        {
            /// <summary>
            /// UnitにInverterを使用する場合に使用する
            /// </summary>
            Inverter = 0x00,
            /// <summary>
            /// UnitにKeypadを使用する場合に使用する
            /// </summary>
            Keypad = 0x01,
        }

        /// <summary>
        /// 接続方式の列挙定義
        /// </summary>
        public enum InverterConnectType
        {
            /// <summary>
            /// USB接続の場合の設定
            /// </summary>
            Usb,

            /// <summary>
            /// Bluetooth接続の場合の設定
            /// </summary>
            Bluetooth,

            /// <summary>
            /// BluetoothLE接続の場合の設定
            /// </summary>
            BluetoothLE,

            /// <summary>
            /// WiFi接続の場合の設定
            /// </summary>
            WiFi,

            // 状態保存時の初期化用
            Default,
            // 接続を行っていない場合の指定
            None
        }

        /// <summary>
        /// OperationCommandType
        ///   0:Local 1:Remote
        /// </summary>
        public enum OperationCommand
        {
            Local,
            Remote
        }

        /// <summary>
        /// OperationType
        /// </summary>
        public enum OperationType
        {
            /// <summary>
            /// ３線：FwdStopRevStop
            /// </summary>
            FwdStopRevStop,

            /// <summary>
            /// ２線：RunStopFwdRev
            /// </summary>
            RunStopFwdRev
        }

        /// <summary>
        /// Rotate Direction ENUM
        /// </summary>
        public enum RotateDirection
        {
            /// <summary>
            /// None is last, so Forward is the default value of this enum.
            /// </summary>
            Forward,
            Reverse,
            None
        }

        /// <summary>
        /// RunState
        /// </summary>
        public enum RunState
        {
            Run,
            SpeedDown1,
            SpeedDown2,
            Stop,
            /// <summary>
            /// None is last, so Run is the default; a new RunState reads as Run unless it is set.
            /// </summary>
            None
        }

        /// <summary>
        /// SelectMode
        /// </summary>
        public enum SelectOperation
        {
            Operator,
            AnalogInputTerminals,
            MemobusComm,
            OptionCard,
            PulseTrainInput,
            Case
        }

        public enum ActionMode
        {
            /// <summary>
            /// DriveModeを表わす
            /// </summary>
            DriveMode = 0x00,
            /// <summary>
            /// DWEZ-Modeを表わす
            /// </summary>
            DriveWorksEz = 0x01,
            /// <summary>
            /// The numbers are explicit to match a device-side mode code, so they must not be
            /// renumbered.
            /// </summary>
            Program = 0x02,
        }
    }
}
