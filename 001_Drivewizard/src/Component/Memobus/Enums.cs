/*
 * Groups the enums that describe Memobus commands: send mode and command kind. It also holds the
 * sub-function codes for the new Memobus, parameter-read, parameter-write and flash commands, plus
 * fixed IDs and an ENTER value. Members that alias Constants.SubFunctionCode or FixedIdInfoData
 * carry those exact numbers, so a cast to int gives the value written into a frame. The remaining
 * members take implicit values from their order.
 */
using DriveWizard.Component.Memobus.Data;

namespace DriveWizard.Component.Memobus
{
    /// <summary>
    /// MemobusCommandCreatorが使う列挙。
    /// サブファンクションコードの値はConstants.SubFunctionCode、固定IDの値はFixedIdInfoDataのもの。
    /// </summary>
    public static class Enums
    {
        /// <summary>
        /// 送信種別(MemobusCommandInfoのイベント欄)
        /// </summary>
        public enum Broadcast
        {
            /// <summary>
            /// Implicit values: Broadcast is 0 and Unicast is 1.
            /// </summary>
            Broadcast,
            Unicast,
        }

        /// <summary>
        /// コマンド種別(MemobusCommandInfoの種別欄)
        /// </summary>
        public enum CommandType
        {
            /// <summary>
            /// Members are listed alphabetically with implicit values counting up from 0, so
            /// inserting one renumbers every later member. Anything that stores or casts these
            /// numbers would then change.
            /// </summary>
            ATTRIBUTE_READ,
            ATTRIBUTE_READ_MORE,
            BACK_UP_READ,
            BACK_UP_WRITE,
            DB_READ,
            DEFAULT_PARAM_READ,
            HV800_FLASH_CLEAR,
            HV800_FLASH_MODE,
            HV800_FLASH_READ,
            HV800_FLASH_SOFT_RESET,
            HV800_FLASH_WRITE,
            INIT_VALUE_READ,
            MAX_VALUE_READ,
            MIN_VALUE_READ,
            MULTI_PARAMTER_DATA,
            NEW_ATTRIBUTE_READ,
            NEW_DEFAULT_ATTRIBUTE_READ,
            NEW_DIFFER_ATTRIBUTE_READ,
            NEW_RAM_BROWSE_READ,
            NEW_READ_TARGET_PARAMETER_ATTRIBUTE_INFORMATION_READ,
            NEW_READ_TARGET_PARAMETER_ATTRIBUTE_INFORMATION_READ_MORE,
            OLD_RAM_BROWSE,
            OLD_SINGLE_WRITE,
            PARAMETER_DATA,
            RAM_BROWSE_READ,
            READ_AFTER_DELAY_RESPONSE_PROCESSING_TIMER,
            READ_BROADCAST,
            READ_CURRENT_PARAMETER,
            READ_CURRENT_PARAMETER_VALUE_BY_PARAMETER_NUMBER,
            READ_DEFAULT_VALUE,
            READ_DRIVE_DATA,
            READ_MAX_VALUE,
            READ_MIN_VALUE,
            READ_TARGET_PARAMETER_WRITABLE_CHECK,
            READ_TARGET_PARAMETER_WRITABLE_CHECK_NO_DIALOG,
            READ_TARGET_PARAMETER_WRITABLE_CHECK_SINGLE,
            SET_PARAM_ATTRIBUTE_READ,
            SET_PARAM_VALUE_READ,
            SOFT_RESET,
        }

        /// <summary>
        /// 新Memobusコマンド(0x67)のサブファンクションコード
        /// </summary>
        public enum CommandMethod
        {
            /// <summary>レジスタの連続読み出し(アラームレジスタ)</summary>
            ALARM_GROUP_SIGNAL_COMPARE = Constants.SubFunctionCode.ContiguousReadRegister,
            /// <summary>変更パラメータ一覧(ContiguousRegisterReader.Decodeが0x63を特別扱い)</summary>
            NEW_ATTRIBUTE_READ = Constants.SubFunctionCode.ContiguousReadChangedValue,
            /// <summary>
            /// Each member's value is the sub-function code itself, written as the 2-byte SUB_FUNC
            /// field of a 0x67 frame.
            /// </summary>
            E2PROM_READ = Constants.SubFunctionCode.ContiguousReadE2prom,
            BACK_UP_MODE_SWITCH_TIME = Constants.SubFunctionCode.ContiguousWriteE2prom,
            FIXED_ID_INFO_READ = Constants.SubFunctionCode.ContiguousReadFunctionId2ParameterNo,
            OLD_REG_TO_NEW_REG_READ = Constants.SubFunctionCode.NonContiguousReadOldRegisterToNewRegister,
            OPERATION_DISPLAY = Constants.SubFunctionCode.ReadUnitsName,
            FULL_ERROR_TRACE_INFO = Constants.SubFunctionCode.ReadTraceData,
        }

