using DriveWizard.Application;

namespace DriveWizard.Component.Memobus
{
    /// <summary>
    /// Holds only constants and nested types; abstract so it is never created directly. The nested
    /// classes that take a Constants in their constructor keep it in a field that nothing here
    /// reads.
    /// </summary>
    public abstract class Constants
    {
        #region // Constant Value
        // Default Slave Address
        public const int DefaultSlaveAddress = 0x0001;
        // Flash Slave Address
        public const int FlashSlaveAddress = 0x00E0;

        // Action
        public const string ActionImport = "ACTION_IMPORT";
        // Starting Extras
        public const string ExtraExternalAction = "EXTRA_EXTERNAL_ACTION";
        /// <summary>
        /// Shares the extras used by ActionImport and ExtraExternalAction, so each of these strings
        /// must stay unique.
        /// </summary>
        public const string ActionSrec = "ACTION_SREC";
        // Invalid ID
        public const string InverterId = "INVERTER_ID";
        //Flash ID
        public const string InverterFlashId = "FLASH";
        //Unit Selection flag
        public const string SelectInverterUnit = "SELECT_INVERTER_UNIT";

        // Operation Log
        public const string OpeHistFileName = "OperationHistory.log";
        /// <summary>
        /// These are the division tags written into each line of OpeHistFileName. Changing a tag
        /// breaks reading of logs already written.
        /// </summary>
        public const string OpeHistDivParam = "PRM";
        public const string OpeHistDivOpe = "OPE";
        public const string OpeHistDivAlm = "ALM";
        public const string OpeHistDivOpeRun = "RUN";
        public const string OpeHistDivOpeRev = "REV";
        public const string OpeHistDivOpeStop = "STOP";
        public const string OpeHistDivOpeFreq = "FREQ";

        // USB
        public const int UsbVendorId = 0x137C;
        public const int UsbProductId = 0x0402;
        /// <summary>
        /// The keypad shares the vendor id but has its own product id, which is one above
        /// UsbProductId.
        /// </summary>
        public const int UsbKeypadProductId = 0x0403;
        /// <summary>
        /// This vendor and product pair is accepted alongside the real drive ids listed above it.
        /// </summary>
        public const int UsbDummyVendorId = 0x07C8;
        public const int UsbDummyProductId = 0x0302;

        // Time-out Message
        public const int MessageResponseTimeout = 7;
        public const int MessageResponseTimeoutClear = 8;
        /// <summary>
        /// When this bit is set in the function code of a reply, the reply is an error. For
        /// example, a rejected 0x03 request comes back as 0x83.
        /// </summary>
        public const int ReceiveFunctionErrorBitMask = 0x80;
        /// <summary>
        /// This mask is wider than ReceiveFunctionErrorBitMask. Flash function codes such as 0x73
        /// and 0x79 already have bits 0x70 set, so a plain 0x80 test is not enough to use for them.
        /// </summary>
        public const int ReceiveFunctionErrorFlashBitMask = 0xF0;
        /// <summary>
        /// A reply shorter than this many bytes can't be parsed. Check the length before reading
        /// any field from a reply.
        /// </summary>
        public const int MinimumMemobusReceiveSize = 5;

        // Software configuration
        public const int MonitoringMax = 120;
        /// <summary>
        /// The Memobus header is two bytes longer than the Modbus one, so any offset into a frame
        /// depends on which protocol the connection uses.
        /// </summary>
        public const int DefaultMemobusHeaderSize = 8;
        public const int DefaultModbusHeaderSize = 6;
        /// <summary>
        /// Caps the length of one reply in bytes. Register counts per request must keep the whole
        /// reply within this size.
        /// </summary>
        public const int InverterReceiveMaxSize = 256;
        /// <summary>
        /// Caps how many register numbers go into a single non-contiguous read request.
        /// </summary>
        public const int NonContiguousReadRegnoMax = 120;
        public const int EepromSizeDefault = 150;

        //Communication condition
        //Sector number setting range
        public const int KeypadRomMinSectorNo = 0x0000;
        public const int KeypadRomMaxSectorNo = 0x07FF;

