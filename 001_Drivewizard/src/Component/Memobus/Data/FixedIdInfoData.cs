/*
 * Keeps the catalog of fixed IDs, numeric keys grouped as parameter, monitor and bus constants,
 * and records which register number each of them resolves to. The constructor builds the
 * ID-to-position index from AllFixedIdList and refills the static list behind IsNewRegister;
 * callers then store register numbers with SetFixedIdOldRegNo and SetFixedIdNewRegNo. The many
 * named getters turn a fixed ID into the stored parameter-number string, so each must follow the
 * matching SetFixedIdNewRegNo call or the dictionary lookup throws KeyNotFoundException.
 * SetHideParameter draws its keys from the shared InverterInformation instance rather than from
 * this object's maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Drivewizard.Application;
using DriveWizard.Component.Memobus.Utils;

namespace DriveWizard.Component.Memobus.Data
{
    public class FixedIdInfoData
	{
        public static readonly string Tag = typeof(FixedIdInfoData).Name;
		/// <summary>
		/// Plain result code stored by SetTaskResult; nothing in this class interprets it.
		/// </summary>
		private int TaskResult;
		public const int InverterNameSize = 8;
		public const int SerialNoSize = 8;
		public const int ProductFormatSize = 7;
		public const int ProductTypeIdSize = 2;
		public const int RunOperationSize = 1;
		public const int SoftVersionSize = 1;

		/// <summary>
		/// Fixed ID to its position in AllFixedIdList, e.g. OperatorFreq (1001) to 0 and
		/// ControlModeSelection (1) to 7.
		/// </summary>
		private Dictionary<int, int> mFixedIdIndexMap;

		/// <summary>
		/// Fixed ID to the register number given to SetFixedIdOldRegNo; an entry here is what
		/// IsAlreadyReadFixedId checks.
		/// </summary>
		private Dictionary<int, int> mFixedIdOldRegNoMap;

		/// <summary>
		/// Fixed ID to its new register number and the matching parameter-number string, both fixed
		/// when SetFixedIdNewRegNo runs.
		/// </summary>
		private Dictionary<int, FixedIdInfoData.ConvFixedIdNewRegData> mFixedIdNewRegNoMap;

		/// <summary>
		/// Parameter-number strings flagged by SetHideParameter, which only ever stores true, so
		/// presence of a key is what matters.
		/// </summary>
		private Dictionary<string, bool> mHideParameterMap;

		/// <summary>
		/// Static but filled by the instance constructor: IsNewRegister needs at least one
		/// FixedIdInfoData to have been constructed, and every construction replaces the list with
		/// the same FixedIdNewRegsList contents.
		/// </summary>
		private static List<int> mFixedIdNewRegList = null;

		/// <summary>
		/// Pairs a new register number with its string form from
		/// MemobusUtils.ConvertNewRegisterNo2ParamNo; the string is kept as converted and
		/// uppercased only when read.
		/// </summary>
		public class ConvFixedIdNewRegData
		{
			internal int mNewRegNo;

			internal string mNewRegNoStr;

			public ConvFixedIdNewRegData(FixedIdInfoData _Enclosing, int newRegNo, string newRegNoStr)
            {
                mNewRegNoStr = newRegNoStr;
                mNewRegNo = newRegNo;
            }
		}

		/// <summary>
		/// Parameter fixed IDs; these numbers are lookup keys for the maps above, not register
		/// numbers themselves.
		/// </summary>
		public class PrmFixedId
		{
			public const int ControlModeSelection = 1;

			public const int ConstantAccessLevel = 2;

			public const int Password = 3;

			public const int PasswordSetting = 4;

			public const int Initialization = 5;

			public const int BluetoothId = 1403;

			public const int SelectInitializeMode = 6;

			public const int SelectInverterUnit = 7;

			public const int SelectMotor = 9;

			public const int ActiveParameter = 13;

			public const int SelectFreqOperation = 14;

			public const int SelectRunOperation = 15;

			public const int RatedCurrent = 17;

			public const int AutoTuningSelectMode = 20;

			public const int PmTuningSelectMode = 153;

			public const int InertiaTuningSelectMode = 170;

			public const int SelectTuningMode = 190;

			public const int ControlTuningMode = 191;

			public const int EzTuningSelectMode = 195;

			public const int CommunicationEnterFunction = 201;

			public const int OperationParameter = 400;

			internal PrmFixedId(FixedIdInfoData _Enclosing)
			{
			}
		}

		/// <summary>
		/// Monitor fixed IDs; all of them, like all PrmFixedId values, are in FixedIdNewRegsList.
		/// </summary>
		public class MonFixedId
		{
			public const int OperatorFreq = 1001;

			public const int OutputFreq = 1002;

			public const int AbnormalData = 1025;

			public const int OutputCurrent = 1026;

			public const int SoftVersion = 1501;

			public const int OpeErr = 1505;

			public const int LedCheck = 1506;

			internal MonFixedId(FixedIdInfoData _Enclosing)
			{
			}
		}

		/// <summary>
		/// Bus-side fixed IDs; none is in FixedIdNewRegsList, so IsNewRegister returns false for
		/// each.
		/// </summary>
		public class MbusFixedId
		{
			public const int Run = 1201;

			public const int InverterStatus = 1220;

			public const int Frequency = 1202;

			public const int ProductTypeId = 1240;

			public const int MinorFailureCode = 1250;

			public const int OperationErrorCode = 1270;

			public const int AutoTuningStart = 1018;

			public const int AutoTuningStatus = 1003;

			public const int AutoTuningProgressStatus = 1005;

			public const int AutoTuningErrorNo = 1305;

			public const int AutoTuningEndNo = 1306;

			public const int SerialNo = 1340;

			public const int InverterName = 1341;

			public const int BluetoothLed = 1400;

			public const int ProductFormat = 1402;

			public const int EnterRegNo = 1410;

			public const int RamEnterRegNo = 1420;

			public const int EepromSize = 1431;

			public const int EepromDwezSize = 1432;

			public const int EepromDwezTopAddress = 1434;

			public const int TraceMode = 500;

			public const int TraceSetting = 501;

			public const int TraceEnd = 502;

			public const int TraceChannelNum = 503;

			public const int TraceArea = 505;

			public const int TraceAreaSize = 506;

			public const int TraceSamplingLate = 507;

			public const int TraceSamplingTime = 508;

			public const int TraceSamplingIntervalLower = 509;

			public const int TraceSamplingIntervalUpper = 510;

			public const int TraceTarget1 = 511;

			public const int TraceTargetBit1Low = 519;

			public const int TracePriTriggerNum = 568;

			public const int TraceTriggerConditions = 569;

			public const int TraceTriggerLevelLow = 570;

			public const int TraceTriggerLevelHigh = 571;

			public const int TraceTriggerPosition = 572;

			public const int TraceStatus = 573;

			public const int TraceWriteIndex = 574;

			public const int TraceWriteRingCout = 575;

			internal MbusFixedId(FixedIdInfoData _Enclosing)
			{
			}
		}

		/// <summary>
		/// Order defines the positions stored in mFixedIdIndexMap, so inserting or reordering
		/// entries shifts the index of every later ID. It holds EepromSize but not EepromDwezSize,
		/// EepromDwezTopAddress or TraceTriggerPosition, so GetFixedIdIndex throws for those three.
		/// </summary>
		private static readonly int[] AllFixedIdList = new int[]{
            MonFixedId.OperatorFreq,
            MonFixedId.OutputFreq,
            MonFixedId.AbnormalData,
            MonFixedId.OutputCurrent,
            MonFixedId.SoftVersion,
            MonFixedId.OpeErr,
            MonFixedId.LedCheck,
            PrmFixedId.ControlModeSelection,
            PrmFixedId.ConstantAccessLevel,
            PrmFixedId.Password,
            PrmFixedId.PasswordSetting,
            PrmFixedId.Initialization,
            PrmFixedId.SelectInitializeMode,
            PrmFixedId.SelectInverterUnit,
            PrmFixedId.BluetoothId,
            PrmFixedId.ActiveParameter,
            PrmFixedId.SelectFreqOperation,
            PrmFixedId.SelectRunOperation,
            PrmFixedId.RatedCurrent,
            PrmFixedId.AutoTuningSelectMode,
            PrmFixedId.PmTuningSelectMode,
            PrmFixedId.OperationParameter,
            PrmFixedId.InertiaTuningSelectMode,
            PrmFixedId.SelectTuningMode,
            PrmFixedId.ControlTuningMode,
            PrmFixedId.EzTuningSelectMode,
            PrmFixedId.SelectMotor,
            PrmFixedId.CommunicationEnterFunction,
            MbusFixedId.Run,
            MbusFixedId.InverterStatus,
            MbusFixedId.Frequency,
            MbusFixedId.ProductTypeId,
            MbusFixedId.MinorFailureCode,
            MbusFixedId.OperationErrorCode,
            MbusFixedId.AutoTuningStart,
            MbusFixedId.AutoTuningStatus,
            MbusFixedId.AutoTuningProgressStatus,
            MbusFixedId.AutoTuningErrorNo,
            MbusFixedId.AutoTuningEndNo,
            MbusFixedId.SerialNo,
            MbusFixedId.InverterName,
            MbusFixedId.ProductFormat,
            MbusFixedId.BluetoothLed,
            MbusFixedId.EnterRegNo,
            MbusFixedId.RamEnterRegNo,
            MbusFixedId.EepromSize,
            MbusFixedId.TraceMode,
            MbusFixedId.TraceSetting,
            MbusFixedId.TraceEnd,
            MbusFixedId.TraceChannelNum,
            MbusFixedId.TraceArea,
            MbusFixedId.TraceAreaSize,
            MbusFixedId.TraceSamplingLate,
            MbusFixedId.TraceSamplingTime,
            MbusFixedId.TraceSamplingIntervalLower,
            MbusFixedId.TraceSamplingIntervalUpper,
            MbusFixedId.TraceTarget1,
            MbusFixedId.TraceTargetBit1Low,
            MbusFixedId.TracePriTriggerNum,
            MbusFixedId.TraceTriggerConditions,
            MbusFixedId.TraceTriggerLevelLow,
            MbusFixedId.TraceTriggerLevelHigh,
            MbusFixedId.TraceStatus,
            MbusFixedId.TraceWriteIndex,
            MbusFixedId.TraceWriteRingCout
        };

		/// <summary>
		/// Every MonFixedId and PrmFixedId constant and no MbusFixedId one; copied into the static
		/// list behind IsNewRegister.
		/// </summary>
		public static readonly int[] FixedIdNewRegsList = new int[]{
			MonFixedId.OperatorFreq,
			MonFixedId.OutputFreq,
			MonFixedId.AbnormalData,
			MonFixedId.OutputCurrent,
			MonFixedId.SoftVersion,
			MonFixedId.OpeErr,
			MonFixedId.LedCheck,
			PrmFixedId.ControlModeSelection,
			PrmFixedId.ConstantAccessLevel,
			PrmFixedId.Password,
			PrmFixedId.PasswordSetting,
			PrmFixedId.Initialization,
			PrmFixedId.SelectInitializeMode,
			PrmFixedId.SelectInverterUnit,
			PrmFixedId.BluetoothId,
			PrmFixedId.ActiveParameter,
			PrmFixedId.SelectFreqOperation,
			PrmFixedId.SelectRunOperation,
			PrmFixedId.RatedCurrent,
			PrmFixedId.AutoTuningSelectMode,
			PrmFixedId.PmTuningSelectMode,
			PrmFixedId.OperationParameter,
			PrmFixedId.InertiaTuningSelectMode,
			PrmFixedId.SelectTuningMode,
			PrmFixedId.ControlTuningMode,
			PrmFixedId.EzTuningSelectMode,
			PrmFixedId.SelectMotor,
			PrmFixedId.CommunicationEnterFunction};

		/// <summary>
		/// Monitor and parameter IDs minus the seven tuning-mode parameters, plus the bus IDs
		/// outside the auto-tuning, EEPROM and trace groups.
		/// </summary>
		public static readonly int[] BaseFixedIdList = new int[]{
			MonFixedId.OperatorFreq,
			MonFixedId.OutputFreq,
			MonFixedId.AbnormalData,
			MonFixedId.OutputCurrent,
			MonFixedId.SoftVersion,
			MonFixedId.OpeErr,
			MonFixedId.LedCheck,
			PrmFixedId.ControlModeSelection,
			PrmFixedId.ConstantAccessLevel,
			PrmFixedId.Initialization,
			PrmFixedId.BluetoothId,
			PrmFixedId.SelectInitializeMode,
			PrmFixedId.SelectInverterUnit,
			PrmFixedId.Password,
			PrmFixedId.PasswordSetting,
			PrmFixedId.ActiveParameter,
			PrmFixedId.SelectFreqOperation,
			PrmFixedId.SelectRunOperation,
			PrmFixedId.RatedCurrent,
			PrmFixedId.OperationParameter,
			PrmFixedId.CommunicationEnterFunction,
			MbusFixedId.Run,
			MbusFixedId.InverterStatus,
			MbusFixedId.Frequency,
			MbusFixedId.ProductTypeId,
			MbusFixedId.MinorFailureCode,
			MbusFixedId.OperationErrorCode,
			MbusFixedId.SerialNo,
			MbusFixedId.InverterName,
			MbusFixedId.ProductFormat,
			MbusFixedId.BluetoothLed,
			MbusFixedId.EnterRegNo,
			MbusFixedId.RamEnterRegNo};

		public static readonly int[] EepromFixedIdList = new int[]{
			MbusFixedId.EepromSize,
			MbusFixedId.EepromDwezSize,
			MbusFixedId.EepromDwezTopAddress};

		public static readonly int[] TracebackFixedIdList = new int[]{
			MbusFixedId.TraceMode,
			MbusFixedId.TraceSetting,
			MbusFixedId.TraceEnd,
			MbusFixedId.TraceChannelNum,
			MbusFixedId.TraceArea,
			MbusFixedId.TraceAreaSize,
			MbusFixedId.TraceSamplingLate,
			MbusFixedId.TraceSamplingTime,
			MbusFixedId.TraceSamplingIntervalLower,
			MbusFixedId.TraceSamplingIntervalUpper,
			MbusFixedId.TraceTarget1,
			MbusFixedId.TraceTargetBit1Low,
			MbusFixedId.TracePriTriggerNum,
			MbusFixedId.TraceTriggerConditions,
			MbusFixedId.TraceTriggerLevelLow,
			MbusFixedId.TraceTriggerLevelHigh,
			MbusFixedId.TraceTriggerPosition,
			MbusFixedId.TraceStatus,
			MbusFixedId.TraceWriteIndex,
			MbusFixedId.TraceWriteRingCout
		};

		/// <summary>
		/// The five auto-tuning bus IDs, the seven tuning-mode parameter IDs and EepromSize, which
		/// also appears in EepromFixedIdList.
		/// </summary>
		public static readonly int[] AutotuningFixedIdList = new int[]{
			MbusFixedId.AutoTuningStart,
			MbusFixedId.AutoTuningStatus,
			MbusFixedId.AutoTuningProgressStatus,
			MbusFixedId.AutoTuningErrorNo,
			MbusFixedId.AutoTuningEndNo,
			PrmFixedId.AutoTuningSelectMode,
			PrmFixedId.PmTuningSelectMode,
			PrmFixedId.InertiaTuningSelectMode,
			PrmFixedId.SelectTuningMode,
			PrmFixedId.ControlTuningMode,
			PrmFixedId.EzTuningSelectMode,
			PrmFixedId.SelectMotor,
			MbusFixedId.EepromSize};

		public void SetTaskResult(int result)
		{
			TaskResult = result;
		}

		public int GetTaskResult()
		{
			return TaskResult;
		}

		/// <summary>
		/// Returns the live dictionary, so changes made by the caller are seen by this object too.
		/// </summary>
		public virtual Dictionary<string, bool> GetHideParameterMap()
		{
			return mHideParameterMap;
		}

		/// <summary>
		/// Indexer assignment means a repeated ID would keep its last position instead of throwing.
		/// </summary>
		public FixedIdInfoData()
		{
			mFixedIdIndexMap = new Dictionary<int, int>();
			for (int i = 0; i < AllFixedIdList.Length; i++) {
				mFixedIdIndexMap[AllFixedIdList[i]] = i;
			}
			mFixedIdNewRegList = new List<int>();
			int[] array = FixedIdInfoData.FixedIdNewRegsList;
			foreach (int value in array) {
				mFixedIdNewRegList.Add(value);
			}
			mFixedIdOldRegNoMap = new Dictionary<int, int>();
			mFixedIdNewRegNoMap = new Dictionary<int, FixedIdInfoData.ConvFixedIdNewRegData>();
			mHideParameterMap = new Dictionary<string, bool>();
		}

		/// <summary>
		/// Marks the six tuning-related parameter strings as hidden, taking them from
		/// InverterInformation.GetInstance().GetFixedId() rather than this object, so those strings
		/// must already be resolvable there; repeated calls just set the same keys to true again.
		/// </summary>
		public virtual void SetHideParameter()
		{
			InverterInformation instance = InverterInformation.GetInstance();
			mHideParameterMap[instance.GetFixedId().GetAutoTuningSelectModel()] = true;
			mHideParameterMap[instance.GetFixedId().GetPMTuningSelectModel()] = true;
			mHideParameterMap[instance.GetFixedId().GetControlTuningMode()] = true;
			mHideParameterMap[instance.GetFixedId().GetEZTuningSelectModel()] = true;
			mHideParameterMap[instance.GetFixedId().GetSelectTuningMode()] = true;
			mHideParameterMap[instance.GetFixedId().GetSelectTuningMotor()] = true;
		}

		public virtual int[] GetFixedIdsList()
		{
			return AllFixedIdList;
		}

		/// <summary>
		/// Throws KeyNotFoundException for an ID absent from AllFixedIdList.
		/// </summary>
		public virtual int GetFixedIdIndex(int fixedId)
		{
			return mFixedIdIndexMap[fixedId];
		}

		/// <summary>
		/// Overwrites any earlier register number stored for the same ID.
		/// </summary>
		public virtual void SetFixedIdOldRegNo(int fixedId, int regNo)
		{
			mFixedIdOldRegNoMap[fixedId] = regNo;
		}

		/// <summary>
		/// Throws KeyNotFoundException unless SetFixedIdOldRegNo ran for the ID;
		/// IsAlreadyReadFixedId tells whether it did.
		/// </summary>
		public virtual int GetFixedIdOldRegNo(int fixedId)
		{
			return mFixedIdOldRegNoMap[fixedId];
		}

		/// <summary>
		/// Converts the number to its parameter-number string once here and replaces any previous
		/// entry for the ID.
		/// </summary>
		public virtual void SetFixedIdNewRegNo(int fixedId, int newRegNo)
		{
			string newRegNoStr = MemobusUtils.ConvertNewRegisterNo2ParamNo(newRegNo);
			mFixedIdNewRegNoMap[fixedId] = new FixedIdInfoData.ConvFixedIdNewRegData(this, newRegNo, newRegNoStr);
		}

		public virtual int GetFixedIdNewRegNo(int fixedId)
		{
			return mFixedIdNewRegNoMap[fixedId].mNewRegNo;
		}

		/// <summary>
		/// Uppercases with the current culture on each call; throws KeyNotFoundException if no new
		/// register number was set for the ID.
		/// </summary>
		public virtual string GetFixedIdNewRegNoStr(int fixedId)
		{
			return mFixedIdNewRegNoMap[fixedId].mNewRegNoStr.ToUpper();
		}

		/// <summary>
		/// Looks only at the old-register map, so an ID set only through SetFixedIdNewRegNo counts
		/// as not read.
		/// </summary>
		public virtual bool IsAlreadyReadFixedId(int fixedId)
		{
			bool result = false;
			if (mFixedIdOldRegNoMap.ContainsKey(fixedId)) {
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Static check against the list built by the constructor: 1001 (OperatorFreq) gives true,
		/// 1201 (Run) gives false.
		/// </summary>
		public static bool IsNewRegister(int id)
		{
			bool result = false;
			if (mFixedIdNewRegList.Contains(id)) {
				result = true;
			}
			return result;
		}

		/// <summary>
		/// This and each named getter below resolve one fixed ID through GetFixedIdNewRegNoStr, so
		/// they share its KeyNotFoundException when that ID's new register number is missing.
		/// </summary>
		public virtual string GetOperatorFrequency()
		{
			return GetFixedIdNewRegNoStr(MonFixedId.OperatorFreq);
		}

		public virtual string GetOutputFrequency()
		{
			return GetFixedIdNewRegNoStr(MonFixedId.OutputFreq);
		}

		public virtual string GetOutputCurrent()
		{
			return GetFixedIdNewRegNoStr(MonFixedId.OutputCurrent);
		}

		public virtual string GetAccessLevel()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.ConstantAccessLevel);
		}

		public virtual string GetControlMode()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.ControlModeSelection);
		}

		public virtual string GetInitialization()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.Initialization);
		}

		public virtual string GetBluetoothId()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.BluetoothId);
		}

		public virtual string GetSelectInverterUnit()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.SelectInverterUnit);
		}

		public virtual string GetSelectInitializeMode()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.SelectInitializeMode);
		}

		public virtual string GetPassword()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.Password);
		}

		public virtual string GetPasswordSetting()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.PasswordSetting);
		}

		public virtual string GetActiveParameter()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.ActiveParameter);
		}

		public virtual string GetRatedCurrent()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.RatedCurrent);
		}

		public virtual string GetAutoTuningSelectModel()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.AutoTuningSelectMode);
		}

		public virtual string GetPMTuningSelectModel()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.PmTuningSelectMode);
		}

		public virtual string GetEZTuningSelectModel()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.EzTuningSelectMode);
		}

		public virtual string GetOpeError()
		{
			return GetFixedIdNewRegNoStr(MonFixedId.OpeErr);
		}

		public virtual string GetLedCheck()
		{
			return GetFixedIdNewRegNoStr(MonFixedId.LedCheck);
		}

		public virtual string GetSoftVersion()
		{
			return GetFixedIdNewRegNoStr(MonFixedId.SoftVersion);
		}

		public virtual string GetInertiaTuningSelectModel()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.InertiaTuningSelectMode);
		}

		public virtual string GetSelectTuningMode()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.SelectTuningMode);
		}

		public virtual string GetAbnormalData()
		{
			return GetFixedIdNewRegNoStr(MonFixedId.AbnormalData);
		}

		public virtual string GetSelectTuningMotor()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.SelectMotor);
		}

		public virtual string GetControlTuningMode()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.ControlTuningMode);
		}

		public virtual string GetCommunicationEnterFunction()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.CommunicationEnterFunction);
		}

		public virtual string GetSelectFreqOperation()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.SelectFreqOperation);
		}

		public virtual string GetSelectRunOperation()
		{
			return GetFixedIdNewRegNoStr(PrmFixedId.SelectRunOperation);
		}

		/// <summary>
		/// Returns the constant text "FixedIdInfoData{}"; no state is included.
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder("FixedIdInfoData{");
			stringBuilder.Append('}');
			return stringBuilder.ToString();
		}
	}
}
