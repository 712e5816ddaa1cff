/*
 * Gives the app one static entry point to settings kept by the platform's IPreference
 * implementation, which is fetched from DependencyService on every call. Most methods pass a value
 * straight through. The account password is the first exception: it is encrypted with AesUtil
 * before it is stored and decrypted when read. The frequency/run operation record is the second:
 * it is split into three separately stored values and rebuilt into a FreqRunOperationData on read.
 * Clearing that record removes nothing; it writes placeholder values in its place.
 */
using System;
using System.Collections.Generic;
using DriveWizard.DependencyServices;
using DriveWizard.Utils.DataItem;
using Xamarin.Forms;

namespace DriveWizard.Utils
{
    internal class PreferenceUtil
    {
        public static void InitPreference()
        {
            DependencyService.Get<IPreference>().InitPreference();
        }

        public static void PutAccount(String account, string password)
        {
            var preference = DependencyService.Get<IPreference>();
            string encryptPassword = string.Empty;
            // A null, empty or whitespace-only password is stored as an empty string instead of
            // being encrypted, so GetPassword later returns "" for it. For example, "   " comes
            // back as "".
            if (!string.IsNullOrWhiteSpace(password))
            {
                encryptPassword = AesUtil.EncryptString(password);
            }
            // The account name itself is stored as given, without encryption.
            preference.PutAccount(account, encryptPassword);
        }

        public static string GetAccount()
        {
            return DependencyService.Get<IPreference>().GetAccount();
        }


        public static string GetPassword()
        {
            var crypto = DependencyService.Get<IPreference>().GetPassword();
            string ret = string.Empty;
            // A blank stored value yields an empty string without calling DecryptString; otherwise
            // the stored ciphertext from PutAccount is decrypted.
            if (!string.IsNullOrWhiteSpace(crypto))
            {
                ret = AesUtil.DecryptString(crypto);
            }
            return ret;
        }
 
        public static void PutNotifyUpdateInverterList(bool isUpdate)
        {
            DependencyService.Get<IPreference>().PutNotifyUpdateInverterList(isUpdate);
        }

        public static bool GetNotifyUpdateInverterList()
        {
            return DependencyService.Get<IPreference>().GetNotifyUpdateInverterList();
        }

        public static void SetParameterSettingEnterFunctionState(bool status)
        {
            DependencyService.Get<IPreference>().SetParameterSettingEnterFunctionState(status);
        }

        public static bool GetParameterSettingEnterFunctionState()
        {
            return DependencyService.Get<IPreference>().GetParameterSettingEnterFunctionState();
        }

        /// <summary>
        /// The dictionary maps an outer string key to an inner name-to-value dictionary. The
        /// platform's success result is returned unchanged.
        /// </summary>
        public static bool PutTraceTargets(Dictionary<string, Dictionary<string, string>> dictTraceData)
        {
            return DependencyService.Get<IPreference>().PutTraceTargets(dictTraceData);
        }

        public static Dictionary<string, Dictionary<string, string>> GetTraceTargets()
        {
            return DependencyService.Get<IPreference>().GetTraceTargets();
        }

        public static void PutTraceInterval(int interval)
        {
            // The interval is stored as given, with no range check here.
            DependencyService.Get<IPreference>().PutTraceInterval(interval);
        }

        public static int GetTraceInterval()
        {
            return DependencyService.Get<IPreference>().GetTraceInterval();
        }

        public static bool GetTraceGraphAdjustMode()
        {
            return DependencyService.Get<IPreference>().GetTraceGraphAdjustMode();
        }

        public static void PutTraceGraphAdjustMode(bool mode)
        {
            DependencyService.Get<IPreference>().PutTraceGraphAdjustMode(mode);
        }