        //Block number setting range
        public const int KeypadRomMinBlockNo = 0x0000;
        public const int KeypadRomMaxBlockNo = 0x003F;
        #endregion // Constant Value
        #region // Communication
        /// <summary>
        /// These are static fields, not constants, so other code can change them at runtime. The
        /// two data sizes are in bytes per item: 4 for simple attributes and 16 for full
        /// attributes.
        /// </summary>
        public static readonly InverterEnum.InverterConnectType DefaultInverterConnectType = InverterEnum.InverterConnectType.Default;
        public static int SimpleAttributeOneOfDataSize = 4;
        public static int FullAtrributeOneOfDataSize = 16;
        #region //Function Code
        public class FunctionCode
        {
            /// <summary>
            /// Continuous read of holding register
            /// </summary>
            public const int ContiguousReadRegister = 0x03;
            /// <summary>
            /// Singular Master write in register
            /// </summary>
            public const int SingleWriteRegister = 0x06;
            /// <summary>
            /// Continuous Master write in register
            /// </summary>
            public const int ContiguousWriteRegister = 0x10;
            /// <summary>
            /// Flash
            /// Function code for new memory bus command
            /// </summary>
            public const int NewMemobusCommand = 0x67;
            /// <summary>
            /// Flash
            /// Function code for Flash command
            /// </summary>
            public const int FlashCommand = 0x73;
            /// <summary>
            /// Flash
            /// Function code for KEYPAD ROM writing command
            /// </summary>
            public const int KeypadFlashWriteCommand = 0x79;
            /// <summary>
            /// Flash
            /// Function code for KEYPAD ROM clear sector command
            /// </summary>
            public const int KeypadFlashClearSectorCommand = 0x7A;

            private readonly Constants _enclosing;

            internal FunctionCode(Constants _enclosing)
            {
                this._enclosing = _enclosing;
            }
        }
        #endregion

        #region //Sub Function Code
        /// <summary>
        /// Sub-function code
        /// </summary>
        public class SubFunctionCode
        {
            /// <summary>
            /// Continuous read of holding register
            /// </summary>
            public const int ContiguousReadRegister = 0x03;
            /// <summary>
            /// DriveWorksEZ
            /// Non-continuous read of holding register
            /// </summary>
            public const int NonContiguousReadRegister = 0x0D;
            /// <summary>
            /// DriveWorksEZ
            /// Non-continuous write of holding register
            /// </summary>
            public const int NonContiguousWriteRegister = 0x0E;
            /// <summary>
            /// DriveWorksEZ
            /// Continuous write of holding register
            /// </summary>
            public const int ContiguousWriteRegister = 0x10;
            /// <summary>
            /// Maximum value for continuous readout number thereof-
            /// </summary>
            public const int ContiguousReadRegisterMaxValue = 0x20;
            /// <summary>
            /// Minimum value of continuous readout number thereof-
            /// </summary>
            public const int ContiguousReadRegisterMinValue = 0x21;
            /// <summary>
            /// Initial value of continuous readout number thereof-
            /// </summary>
            public const int ContiguousReadRegisterDefaultValue = 0x22;
            /// <summary>
            /// Flash
            /// New reading of the continuous holding register→Conversion
            /// </summary>
            public const int ContiguousReadNewRegisterToOldRegister = 0x24;
            /// <summary>
            /// Flash
            /// Attribute of continuous readout
            /// </summary>
            public const int ContiguousReadAttribute = 0x26;
            /// <summary>
            /// Flash
            /// Unit-ID of continuous holding register reading
            /// </summary>
            public const int ContiguousReadRegisterUnitId = 0x27;
            /// <summary>
            /// Flash
            /// Decimal point reading out of continuous holding register
            /// </summary>
            public const int ContiguousReadRegisterDecimalPoint = 0x28;
            /// <summary>
            /// Old reading of the continuous holding register→ new conversion
            /// Flash-
            /// Old holding register reading of continuous→ Conversion
            /// </summary>
            public const int ContiguousReadOldRegisterToNewRegister = 0x29;
            /// <summary>
            /// DriveWorksEZ
            /// Read continuously DWEZ register
            /// </summary>
            public const int ContiguousReadDwezRegister = 0x4E;
            /// <summary>
            /// DriveWorksEZ
            /// Continuous writing of DWEZ register
            /// </summary>
            public const int ContiguousWriteDwezRegister = 0x4F;
            /// <summary>
            /// Display/Hide attribute of non-continuous reading
            /// </summary>
            public const int NonContiguousReadVisibility = 0x60;
            /// <summary>
            /// Non-sequential reading attribute
            /// </summary>
            public const int NonContiguousReadAttribute = 0x61;
            /// <summary>
            /// Initial value of E non-sequential read-
            /// </summary>
            public const int NonContiguousReadRegisterDefaultValue = 0x62;
            /// <summary>
            /// Continuous read"Sets modification value"continuously
            /// </summary>
            public const int ContiguousReadChangedValue = 0x63;
            /// <summary>
            /// E2prom reading of continuous holding register
            /// </summary>
            public const int ContiguousReadE2prom = 0x64;
            /// <summary>
            /// Continuous holding register writing to E2prom
            /// </summary>
            public const int ContiguousWriteE2prom = 0x65;
            /// <summary>
            /// Flash
            /// The index of the continuous holding register reading parameter
            /// </summary>
            public const int ContiguousReadDisplayParameterIndex = 0x66;
            /// <summary>
            /// Flash
            /// T1, u2, u3 attribute reading
            /// </summary>
            public const int ContiguousReadNewAttribute = 0x67;
            /// <summary>
            /// Flash
            /// Continuous holding register is read by functionID to parameterNo→ Conversion
            /// </summary>
            public const int ContiguousReadFunctionId2ParameterNo = 0x68;
            /// <summary>
            /// Flash
            /// Old non-continuous read register reading→ Conversion
            /// </summary>
            public const int NonContiguousReadOldRegisterToNewRegister = 0x69;
            /// <summary>
            /// Flash
            /// The read unit name list
            /// </summary>
            public const int ReadUnitsName = 0x6A;
            /// <summary>
            /// Old model keep bucket nokidansetsuyo
            /// </summary>
            public const int OldNonContiguousReadRegister = 0x10D;
            //New memory bus command

