/*
 * Declares typed access to the app's stored settings. Most settings pair a Get with a Put or Set
 * method of the same value type: bool flags, int values such as trace interval and database
 * version, and strings such as service URL, ticket and inverter IP address. Some members have no
 * partner. GetVersionCode and GetVersionName have no setter, PutSaveAccount has no getter, and
 * SetUpdateNotify and SetUpdateNotifyHome have no getter. Trace targets are kept as a nested
 * string dictionary, and InitPreference takes no arguments.
 */
using System.Collections.Generic;

namespace DriveWizard.DependencyServices
{
    /// <summary>
    /// Preferenceアクセス(プラットフォーム実装)
    /// </summary>
    public interface IPreference
    {
        bool ContainsAutoLogout();
        string GetAccount();
        string GetActiveParamKey();
        bool GetAgreeState();
        bool GetAutoLogout();
        int GetBackUpInternalKey();
        bool GetCommunityEnterFunctionState();
        bool GetParameterSettingEnterFunctionState();
        bool GetDebugModeKey();
        bool GetDebugStubServiceKey();
        bool GetDebugTestUrlKey();
        bool GetFirstLogin();
        bool GetFlashWriteMode();
        string GetHomeIconOrderStr();
        string GetInverterIPAddress();
        string GetPassword();
        string GetServiceUrl();
        string GetTicket();
        bool GetTraceGraphAdjustMode();
        int GetTraceInterval();
        bool GetTutorialViewAlready();
        int GetVersionCode();
        string GetVersionName();
        bool GetDebugCheckInverterId();
        int GetDatabaseVersion();
        /// <summary>
        /// Account and password are written by this one call, but they are read back by two
        /// separate getters, GetAccount and GetPassword.
        /// </summary>
        void PutAccount(string userAccount, string userPass);
        void PutActiveParamKey(string activeParamKey);
        void PutAgreeState(bool agreesState);
        void PutAutoLogout(bool autoLogout);
        void PutBackUpInternalKey(int backUpInternalKey);
        void PutDebugModeKey(bool debugModeKey);
        void PutDebugStubServiceKey(bool stubKey);
        void PutDebugTestUrlKey(bool testUrlKey);
        void PutFirstLogin(bool isLogin);
        void PutFlashWriteMode(bool mode);
        void PutHomeIconOrderStr(string orderStr);
        void PutInverterIPAddress(string ipAddress);
        void PutSaveAccount(bool saveAccount);
        void PutServiceUrl(string serviceUrl);
        void PutTicket(string ticket);
        void PutTraceGraphAdjustMode(bool mode);
        void PutTraceInterval(int interval);
        /// <summary>
        /// Takes no argument, unlike the other Put methods, so the caller cannot choose the stored
        /// value; GetTutorialViewAlready is its getter.
        /// </summary>
        void PutTutorialViewAlready();
        void SetCommunityEnterFunctionState(bool status);
        void SetParameterSettingEnterFunctionState(bool status);
        void SetUpdateNotify(bool status);
        void SetUpdateNotifyHome(bool status);
        void PutDebugCheckInverterId(bool status);
        void PutDatabaseVersion(int version);
        void PutNotifyUpdateInverterList(bool isUpdate);
        bool GetNotifyUpdateInverterList();
        /// <summary>
        /// This setter and the serial-number, frequency and run operation setters return a bool the
        /// caller can check, while the other Put methods return nothing. The dictionary maps a
        /// string key to an inner string-to-string map.
        /// </summary>
        bool PutTraceTargets(Dictionary<string, Dictionary<string, string>> traceData);
        Dictionary<string, Dictionary<string, string>> GetTraceTargets();
        bool PutFreqRunOperationSerialNo(string serialNo);
        string GetFreqRunOperationSerialNo();
        bool PutFreqOperation(int value);
        int GetFreqOperation();
        bool PutRunOperation(int value);
        int GetRunOperation();
        void InitPreference();
        bool GetAdminMode();
        void PutAdminMode(bool adminModeKey);
        bool GetAutoUpdateProductInformation();
        void PutAutoUpdateProductInformation(bool autoUpdateProductInformationKey);
        bool GetDisplayNewIcon();
        void PutDisplayNewIcon(bool displayNewIconKey);
        int GetInverterConnectTypeSelect();
        void PutInverterConnectTypeSelect(int inverterConnectTypeSelect);
    }
}
