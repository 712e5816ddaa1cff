/*
 * Reads auto-tuning data from a connected inverter over Memobus through the inverter connection
 * manager. ReadE2PromTuningData reads the whole EEPROM in chunks into a ParameterManagerData. It
 * then reads parameter attributes and stores the result as one side of an
 * AutoTuningDifferenceData. ReadTuningDefaultData fills default values for a list of parameters.
 * Both run their work in Task.Run, call CreateTaskCancelToken at the start and call
 * DiscardCancelToken after the task returns.
 */
using DriveWizard.Application;
using DriveWizard.Component;
using DriveWizard.Component.Database;
using DriveWizard.Component.Memobus;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Component.IO;
using DriveWizard.Constants;
using Drivewizard.Application;
using DriveWizard.Model.Parameter;
using DriveWizard.Model.SmartOperator;
using DriveWizard.UI.Fragment.SmartOperator;
using DriveWizard.Utils;
using DriveWizard.Utils.DataItem;
using System;
using System.Collections.Generic;
using System.Windows;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.Model.Basic
{
	public partial class InverterModel : ModelBase
	{
		private static readonly string logTag = typeof(DriveWizard.Model.Basic.InverterModel).Name;

		//---------------------------------------------------------------------------------------------------------
		//E2PROM読込み
		//---------------------------------------------------------------------------------------------------------
		public static int AUTO_TUNING_START = 1;
		public static int AUTO_TUNING_CANCEL = 6;
		public static int AUTO_TUNING_END = 4;

		/// <summary>
		/// Static, so one set of token sources is shared by every instance and every partial part
		/// of InverterModel.
		/// </summary>
		private static System.Threading.CancellationTokenSource cancelToken = null;
		private static System.Threading.CancellationTokenSource monitorDataRepeatCancelToken = null;
		private static System.Threading.CancellationTokenSource parameterDataRepeatCancelToken = null;
		private static System.Threading.CancellationTokenSource verifyDataRepeatCancelToken = null;
		private static System.Threading.CancellationTokenSource autoTuningDataRepeatCancelToken = null;
		private static System.Threading.CancellationTokenSource autoTuningCancelToken = null;
		private static System.Threading.CancellationTokenSource tracebackCancelToken = null;

		public async System.Threading.Tasks.Task<bool> ReadE2PromTuningData(AutoTuningDifferenceData diffData, bool isBefore)
		{
			bool result = await System.Threading.Tasks.Task.Run(async () => {
				//TaskCancelTokenのソース作成
				await CreateTaskCancelToken();

				ApplicationInformation appInfo = ApplicationInformation.GetInstance();
				InverterInformation inverterInfo = InverterInformation.GetInstance();
				
				// 固定IDの取得
				Component.Memobus.Data.FixedIdInfoData fixedIdInfo = inverterInfo.GetFixedId();
				// 65535 marks the EEPROM size register number as unknown; it stays so when that
				// fixed ID has not been read.
				int e2PromSizeRegNo = 65535;
				if (fixedIdInfo.IsAlreadyReadFixedId(FixedIdInfoData.MbusFixedId.EepromSize))    // 0x597
				{
					// 0x0597
					e2PromSizeRegNo = fixedIdInfo.GetFixedIdOldRegNo(FixedIdInfoData.MbusFixedId.EepromSize);
				}
				
				// E2PROMサイズの取得
				int eepRomSize = -1;
				if (e2PromSizeRegNo == 65535)
				{
					// Without a known register, the default size is used and no size read is sent.
					eepRomSize = Component.Memobus.Constants.EepromSizeDefault;     // 0x0096
				}
				else
				{
					try
					{
						MemobusCommandInfo sendInfo = MemobusCommandCreator.CreateRegReadCommandInfo(e2PromSizeRegNo);
						MemobusCommandInfo receiveInfo = appInfo.GetInverterConnectionManager().SendCommand(sendInfo, Constants.GeneralConst.RETRY_NUM);
						int ret = receiveInfo.GetReceiveResult();
						LogUtil.d(logTag, "ReadE2PromTuningData() ReadE2PROM SIZE:" + ret);
						// Only the first word of the read data is taken as the size. A failed
						// result returns false at once, while an exception is logged and leaves
						// eepRomSize at -1, which the check below turns into false.
						if (ret == Component.Memobus.Constants.Result.Success)
						{
							eepRomSize = receiveInfo.GetCommand().GetReadData()[0];
						}
						else
						{
							return false;
						}
					}
					catch (Exception e)
					{
						LogUtil.e(logTag, "ReadE2PromTuningData", e);
					}
				}
				if (eepRomSize == -1)
				{
					LogUtil.d(logTag, "ReadE2PromTuningData() eepRomSize -1");
					return false;
				}

				// The size is doubled before splitting into requests, and a remainder adds one
				// shorter request. For example, with the default size of 150 and a MAX of 64: 300
				// / 64 = 4 with 44 left, so five requests go out, four of 64 and a last one of 44.
				int readNum = eepRomSize * 2 / (int)GeneralConst.E2PromCommandSize.MAX;
				int readPin = eepRomSize * 2 % (int)GeneralConst.E2PromCommandSize.MAX;
				if (0 < readPin)
				{
					readNum++;
				}
				ParameterManagerData parameterManagerData = new ParameterManagerData();
				parameterManagerData.SetParameterInfoList(diffData.ParameterInfo);
				parameterManagerData.SetParameterList(new List<string>());
				parameterManagerData.SetBackupModel(DbBackupParameterInfo.CreateBackupParamModel());

				int readNo = 0;
				for (int i = 0; i < readNum; i++)
				{
					MemobusCommandInfo sendInfo;
					// Only the last request of a split with a remainder uses readPin. readNo
					// advances only after full-size requests, so the short request starts right
					// after the last full one.
					if (i == readNum - 1 && 0 < readPin)
					{
						sendInfo = MemobusCommandCreator.CreateE2promReadCommandInfo(readNo, readPin);
					}
					else
					{
						sendInfo = MemobusCommandCreator.CreateE2promReadCommandInfo(readNo, (int)GeneralConst.E2PromCommandSize.MAX);
						readNo += (int)GeneralConst.E2PromCommandSize.MAX;
					}

					// Each request is sent with RETRY_NUM retries; one failed result aborts the
					// whole read and leaves diffData unchanged.
					MemobusCommandInfo receiveInfo = appInfo.GetInverterConnectionManager().SendCommand(sendInfo, Constants.GeneralConst.RETRY_NUM);
					int ret = receiveInfo.GetReceiveResult();
					LogUtil.d(logTag, "ReadE2PromTuningData() ReadE2PROM:" + ret);
					if (ret == Component.Memobus.Constants.Result.Success)
					{
						SetReadEePromData2ParameterInfo(receiveInfo, parameterManagerData);
					}
					else
					{
						return false;
					}
				}

				// Attributes are read only after every chunk was merged, and a failure here also
				// leaves diffData untouched.
				int readTargetParamRet = ReadTargetParameterAttribute(parameterManagerData);
				if (readTargetParamRet != Component.Memobus.Constants.Result.Success)
				{
					LogUtil.d(logTag, "ReadE2PromTuningData() Read Attribute Failed");
					return false;
				}

				// isBefore picks which side of the comparison this read fills, so one call with
				// true and one with false fill both sides.
				if (isBefore)
				{
					diffData.BeforData = parameterManagerData;
				}
				else
				{
					diffData.AfterData = parameterManagerData;
				}

				return true;
			});
			// Runs after the task returns, whether it produced true or false.
			DiscardCancelToken();
			return result;
		}

		/// <summary>
		/// チューニングデフォルトデータの読み込み
		/// </summary>
		public async System.Threading.Tasks.Task<bool> ReadTuningDefaultData(List<AutoTuningDifferenceDefaultData> readDataList)
		{
			bool result = await System.Threading.Tasks.Task.Run(async () =>
			{
				bool ret = false;

				//TaskCancelTokenのソース作成
				await CreateTaskCancelToken();
				
				try
				{
					// A null list is not an error: nothing is read and the method still returns
					// true.
					if (readDataList != null)
					{

						foreach (AutoTuningDifferenceDefaultData data in readDataList)
						{
							ApplicationInformation appInfo = ApplicationInformation.GetInstance();
							InverterInformation inverterInfo = InverterInformation.GetInstance();

							String paramNoStr = data.ParameterNo;
							// The dialog type from the parameter's attribute data decides the
							// read. Individual-setting parameters use the detail read,
							// list-selection ones use the list read, and any other type keeps its
							// current defaultValue.
							int DialogType = Component.Memobus.Utils.MemobusUtils.GetDialogType(data.ParameterInfo.attributeData, paramNoStr);
							TargetParameterSettingValueData paramSettingValueDataDouble = null;
							switch (DialogType)
							{
								case (int)Constants.GeneralConst.DialogType.TYPE_INDIVIDUAL_SETTING:
									paramSettingValueDataDouble = await ReadTargetParameterSettingValueDetailAsync(paramNoStr);
									data.defaultValue = paramSettingValueDataDouble.GetDefaultValue();
									break;
								case (int)Constants.GeneralConst.DialogType.TYPE_LIST_SELECTION:
									paramSettingValueDataDouble = await ReadTargetParameterListSelectableValueAsync(paramNoStr);
									data.defaultValue = paramSettingValueDataDouble.GetDefaultValue();
									break;
								default:
									break;
							}
						}
					}
					ret = true;
				}
				catch (Exception e)
				{
					// Any exception stops the loop and gives false; items handled before it keep
					// the defaults already written into them.
					LogUtil.e(logTag, "ReadTuningDefaultData() Exception:", e);
				}
				return ret;
			});
			DiscardCancelToken();
			return result;
		}

		public enum EnterType
		{
			None,
			RomEnter,
			RamEnter,
		}

		public enum TYPE
		{
			Monitor,     //!< モニタ
			Parameter,   //!< パラメータ
			Trace        //!< トレース
		}
	}
}