            /// <summary>
            /// No settings
            /// </summary>
            public const int NoneSetting = 0xff;

            /// <summary>
            /// Flash status change
            /// </summary>
            public const int ChangeFlashMode = 0x00;
            /// <summary>
            /// Sector clear
            /// </summary>
            public const int ClearBlock = 0x01;
            /// <summary>
            /// Flash
            /// Write command
            /// </summary>
            public const int WriteFlash = 0x02;
            /// <summary>
            /// Software reset
            /// </summary>
            public const int SoftwareReset = 0x03;
            /// <summary>
            /// Flash
            /// Continuous reading
            /// </summary>
            public const int ReadFlash = 0x04;
            /// <summary>
            /// Traceability data readout
            /// </summary>
            public const int ReadTraceData = 0x70;

            private readonly Constants _enclosing;

            internal SubFunctionCode(Constants _enclosing)
            {
                this._enclosing = _enclosing;
            }
        }
        #endregion
        #region // DriveWorksEZ
        public class DriveWorksEzParameter
        {
            /// <summary>            
            /// Parameter numbers such as function switches            
            /// </summary>            
            public const string DriveWorksEzFunctionSelection = "A1-07";
            /// <summary>            
            /// DriveWorksEZ - Version Parameter Number            
            /// </summary>            
            public const string DriveWorksEzVersion1 = "U8-11"; //-「The most significant version」
            public const string DriveWorksEzVersion2 = "U8-12"; //-「Latest version」
        }
        #endregion // DriveWorksEZ
        #region // Event Id
        public class Event
        {
            // Parameter Control
            public const int InverterWriteParameter = 0x7001;
            public const int InverterReadParameter = 0x7002;

