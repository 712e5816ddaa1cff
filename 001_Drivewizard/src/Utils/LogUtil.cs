/*
 * Writes timestamped log lines to the platform logger and, in debug builds, to drivewizard.log.
 * Both switches come from BuildConfig.DEBUG. d does nothing unless that flag is set, while both e
 * overloads always format and send their message; only their file write depends on the flag. The
 * platform logger is skipped on iOS for every level, so there the file, when enabled, is the only
 * output. Each line has the form "yyyy/MM/dd HH:mm:ss.fff <level> DriveWizardMobile : <tag>
 * <msg>", with level D or E.
 */
using System;
using DriveWizard.Application;
using DriveWizard.DependencyServices;
using Xamarin.Forms;

namespace DriveWizard.Utils
{
    public class LogUtil
    {
        private const String FileName = "drivewizard.log";
        private const String AppName = "DriveWizardMobile";
        private const String LevelD = "D";
        private const String LevelE = "E";

        /// <summary>
        /// Both flags are set once when the class is initialised and cannot change while the app
        /// runs.
        /// </summary>
        private static readonly Boolean IsPutLogFile = BuildConfig.DEBUG;
        public static readonly Boolean IsLogEnable = BuildConfig.DEBUG;

        public static void d(String tag, String msg)
        {
            if (IsLogEnable)
            {
                String w_Message = DateTime.Now
                                       .ToString("yyyy/MM/dd HH:mm:ss.fff")
                                   + " " + LevelD + " " + AppName + " : " + tag + " " + msg;
                if (Device.RuntimePlatform != Device.iOS)
                {
                    // The whole formatted line, timestamp included, is passed as the message
                    // alongside the tag.
                    DependencyService.Get<ILog>().d(tag, w_Message);
                }

                if (IsPutLogFile)
                {
                    // The appended newline ends each entry in the file.
                    FileControlUtil.SaveLog(FileName, w_Message + "\n");
                }
            }
        }

        public static void e(String tag, String msg)
        {
            String w_Message = DateTime.Now
                                   .ToString("yyyy/MM/dd HH:mm:ss.fff")
                               + " " + LevelE + " " + AppName + " : " + tag + " " + msg;
            if (Device.RuntimePlatform != Device.iOS)
            {
                DependencyService.Get<ILog>().e(tag, w_Message);
            }

            if (IsPutLogFile)
            {
                FileControlUtil.SaveLog(FileName, w_Message + "\n");
            }
        }

        /// <summary>
        /// e must not be null, because its Message and StackTrace are read into the entry, which
        /// then spans several lines.
        /// </summary>
        public static void e(String tag, String msg, Exception e)
        {
            String w_Message = DateTime.Now
                                   .ToString("yyyy/MM/dd HH:mm:ss.fff")
                               + " " + LevelE + " " + AppName + " : " + tag + " " + msg
                               + " \n Message: " + e.Message + " \n StackTrace: " + e.StackTrace;
            if (Device.RuntimePlatform != Device.iOS)
            {
                DependencyService.Get<ILog>().e(tag, w_Message);
            }

            if (IsPutLogFile)
            {
                FileControlUtil.SaveLog(FileName, w_Message + "\n");
            }
        }
    }
}
