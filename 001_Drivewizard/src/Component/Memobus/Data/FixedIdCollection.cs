/*
 * Maps status-monitoring names onto fixed IDs from FixedIdInfoData, drawn from the Memobus
 * register, monitor and parameter groups. They are compile-time constants, so they work in switch
 * cases and attribute arguments.
 */
namespace DriveWizard.Component.Memobus.Data
{
    /// <summary>
    /// ステータス監視で使う固定ID(FixedIdInfoDataの値)。
    /// RNC_REG_ADDR_NUM以外はInverterInformationの監視固定IDリストの並び。
    /// </summary>
    public static class FixedIdCollection
    {
        /// <summary>運転指令(異常リセットはbit3)</summary>
        public const int RNC_REG_ADDR_NUM = FixedIdInfoData.MbusFixedId.Run;

        /// <summary>
        /// This is the same ID as RNC_REG_ADDR_NUM, so either name reaches the run-command
        /// register.
        /// </summary>
        public const int MEMOBUS_RUN_OPERATION = FixedIdInfoData.MbusFixedId.Run;
        public const int OP_STATUS = FixedIdInfoData.MbusFixedId.InverterStatus;
        public const int MINOR_FAILURE_CODE = FixedIdInfoData.MbusFixedId.MinorFailureCode;
        public const int OPERATION_ERROR_CODE = FixedIdInfoData.MbusFixedId.OperationErrorCode;
        /// <summary>
        /// From here on the values come from the monitor group, and then the parameter group,
        /// rather than the Memobus group.
        /// </summary>
        public const int OUTPUT_FREQUENCY = FixedIdInfoData.MonFixedId.OperatorFreq;
        public const int FAILURE_CODE = FixedIdInfoData.MonFixedId.AbnormalData;
        public const int RUN_OPERATION = FixedIdInfoData.PrmFixedId.OperationParameter;
        public const int RATED_CURRENT = FixedIdInfoData.PrmFixedId.RatedCurrent;
        public const int SEL_FREQ_OPERATION = FixedIdInfoData.PrmFixedId.SelectFreqOperation;
        public const int SEL_RUN_OPERATION = FixedIdInfoData.PrmFixedId.SelectRunOperation;
    }
}