        /// <summary>
        /// パラメータ読み出しのサブファンクションコード
        /// </summary>
        public enum ReadParamOption
        {
            FIXED_ID_2 = Constants.SubFunctionCode.NonContiguousReadRegister,
            /// <summary>
            /// The value-kind reads map by suffix: READ_STORED_VALUE reads the maximum, _2 the
            /// minimum and _3 the default value, all as contiguous reads.
            /// </summary>
            READ_STORED_VALUE = Constants.SubFunctionCode.ContiguousReadRegisterMaxValue,
            READ_STORED_VALUE_2 = Constants.SubFunctionCode.ContiguousReadRegisterMinValue,
            READ_STORED_VALUE_3 = Constants.SubFunctionCode.ContiguousReadRegisterDefaultValue,
            PARAM_SHOW_HIDE_ATTRIBUTE_READ = Constants.SubFunctionCode.NonContiguousReadVisibility,
            PARAM_ATTRIBUTE_MENU_READ = Constants.SubFunctionCode.NonContiguousReadAttribute,
            /// <summary>
            /// A non-contiguous read of default values, unlike READ_STORED_VALUE_3, which reads
            /// defaults for a contiguous range.
            /// </summary>
            DEFAULT_REGIONAL_SETTING_PARAM = Constants.SubFunctionCode.NonContiguousReadRegisterDefaultValue,
            SET_PARAM_READ_PARAMETER_NUMBER = Constants.SubFunctionCode.ContiguousReadDisplayParameterIndex,
        }

        /// <summary>
        /// パラメータ書き込みのサブファンクションコード
        /// </summary>
        public enum WriteParamOption
        {
            /// <summary>
            /// A non-contiguous register write, as opposed to EZ_ACCESS's contiguous write for
            /// DriveWorksEZ registers.
            /// </summary>
            DIRECT_ACCESS = Constants.SubFunctionCode.NonContiguousWriteRegister,
            /// <summary>DriveWorksEZパラメータ(Q/R)</summary>
            EZ_ACCESS = Constants.SubFunctionCode.ContiguousWriteDwezRegister,
        }

        /// <summary>
        /// フラッシュコマンド(0x73)のサブファンクションコード
        /// </summary>
        public enum FlashSubFunction
        {
            /// <summary>
            /// Sub-function codes of the flash command. WriteChangeFlashWriterMode writes its
            /// sub-function as one byte, so MODE_CHANGE travels in a single frame byte.
            /// </summary>
            MODE_CHANGE = Constants.SubFunctionCode.ChangeFlashMode,
            CLEAR = Constants.SubFunctionCode.ClearBlock,
            WRITE = Constants.SubFunctionCode.WriteFlash,
            SOFT_RESET = Constants.SubFunctionCode.SoftwareReset,
            READ = Constants.SubFunctionCode.ReadFlash,
        }

        /// <summary>
        /// 固定ID
        /// </summary>
        public enum FixedId
        {
            /// <summary>運転指令(bit3 異常リセット)</summary>
            ALARM_REGISTER = FixedIdInfoData.MbusFixedId.Run,
            /// <summary>ENTER指令</summary>
            MODE_SWITCHING = FixedIdInfoData.MbusFixedId.EnterRegNo,
            /// <summary>RAM ENTER指令</summary>
            RAM_MODE_SWITCHING = FixedIdInfoData.MbusFixedId.RamEnterRegNo,
        }

        /// <summary>
        /// ENTER指令で書き込む値
        /// </summary>
        public enum InverterMode
        {
            /// <summary>
            /// Its implicit value is 0, so the ENTER command writes 0 for parameter-setting mode.
            /// </summary>
            PARAMETER_SETTING,
        }
    }
}
