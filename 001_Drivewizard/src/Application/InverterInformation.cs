using System;
using System.Collections.Generic;
using System.Globalization;
using DriveWizard.Application;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Utils;
using DriveWizard.Model.Basic;

namespace Drivewizard.Application
{
    /// <summary>
    /// This class has the inverter information such as alarm, status, etc.
    /// </summary>
    public class InverterInformation
    {
        /// <summary>
        /// Tag of string for log output 
        /// </summary>
        public static readonly string logTag = typeof(InverterInformation).Name;

        /// <summary>
        /// Wait time 1 of write parameter
        /// </summary>
        public const int WriteParamWaitTimeMs = 1000;

        /// <summary>
        /// Wait time of alarm reset
        /// </summary>
        public const int AlarmResetWaitTimeMs = 1000;

        /// <summary>
        /// Wait time of initialize
        /// </summary>
        public const int InitializeWaitTimeMs = 5000;

        /// <summary>
        /// Wait time of EEPROM write
        /// </summary>
        public const int WriteEepromWaitTimeMs = 5000;

        /// <summary>
        /// Wait time of initial error clear
        /// </summary>
        public const int WriteErrorWaitTimeMs = 100;

        /// <summary>
        /// Maximum value of the rated current percent
        /// </summary>
        public const int RatedCurrentMaxPercent = 8192;

        /// <summary>
        /// Maximum length of the inverter name
        /// </summary>
        public const int InverterNameMaxLength = 15;

        /// <summary>
        /// Maximum length of the serial number
        /// </summary>
        public const int SerialNoMaxLength = 15;

        /// <summary>
        /// The own instance.
        /// </summary>
        private static InverterInformation mInstance;

        /// <summary>
        /// Abnormality and TypeFault share the value "fault", and MinorFailure and TypeAlarm share
        /// "alarm". Each pair therefore addresses the same entry in the alarm status map.
        /// </summary>
        public class AlarmType
        {
            /// <summary>
            /// Alarm type: none
            /// </summary>
            public const string None = "none";
            /// <summary>
            /// Alarm type: Abnormality
            /// </summary>
            public const string Abnormality = "fault";

            /// <summary>
            /// Alarm type: MinorFailure
            /// </summary>
            public const string MinorFailure = "alarm";

            /// <summary>
            /// Alarm type: OperationError
            /// </summary>
            public const string OperationError = "ope";

            /// <summary>
            /// Alarm type: TuningError
            /// </summary>
            public const string TuningError = "tuning";

            /// <summary>
            /// Alarm type: CopyFunctionError
            /// </summary>
            public const string CopyFunctionError = "copy";

            /// <summary>
            /// Alarm type: fault
            /// </summary>
            public const string TypeFault = "fault";
                                                
            /// <summary>
            /// Alarm type: alarm
            /// </summary>
            public const string TypeAlarm = "alarm";
        }

        /// <summary>
        /// The database of current selecting inverter
        /// </summary>
        private InverterDbData mInverterDbData;
        /// <summary>
        /// The inverter information.
        /// </summary>
        private InverterInfoData mInverterInfo = new InverterInfoData();

        /// <summary>
        /// Last session data
        /// </summary>
        private InverterLastSessionData mLastSessionData = new InverterLastSessionData();

        /// <summary>
        /// The inverter status.
        /// </summary>
        private InverterStatusData mInverterStatusData;

        /// <summary>
        /// The fixed information.
        /// </summary>
        private FixedIdInfoData mFixedIdInfoData;

        /// <summary>
        /// The rated current.
        /// </summary>
        private int mRatedCurrent;

        /// <summary>
        /// The monitor operation status.
        /// </summary>
        private int mCurFrequency = -1;

        /// <summary>
        /// The inverter status.
        /// </summary>
        private int mInverterStatus = -1;

        /// <summary>
        /// The Failure code.
        /// </summary>
        private int mFailureCode = -1;

        /// <summary> 
        /// The Minor Failure code.
        /// </summary>
        private int mMinorFailureCode = -1;

        /// <summary>
        /// The Operation Error code.
        /// </summary>
        private int mOperationErrorCode = -1;

        /// <summary>
        /// The run operation.
        /// </summary>
        private int mMemobusRunOperation = -1;

        /// <summary>
        /// List of monitor fixed id
        /// </summary>
        private int[] mMonitorFixedIdsList = new[]{
            1201,
            1220,
            1250,
            1270,
            1001,
            1025,
            400,
            17,
            14,
            15
        };