            /// <summary>
            /// Event name; always empty
            /// </summary>
            /// <param name="value"> Event Id </param>
            /// <returns> Empty string </returns>
            public static string GetName(int value)
            {
                return string.Empty;
            }
        }
        #endregion // Event Id
        #region // Command Type
        public class CommandType
        {
            /// <summary>
            /// Command data
            /// </summary>
            public const int InverterCommandData = 0x01;
            /// <summary>
            /// Monitor data
            /// </summary>
            public const int InverterMonitorData = 0x02;
            /// <summary>
            /// Alarm reset
            /// </summary>
            public const int InverterAlarmResetBack = 0x06;
            /// <summary>
            /// Safeness をday monitoring
            /// </summary>
            public const int Monitoring = 0x31;
            /// <summary>
            /// Parameter property
            /// </summary>
            public const int GetParameterAttribute = 0x32;
            //・T1, u2, u3 attribute Set
            /// <summary>
            /// New attribute·parameter
            /// </summary>
            public const int GetNewAttributeParameterValueDialog = 0x83;
            /// <summary>
            /// New attribute·parameter selection
            /// </summary>
            public const int GetNewAttributeParameterSelectionValueDialog = 0x84;
            /// <summary>
            /// New attribute·teishuu·Enum
            /// </summary>
            public const int GetNewAttributeParameterNoDialog = 0x85;
            /// <summary>
            /// New attribute·Numerical input dialog
            /// </summary>
            public const int GetNewAttributeParameter = 0x86;
            /// <summary>
            /// Read response register address value
            /// </summary>
            public const int GetReadRegAddressValue = 0x1000;
            /// <summary>
            /// Read response register address value
            /// </summary>
            public const int GetReadNewRegAddressValue = 0x1001;
            /// <summary>
            /// Echoback register address value
            /// </summary>
            public const int GetFixedIdAddressValue = 0x1002;
            /// <summary>
            /// Write response register address values
            /// </summary>
            public const int GetWriteRegAddressValue = 0x1003;
            /// <summary>
            /// Writes response register address values
            /// </summary>
            public const int GetWriteNewRegAddressValue = 0x1004;
            /// <summary>
            /// Maximum value change register address value
            /// </summary>
            public const int GetMaxNewRegAddressValue = 0x1005;
            /// <summary>
            /// Minimum value change register address value
            /// </summary>
            public const int GetMinNewRegAddressValue = 0x1006;
            /// <summary>
            /// Default value modification register address value
            /// </summary>
            public const int GetDefNewRegAddressValue = 0x1007;
            /// <summary>
            /// New property attribute register address
            /// </summary>
            public const int GetAttributeNewRegAddressValue = 0x1008;
            /// <summary>
            /// Parameter value readout
            /// </summary>
            public const int VerifyParameterValueRead = 0x35;
            /// <summary>
            /// Parameter Property Readout
            /// </summary>
            public const int VerifyParameterAttributeRead = 0x36;
            /// <summary>
            /// Parameter default value readout
            /// </summary>
            public const int VerifyParameterDefaultValueRead = 0x37;
            /// <summary>
            /// Every command id must be unique across this class, because responses are matched on
            /// the id.
            /// </summary>
            public const int VerifyGetChangedParameter = 0x90;

            //・Auto tuning
            /// <summary>
            /// Auto tuning Start
            /// </summary>
            public const int AutoTuningStart = 0x87;
            /// <summary>
            /// Auto tuning state
            /// </summary>
            public const int AutoTuningState = 0x88;
            /// <summary>
            /// Auto tuning progress rate
            /// </summary>
            public const int AutoTuningProgressRate = 0x89;
            /// <summary>
            /// Normal operation mode
            /// </summary>
            public const int AutoTuningMode2NormalOperationMode = 0x91;
            /// <summary>
            /// Auto tuning Cancellation
            /// </summary>
            public const int AutoTuningCancel = 0x92;
            /// <summary>
            /// Auto tuning Observer parameter properties
            /// </summary>
            public const int AutoTuningObserverParameterAttribute = 0x93;
            /// <summary>
            /// Auto tuning Observer monitoring parameter properties
            /// </summary>
            public const int AutoTuningObserverMonitorParameterAttribute = 0x94;
            /// <summary>
            /// Automatic tuning Observer parameter value
            /// </summary>
            public const int AutoTuningObserverParameterValue = 0x95;