        public static void PutFreqRunOperation(FreqRunOperationData data)
        {
            // data must not be null, because its fields are read directly. The three values go to
            // three separate preference writes, so the stored record is consistent only after all
            // three have run.
            String w_SerialNo = data.serialNo;
            int w_FreqOperation = data.freqOperation;
            int w_RunOperation = data.runOperation;
            var preference = DependencyService.Get<IPreference>();
            preference.PutFreqRunOperationSerialNo(w_SerialNo);
            preference.PutFreqOperation(w_FreqOperation);
            preference.PutRunOperation(w_RunOperation);
        }

        public static FreqRunOperationData GetFreqRunOperation()
        {
            // Builds a new object from three separate reads. After DeleteFreqRunOperation it holds
            // serialNo "", freqOperation -1 and runOperation -1.
            FreqRunOperationData freqRunOperation = new FreqRunOperationData();
            var preference = DependencyService.Get<IPreference>();
            freqRunOperation.serialNo = preference.GetFreqRunOperationSerialNo();
            freqRunOperation.freqOperation = preference.GetFreqOperation();
            freqRunOperation.runOperation = preference.GetRunOperation();
            return freqRunOperation;
        }

        public static void DeleteFreqRunOperation()
        {
            var preference = DependencyService.Get<IPreference>();
            preference.PutFreqRunOperationSerialNo(String.Empty);
            // The cleared state is an empty serial number and -1 in both operation slots, not a
            // missing entry.
            preference.PutFreqOperation(-1);
            preference.PutRunOperation(-1);
        }


        /// <summary>
        /// Save the Flash writing mode.
        /// </summary>
        /// <param name="isFlashMode">true... Flash write mode</param>
        public static void PutFlashWriteMode(bool isFlashMode)
        {
            DependencyService.Get<IPreference>().PutFlashWriteMode(isFlashMode);
        }
 
        /// <summary>
        /// Gets the Flash writing mode.
        /// </summary>
        /// <returns>true... Flash write mode</returns>
        public static bool GetFlashWriteMode()
        {
            return DependencyService.Get<IPreference>().GetFlashWriteMode();
        }

        /// <summary>
        /// Get the value of setting for wide range quick menu admin mode
        /// </summary>
        /// <returns>setting for wide range quick menu admin mode　boolean value</returns>
        public static bool GetAdminModeSetting()
        {
            return DependencyService.Get<IPreference>().GetAdminMode();
        }
 
        /// <summary>
        /// Set the value of setting for wide range quick menu admin mode
        /// </summary>
        /// <param name="value">setting for wide range quick menu admin mode boolean value</param>
        public static void PutAdminModeSetting(bool value)
        {
            DependencyService.Get<IPreference>().PutAdminMode(value);
        }

        /// <summary>
        /// Get the value of setting for Auto Update Product Information
        /// </summary>
        /// <returns>setting for Auto Update Product Information　boolean value</returns>
        public static bool GetAutoUpdateProductInformationSetting()
        {
            return DependencyService.Get<IPreference>().GetAutoUpdateProductInformation();
        }

        /// <summary>
        /// Set the value of setting for Auto Update Product Information
        /// </summary>
        /// <param name="value">setting for Auto Update Product Information boolean value</param>
        public static void PutAutoUpdateProductInformationSetting(bool value)
        {
            DependencyService.Get<IPreference>().PutAutoUpdateProductInformation(value);
        }

        public static bool GetDisplayNewIconFlag()
        {
            return DependencyService.Get<IPreference>().GetDisplayNewIcon();
        }

        public static void PutDisplayNewIconFlag(bool value)
        {
            DependencyService.Get<IPreference>().PutDisplayNewIcon(value);
        }

        public static int GetInverterConnectTypeSelect()
        {
            // The connection type is an int passed through unchanged; no mapping or check is done
            // here.
            return DependencyService.Get<IPreference>().GetInverterConnectTypeSelect();
        }

        public static void PutInverterConnectTypeSelect(int inverterConnectTypeSelect)
        {
            DependencyService.Get<IPreference>().PutInverterConnectTypeSelect(inverterConnectTypeSelect);
        }
    }
}