        /// <summary>
        /// Map which stored the index of the monitor fixed ID.
        /// </summary>
        private Dictionary<int, int> mMonitorIndexMap = new Dictionary<int, int>();

        /// <summary>
        /// List of the monitoring register numbers
        /// </summary>
        private int[] mMonitoringRegNo;

        /// <summary>
        /// Map that stores frequency reference statuses and run command statuses displayed
        /// on Run command operation screen, which corresponds to inverter code value
        /// </summary>
        private Dictionary<string, Dictionary<int, string>> freqRunOperationDetailMap = new Dictionary<string, Dictionary<int, string>>();

        /// <summary>
        /// Agree flg for inverter control
        /// </summary>
        private bool AgreeInverterControl;

        /// <summary>
        /// Map that alarm status.
        /// </summary>
        private IDictionary<string, bool> mAlarmStatusMap;

        /// <summary>
        /// Initializes a new instance of the InverterInformation class.
        /// </summary>
        private InverterInformation()
        {
            mInverterStatusData = new InverterStatusData();
            mRatedCurrent = 0;
            // The alarm map starts empty. Its keys appear only when a setter or ClearAlarmAll
            // writes them.
            mAlarmStatusMap = new Dictionary<string, bool>();
            // The codes and frequency stay at -1 until their setters are first called, while the
            // rated current starts at 0.
            mCurFrequency = -1;
            mInverterStatus = -1;
            mOperationErrorCode = -1;
            mMinorFailureCode = -1;
            mFailureCode = -1;
            mMemobusRunOperation = -1;

            //Map the index of the array of the monitoring fixed ID correspond.
            for (int i = 0, len = mMonitorFixedIdsList.Length; i < len; i++)
            {
                // Dictionary.Add throws on a repeated key, so the monitor ID list must not contain
                // duplicates.
                mMonitorIndexMap.Add(mMonitorFixedIdsList[i], i);
            }
        }