            //・Hardware configuration
            /// <summary>
            ///Parameter setting
            /// </summary>
            public const int ParameterSetting = 0x41;
            /// <summary>
            /// Maximum value acquisition
            /// </summary>
            public const int GetTargetSettingValueDetailMax = 0x42;
            /// <summary>
            /// Minimum acquisition
            /// </summary>
            public const int GetTargetSettingValueDetailMin = 0x43;
            /// <summary>
            /// Initial value acquisition
            /// </summary>
            public const int GetTargetSettingValueDetailDefault = 0x44;
            /// <summary>
            /// Setting write back
            /// </summary>
            public const int ParameterSettingBack = 0x45;
            /// <summary>
            /// 10 prey bucket acquisition
            /// </summary>
            public const int ParameterMngE2promRead = 0x65;
            /// <summary>
            /// 6 set rating
            /// </summary>
            public const int ParameterMngE2promWrite = 0x66;
            /// <summary>
            /// Hardware configuration reading of the dialog Modal value
            /// </summary>
            public const int DialogTargetSettingListValueRead = 0x67;
            /// <summary>
            /// Reading of the default value of the Dialog
            /// </summary>
            public const int DialogTargetSettingListDefaultValueRead = 0x68;
            /// <summary>
            /// These three sit in the 0x80 to 0x82 range, next to the new-attribute ids that start
            /// at 0x83.
            /// </summary>
            public const int DialogPreCheckDisplayHide = 0x81;
            public const int DialogOnPositiveCheckDisplayHide = 0x82;
            public const int GetShowHideAttribute = 0x80;
            ////・Manipulation to inverter
            /// <summary>
            /// To inverter command push
            /// </summary>
            public const int EnterCommand = 0xFFFF;

            /// <summary>
            /// Flash
            /// Traceback flash mode change processing
            /// </summary>
            public const int ChangeFlashMode = 0x2000;
            /// <summary>
            /// Flash
            /// Traceback sector clear
            /// </summary>
            public const int ClearBlock = 0x2001;
            /// <summary>
            /// Flash
            /// Traceback data write-in
            /// </summary>
            public const int WriteData = 0x2002;
            /// <summary>
            /// Flash
            /// Traceback software reset
            /// </summary>
            public const int SoftwareReset = 0x2003;
            /// <summary>
            /// Flash
            /// Traceback data readout
            /// </summary>
            public const int ReadData = 0x2004;
            /// <summary>
            /// Flash
            /// Units meaning readout
            /// </summary>
            public const int GetUnitsName = 0x1009;

            /// <summary>
            /// Command type name; always empty
            /// </summary>
            /// <param name="value"> Command type </param>
            /// <returns> Empty string </returns>
            public static string GetName(int value)
            {
                return string.Empty;
            }
        }
        #endregion // Command Type
        #region // Result
        public class Result
        {
            /// <summary>
            /// Successful Completion
            /// </summary>
            public const int Success = 0x9000;
            /// <summary>
            /// malfunction
            /// </summary>
            public const int Failure = 0x9001;
            /// <summary>
            /// Cancel
            /// </summary>
            public const int Cancel = 0x9002;
            /// <summary>
            /// Not implemented
            /// </summary>
            public const int NotSupported = 0x9003;

            /// <summary>
            /// Result name; always empty
            /// </summary>
            /// <param name="value"> The results</param>
            /// <returns>
            /// Empty string
            /// </returns>
            public static string GetName(int value)
            {
                return string.Empty;
            }
        }
        #endregion // Result
        #region //Memobus Const
        public class MemobusConst
        {
            /// <summary>
            /// All the 0x78 limits equal 120, the same as Constants.MonitoringMax, so keep them in
            /// step.
            /// </summary>
            public const int InverterCommandCntMax = 0x78; //120
            public const int E2promReadCntMax = 0x78; //120
            /// <summary>
            /// The trailing notes give the per-item divisors. 120 / 2 = 60 items at two words each,
            /// and 60 / 4 = 15 items for MonitoringAttributeMax.
            /// </summary>
            public const int MonitoringShowHideMax = 0x78; //120 less than /2
            public const int MonitoringMax = 0x78; //120 less than /2
            public const int MonitoringAttributeMax = 0x3C; //60 less than /4
            /// <summary>
            /// This is the end of the range CHG_DATA covers; it equals 300 decimal.
            /// </summary>
            public const int E2promRangeEndAddress = 0x012C; //300
            /// <summary>
            /// At 240, this stays under InverterReceiveMaxSize, which is 256.
            /// </summary>
            public const int ReadUnitResultMax = 0xF0; //240

            private readonly Constants _enclosing;

            internal MemobusConst(Constants _enclosing)
            {
                this._enclosing = _enclosing;
            }
        }
        #endregion //Memobus Const
        #endregion // Communication
        #region //Auto Tuning Bit Status
        /// <summary>
        /// Each status value is a single bit, so a status word can hold several of them at once.
        /// Test each one with a bitwise AND, not with equality. The upper five bits report the
        /// outcome of tuning.
        /// </summary>
        public class AutoTuningBitStatus
        {
            public const int TuningMode = 0x0001;
            public const int DuringTuning = 0x0002;
            public const int TuningSuccess = 0x0004;
            public const int TuningStop = 0x0008;
            public const int TuningSettingError = 0x0010;
            public const int TuningSelectError = 0x0020;
            public const int TuningError = 0x0040;
            public const int TuningAbnormality = 0x0080;

