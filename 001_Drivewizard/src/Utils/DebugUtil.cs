/*
 * Holds debug switches in two stores: preferences persisted through the platform IPreference
 * service, and static in-memory flags that start from their defaults each run. Most persisted
 * getters check IsDebugMode first, so a stored value only takes effect while debug mode is on.
 */
using DriveWizard.Component.IO.WebControl;
using DriveWizard.DependencyServices;
using Xamarin.Forms;

namespace DriveWizard.Utils {
    public class DebugUtil {
        public const bool IsStatusLogOutPut = false;
        public const string DebugOnKey = "debug_drive_touch_2015";
        public const string DebugOffKey = "debug_off";
        /// <summary>
        /// Fixed by the build configuration, independent of the debug-mode preference that
        /// IsDebugMode reads.
        /// </summary>
        public static readonly bool IsDebug = Application.BuildConfig.DEBUG;
        private static bool IsStub = false;
        private static bool IsRun = false;
        private static bool IsForward = false;
        private static bool IsAlarm = true;
        private static bool IsOpe = false;

        public static bool IsDebugMode() {
            return DependencyService.Get<IPreference>().GetDebugModeKey();
        }

        /// <summary>
        /// The preference is written before ChangeTestMode runs, so anything reading IsDebugMode
        /// there already sees the new value.
        /// </summary>
        public static void SetDebugSetting(bool value) {
            DependencyService.Get<IPreference>().PutDebugModeKey(value);
            WebControlDefine.ChangeTestMode();
        }

        /// <summary>
        /// Gated by debug mode, so after SetStubMode(true) this still returns false until the debug
        /// preference is true.
        /// </summary>
        public static bool IsStubMode() {
            bool flat = IsStub;
            if (IsDebugMode() == false) {
                flat = false;
            }
            return flat;
        }

        public static void SetStubMode(bool mode) {
            IsStub = mode;
        }

        /// <summary>
        /// The stored value is kept while debug mode masks it and applies again once debug mode is
        /// turned back on.
        /// </summary>
        public static bool GetStubSetting() {
            bool flat = DependencyService.Get<IPreference>().GetDebugStubServiceKey();
            if (IsDebugMode() == false) {
                flat = false;
            }
            return flat;
        }

        public static void SetStubSetting(bool value) {
            DependencyService.Get<IPreference>().PutDebugStubServiceKey(value);
        }

        public static bool GetTestUrlMode() {
            bool flat = DependencyService.Get<IPreference>().GetDebugTestUrlKey();
            if (IsDebugMode() == false) {
                flat = false;
            }
            return flat;
        }

        public static void SetTestUrlMode(bool value) {
            DependencyService.Get<IPreference>().PutDebugTestUrlKey(value);
        }

        /// <summary>
        /// Defaults to true, so the check stays on outside debug mode; only in debug mode can the
        /// stored preference turn it off.
        /// </summary>
        public static bool GetCheckInverterId() {
            bool flat = true;
            if (IsDebugMode()) {
                flat = DependencyService.Get<IPreference>().GetDebugCheckInverterId();
            }
            return flat;
        }

        public static void SetCheckInverterId(bool value) {
            DependencyService.Get<IPreference>().PutDebugCheckInverterId(value);
        }
        /// <summary>
        /// The SetRun through GetOpe pairs read and write the static flags directly, with no
        /// debug-mode gating.
        /// </summary>
        public static void SetRun(bool run) {
            IsRun = run;
        }

        public static bool GetRun() {
            return IsRun;
        }

        public static void SetForward(bool forward) {
            IsForward = forward;
        }

        public static bool GetForward() {
            return IsForward;
        }

        public static void SetAlarm(bool alarm) {
            IsAlarm = alarm;
        }

        public static bool GetAlarm() {
            return IsAlarm;
        }

        public static void SetOpe(bool ope) {
            IsOpe = ope;
        }

        public static bool GetOpe() {
            return IsOpe;
        }

        /// <summary>
        /// Returns the platform IFileControl result unchanged.
        /// </summary>
        public static bool StorageCopy() {
            return DependencyService.Get<IFileControl>().StorageCopy();
        }
    }
}