        /// <summary>
        /// My own instance is acquired.
        /// </summary>
        /// <returns> My own instance . </returns>
        public static InverterInformation GetInstance()
        {
            // Locking on the type object makes creation happen once even when several threads call
            // at the same time. Access to the members afterwards is not locked.
            lock (typeof(InverterInformation))
            {
                if (mInstance == null)
                {
                    mInstance = new InverterInformation();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// The inverter status data is acquired.
        /// </summary>
        /// <returns> The inverter status data. </returns>
        public virtual InverterStatusData GetInverterStatusData()
        {
            return mInverterStatusData;
        }

        /// <summary>
        /// The fixed information is set.
        /// </summary>
        /// <param name="fixedIdInfoData"> The fixed information. </param>
        public virtual void SetFixedIdInfo(FixedIdInfoData fixedIdInfoData)
        {
            // This replaces the whole reference and does not merge. The monitoring register array
            // is not rebuilt here.
            mFixedIdInfoData = fixedIdInfoData;
        }

        /// <summary>
        /// The fixed information is set by list of fixed Id.
        /// </summary>
        /// <param name="fixedIdList"> The list of fixed Id. </param>
        /// <param name="fixedIdInfoData"> The fixed information. </param>
        public virtual void SetFixedIdInfo(int[] fixedIdList, FixedIdInfoData fixedIdInfoData)
        {
            // The target is created only on the first call. Later calls merge their IDs into the
            // existing data and leave IDs they do not list unchanged.
            if (null == mFixedIdInfoData)
            {
                mFixedIdInfoData = new FixedIdInfoData();
            }

            foreach (int fixedCode in fixedIdList)
            {
                mFixedIdInfoData.SetFixedIdOldRegNo(fixedCode, fixedIdInfoData.GetFixedIdOldRegNo(fixedCode));
                // The new register number is copied only for IDs that FixedIdInfoData reports as
                // new registers. Other IDs keep whatever new number the target already held.
                if (FixedIdInfoData.IsNewRegister(fixedCode))
                {
                    mFixedIdInfoData.SetFixedIdNewRegNo(fixedCode, fixedIdInfoData.GetFixedIdNewRegNo(fixedCode));
                }
            }

            int registerNum;
            // The array is rebuilt on every call and keeps the same order as mMonitorFixedIdsList.
            // Use GetMonitorFixedIdIndex to find a fixed ID's slot.
            mMonitoringRegNo = new int[mMonitorFixedIdsList.Length];
            for (int i = 0, len = mMonitorFixedIdsList.Length; i < len; i++)
            {
                // GetInstance().GetFixedId() returns mFixedIdInfoData, which the loop above has
                // just filled. So the monitored IDs must be among those copied now or in an
                // earlier call.
                registerNum = GetInstance().GetFixedId().GetFixedIdOldRegNo(mMonitorFixedIdsList[i]);
                // Old register numbers above 256 are replaced by the new register number for the
                // same fixed ID. For example, an old number of 300 switches to the new number,
                // while 256 itself is kept as the old number.
                if (256 < registerNum) registerNum = GetInstance().GetFixedId().GetFixedIdNewRegNo(mMonitorFixedIdsList[i]);
                mMonitoringRegNo[i] = registerNum;
            }
        }

        public int GetMonitorFixedIdIndex(int fixedId)
        {
            // This throws for a fixed ID that is not in mMonitorFixedIdsList.
            return mMonitorIndexMap[fixedId];
        }

        /// <summary>
        /// The inverter information is acquired.
        /// </summary>
        /// <returns> The inverter information. </returns>
        public virtual InverterInfoData GetInverterInfo()
        {
            return mInverterInfo;
        }

        /// <summary>
        /// The inverter information is set.
        /// </summary>
        /// <param name="inverterInfo"> The inverter information. </param>
        public virtual void SetInverterInfo(InverterInfoData inverterInfo)
        {
            // This replaces the shared instance, so every caller sees the new object from then on.
            mInverterInfo = inverterInfo;
        }
        
        /// <summary>
        /// The rated current is acquired.
        /// </summary>
        /// <returns> The rated current. </returns>
        public virtual int GetRatedCurrent()
        {
            return mRatedCurrent;
        }

        /// <summary>
        /// The rated current is set.
        /// </summary>
        /// <param name="ratedCurrent"> The rated current. </param>
        public virtual void SetRatedCurrent(int ratedCurrent)
        {
            mRatedCurrent = ratedCurrent;
        }

        /// <summary>
        /// The fixed information is acquired.
        /// </summary>
        /// <returns> The fixed information. </returns>
        public virtual FixedIdInfoData GetFixedId()
        {
            // This is null until one of the SetFixedIdInfo overloads has run.
            return mFixedIdInfoData;
        }

        /// <summary>
        /// The run operation is acquired.
        /// </summary>
        /// <returns> The run operation. </returns>
        public virtual int GetMemobusRunOperation()
        {
            return mMemobusRunOperation;
        }

        /// <summary>
        /// The run operation is set.
        /// </summary>
        /// <param name="memobusRunOperation"> The run operation. </param>
        public virtual void SetMemobusRunOperation(int memobusRunOperation)
        {
            // This reads the operation type set by SetRunOperation, so that must be called first.
            // Otherwise the bits are read with the type already stored in the status data.
            if (GetInverterStatusData().GetOperationType().Equals(InverterEnum.OperationType.RunStopFwdRev))
            {
                // In RunStopFwdRev mode only bit 0 means run. For example, 0x0002 gives Stop here
                // but Run in the other mode.
                if ((memobusRunOperation & 0x0001) == Convert.ToInt32("0001", 2))
                {
                    GetInverterStatusData().SetMbusRunState(InverterEnum.RunState.Run);
                }
                else
                {
                    GetInverterStatusData().SetMbusRunState(InverterEnum.RunState.Stop);
                }
            }
            else
            {
                // In the other mode either bit 0 or bit 1 means run. For example, 0x0001, 0x0002
                // and 0x0003 all give Run.
                if ((memobusRunOperation & 0x0001) == Convert.ToInt32("0001", 2) || (memobusRunOperation & 0x0002) == Convert.ToInt32("0010", 2))
                {
                    GetInverterStatusData().SetMbusRunState(InverterEnum.RunState.Run);
                }
                else
                {
                    GetInverterStatusData().SetMbusRunState(InverterEnum.RunState.Stop);
                }
            }
            // The raw value is stored after the run state is derived, so GetMemobusRunOperation
            // returns exactly what was passed in.
            mMemobusRunOperation = memobusRunOperation;
        }

        /// <summary>
        /// The inverter status is set.
        /// </summary>
        /// <param name="inverterStatus"> The inverter status. </param>
        public virtual void SetInverterStatus(int inverterStatus)
        {

            // Bit 0 is run, bit 1 is reverse direction, bit 2 is run ready and bit 4 is the
            // operation error flag. For example, 0x15 gives a running state, forward direction,
            // ready, and an operation error.
            if ((inverterStatus & 0x1) == 1)
            {
                CultureInfo us = new CultureInfo("en-us"); 
                // A set run bit with a current frequency of zero gives SpeedDown1 instead of Run.
                // SetCurFrequency must therefore be called before this. The en-us culture makes
                // the parse expect '.' as the decimal separator whatever the device locale.
                if (double.Parse(MemobusUtils.MakeString(this.GetCurFrequency()), us) == 0.00)
                {
                    GetInverterStatusData().SetRunState(InverterEnum.RunState.SpeedDown1);
                }
                else
                {
                    GetInverterStatusData().SetRunState(InverterEnum.RunState.Run);
                }
            }
            else
            {
                GetInverterStatusData().SetRunState(InverterEnum.RunState.Stop);
            }

            if ((inverterStatus & 0x2) == 2)
            {
                GetInverterStatusData().SetRotateDirection(InverterEnum.RotateDirection.Reverse);
            }
            else
            {
                GetInverterStatusData().SetRotateDirection(InverterEnum.RotateDirection.Forward);
            }

            if ((inverterStatus & 0x4) == 4)
            {
                GetInverterStatusData().SetRunReady(true);
            }
            else
            {
                GetInverterStatusData().SetRunReady(false);
            }

            // This writes the same OperationError flag that SetOperationErrorCode writes, so
            // whichever of the two is called last decides the flag.
            if ((inverterStatus & 0x10) == 0x10)
            {
                mAlarmStatusMap[InverterInformation.AlarmType.OperationError] = true;
            }
            else
            {
                mAlarmStatusMap[InverterInformation.AlarmType.OperationError] = false;
            }
            mInverterStatus = inverterStatus;
        }

        /// <summary>
        /// The run operation is set.
        /// </summary>
        /// <param name="runOperation"> The run operation. </param>
        public virtual void SetRunOperation(int runOperation)
        {
            // Only the value 1 selects RunStopFwdRev. Every other value, including 0 and -1,
            // selects FwdStopRevStop.
            if (runOperation == 1)
            {
                GetInverterStatusData().SetOperationType(InverterEnum.OperationType.RunStopFwdRev);
            }
            else
            {
                GetInverterStatusData().SetOperationType(InverterEnum.OperationType.FwdStopRevStop);
            }
        }

        /// <summary>
        /// The monitor operation status is acquired.
        /// </summary>
        /// <returns> The monitor operation status. </returns>
        public virtual int GetCurFrequency()
        {
            return mCurFrequency;
        }

        /// <summary>
        /// The monitor operation status is set.
        /// </summary>
        /// <param name="curFrequency"> The monitor operation status. </param>
        public virtual void SetCurFrequency(int curFrequency)
        {
            mCurFrequency = curFrequency;
        }
        /// <summary>
        /// Gets the Operation Error code.
        /// </summary>
        /// <returns>The Operation Error code.</returns>
        public virtual int GetOperationErrorCode()
        {
            return mOperationErrorCode;
        }

        /// <summary>
        /// Sets the mOperationErrorCode(Operation Error code).
        /// </summary>
        /// <param name="opeErrorCode">The failure code.</param>
        public virtual void SetOperationErrorCode(int opeErrorCode)
        {
            // Any non-zero code raises the operation error flag, and only 0 clears it.
            if (opeErrorCode != 0)
            {
                mAlarmStatusMap[InverterInformation.AlarmType.OperationError] = true;
            }
            else
            {
                mAlarmStatusMap[InverterInformation.AlarmType.OperationError] = false;
            }
            mOperationErrorCode = opeErrorCode;
        }


        /// <summary>
        /// Gets the mMinorFailureCode(Minor Failure code).
        /// </summary>
        /// <returns>The Minor failure code.</returns>
        public virtual int GetMinorFailureCode()
        {
            return mMinorFailureCode;
        }

        /// <summary>
        /// sets the Minor Failure code.
        /// </summary>
        /// <param name="minorFailureCode">The Minor failure code.</param>
        public virtual void SetMinorFailureCode(int minorFailureCode)
        {
            // Any non-zero code raises the minor failure flag, and only 0 clears it.
            if (minorFailureCode != 0)
            {
                mAlarmStatusMap[InverterInformation.AlarmType.MinorFailure] = true;
            }
            else
            {
                mAlarmStatusMap[InverterInformation.AlarmType.MinorFailure] = false;
            }
            mMinorFailureCode = minorFailureCode;
        }

        /// <summary>
        /// Check whether the designated alarm type is true.
        /// </summary>
        /// <param name="alarmType">The alarm type to be confirmed.</param>
        /// <returns>true is true flags ; False is false flag.</returns>
        public virtual bool IsTargetAlarmType(string alarmType)
        {
            // This throws for any type whose flag has never been written. Tuning and copy types
            // are never written by this class.
            return mAlarmStatusMap[alarmType];
        }

        /// <summary>
        /// Gets the alarm status that is currently occurring.
        /// </summary>
        /// <returns>Alarm status.</returns>
        public virtual string GetCurrentAlarmStatus()
        {
            string currentStatus = AlarmType.None;
            try
            {
                // The priority is fault, then alarm, then operation error, so only the highest
                // active one is reported. A flag that has never been set is missing from the map
                // and counts as not active.
                if (IsAlarmFlagSet(AlarmType.TypeFault))
                {
                    currentStatus = AlarmType.Abnormality;
                }
                else if (IsAlarmFlagSet(AlarmType.TypeAlarm))
                {
                    currentStatus = AlarmType.MinorFailure;
                }
                else if (IsAlarmFlagSet(AlarmType.OperationError))
                {
                    currentStatus = AlarmType.OperationError;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "GetCurrentAlarmStatus() Exception", e);
            }

            return currentStatus;
        }

        /// <summary>
        /// Returns whether the flag of the alarm type is present and set.
        /// </summary>
        private bool IsAlarmFlagSet(string alarmType)
        {
            bool flag;
            return mAlarmStatusMap.TryGetValue(alarmType, out flag) && flag;
        }


        /// <summary>
        /// Clear all alarms.
        /// </summary>
        public virtual void ClearAlarmAll()
        {
            // Only the flags are cleared. The stored failure, minor failure and operation error
            // codes keep their last values.
            mAlarmStatusMap[AlarmType.TypeFault] = false;
            mAlarmStatusMap[AlarmType.TypeAlarm] = false;
            mAlarmStatusMap[AlarmType.OperationError] = false;
        }

        /// <summary>
        /// The Failure code is acquired.
        /// </summary>
        /// <returns> The Failure code. </returns>
        public virtual int GetFailureCode()
        {
            return mFailureCode;
        }

        /// <summary>
        /// The Failure code is set.
        /// </summary>
        /// <param name="failureCode"> The Failure code. </param>
        public virtual void SetFailureCode(int failureCode)
        {
            // Any non-zero code, negative ones included, raises the fault flag, and only 0 clears
            // it.
            if (failureCode != 0)
            {
                mAlarmStatusMap[AlarmType.TypeFault] = true;
            }
            else
            {
                mAlarmStatusMap[AlarmType.TypeFault] = false;
            }
            mFailureCode = failureCode;
        }

        /// <summary>
        /// Acquire the array of the monitoring fixed ID and register no
        /// </summary>
        /// <returns> The list of register no </returns>
        public int[] GetMonitoringRegNo()
        {
            // This is null until SetFixedIdInfo with a fixed ID list has run.
            return mMonitoringRegNo;
        }

        public void SetInverterDbData(InverterDbData data)
        {
            mInverterDbData = data;
        }

        /// <summary>
        /// This is null until SetInverterDbData is called.
        /// </summary>
        public InverterDbData GetInverterDbData()
        {
            return mInverterDbData;
        }

        /// <summary>
        /// Sets the Agree flg for inverter control
        /// </summary>
        /// <param name="agree">The Agree flg for inverter control
        /// </param>
        public void SetAgreeInverterControl(bool agree)
        {
            AgreeInverterControl = agree;
        }

        /// <summary>
        /// Returns the Agree flg for inverter control
        /// </summary>
        /// <returns>True if agreed, false otherwise.</returns>
        public bool IsAgreeInverterControl()
        {
            return AgreeInverterControl;
        }

        /// <summary>
        /// Sets map that stores frequency reference statuses and run command statuses 
        /// displayed on Run command operation screen, which corresponds to inverter code value
        /// </summary>
        /// <param name="map">The frequency reference and run command messages map</param>
        public void SetFreqRunOperationDetailMap(Dictionary<string, Dictionary<int, string>> map)
        {
            // This stores the given reference without copying it, so later changes to the map by
            // the caller are visible here.
            freqRunOperationDetailMap = map;
        }

        /// <summary>
        /// Returns map that stores frequency reference statuses and run command statuses 
        /// displayed on Run command operation screen, which corresponds to inverter code value
        /// </summary>
        /// <returns>The frequency reference and run command messages map</returns>
        public Dictionary<string, Dictionary<int, string>> GetFreqRunOperationMap()
        {
            return freqRunOperationDetailMap;
        }

        /// <summary>
        /// Get the Last Session Data
        /// </summary>
        /// <returns>LastSessionData</returns>
        public InverterLastSessionData GetLastSessionData()
        {
            return mLastSessionData;
        }
    }
}