            private readonly Constants _enclosing;

            internal AutoTuningBitStatus(Constants _enclosing)
            {
                this._enclosing = _enclosing;
            }
        }
        #endregion //Auto Tuning Bit Status
        #region // Traceback
        /// <summary>
        /// These are states held by the app. Their numbers overlap with TracebackInverterState, so
        /// never compare a value from one set against the other.
        /// </summary>
        public class TracebackAppState
        {
            public const int TraceInit = 0x00;
            public const int TraceData = 0x01;
            public const int TraceTrigger = 0x02;
            public const int TraceComplete = 0x03;
        }

        public class TracebackInverterState
        {
            /// <summary>
            /// IdNotifyStatus and TraceStatusIdle share the value 0, so a switch over these values
            /// can't give them separate cases.
            /// </summary>
            public const int IdNotifyStatus = 0x00;
            public const int TraceStatusIdle = 0x00;
            public const int TraceStatusSerial = 0x01;
            public const int TraceStatusOneShot = 0x02;
            public const int TraceStatusWaitTrigger = 0x03;
            public const int TraceStatusWarningLag = 0x04;
            public const int TraceStatusError = 0x05;
            public const int TraceStatusComplete = 0x06;
        }
        #endregion // Traceback

        #region // EEPROM ADDRESS

        /// <summary>
        /// Each member is the start address of an EEPROM area and pairs by name with the member of
        /// EepromAreaSize. An area covers start to start plus size minus one, e.g. DWEZ_DATA covers
        /// 0x0260 to 0x04DF, since 0x0260 + 0x0280 = 0x04E0.
        /// </summary>
        public enum EepromAreaAdr : short
        {
            /// <summary>
            /// The 0x012C size matches MemobusConst.E2promRangeEndAddress (300), so this area spans
            /// 0x0000 to 0x012B.
            /// </summary>
            CHG_DATA = 0x0000,
            /// <summary>
            /// USER_DEF spans 0x0130 to 0x025B, leaving 0x025C to 0x025F between it and DWEZ_DATA.
            /// </summary>
            USER_DEF = 0x0130,
            DWEZ_DATA = 0x0260,
            /// <summary>
            /// PASSWORD takes only two entries, 0x04E4 and 0x04E5; TIME does not start until
            /// 0x04F0.
            /// </summary>
            PASSWORD = 0x04E4,
            TIME = 0x04F0,
            /// <summary>
            /// FLT_STS spans 0x0510 to 0x054C; CASEDWM_DATA then spans 0x0552 to 0x0564.
            /// </summary>
            FLT_STS = 0x0510,
            CASEDWM_DATA = 0x0552,
            /// <summary>
            /// TRACE spans 0x0570 to 0x07B1; ADJUST spans 0x07C0 to 0x07EE.
            /// </summary>
            TRACE = 0x0570,
            ADJUST = 0x07C0,
            /// <summary>
            /// PROTECT is a single entry at 0x07FF, the last address of the map. This equals
            /// KeypadRomMaxSectorNo, but nothing here links the two.
            /// </summary>
            PROTECT = 0x07FF,
        }

        /// <summary>
        /// Sizes are in the same units as the addresses in EepromAreaAdr. The enum is int while the
        /// addresses are short, so an explicit cast is needed when adding a size to a start
        /// address.
        /// </summary>
        public enum EepromAreaSize : int
        {
            CHG_DATA = 0x012C,
            USER_DEF = 0x012C,
            DWEZ_DATA = 0x0280,
            /// <summary>
            /// PASSWORD ends up to an area's size short of the next start address, so a read of
            /// this size will not run into TIME.
            /// </summary>
            PASSWORD = 0x02,
            TIME = 0x1D,
            FLT_STS = 0x3D,
            CASEDWM_DATA = 0x13,
            TRACE = 0x242,
            ADJUST = 0x2F,
            PROTECT = 0x01,
        }

        #endregion
    }
}
