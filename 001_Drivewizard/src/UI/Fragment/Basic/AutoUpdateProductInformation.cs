/*
 * Runs a background product information refresh at most once per day, as a static routine that
 * callers start without waiting. A single-slot semaphore makes overlapping calls wait, so only one
 * refresh runs at a time. A run stops early when the auto-update setting is off, when today's date
 * is already stored, or when no valid session can be obtained. Otherwise it fetches product
 * versions, and on code 0 or 2 it records the date, notifies the current fragment view model and
 * uploads operation history.
 */
using DriveWizard.Component.Database;
using DriveWizard.Component.IO.WebControl;
using static DriveWizard.Component.Utils.SmartOperatorUtil;
using DriveWizard.IO.WebControl;
using DriveWizard.Model.Activity;
using DriveWizard.Utils;
using System;
using System.Threading.Tasks;
using static DriveWizard.Utils.ResourceUtil;

namespace DriveWizard.UI.Fragment.Basic
{
    public class AutoUpdateProductInformation
    {
        /// <summary>
        /// Uses AppHomeViewModel's name, so these log lines share the home screen's tag.
        /// </summary>
        private static readonly string logTag = typeof(AppHomeViewModel).Name;

        /// <summary>
        /// Initial and maximum count are both 1, so each caller waits until the previous run
        /// releases.
        /// </summary>
        private static System.Threading.SemaphoreSlim updateTaskSemapho
            = new System.Threading.SemaphoreSlim(1, 1);

        public static async void UpdateProductInformation()
        {
            // Task.Run moves the work onto the thread pool, and the caller continues before the
            // refresh finishes.
            await Task.Run(async() =>
            {
                try
                {
                    await updateTaskSemapho.WaitAsync();
                    WebControlInterface webInterface = new WebControlInterface();

                    LogUtil.d(logTag, "UpdateProductInformation() Start");
                    if (!PreferenceUtil.GetAutoUpdateProductInformationSetting())
                    {
                        LogUtil.d(logTag, "UpdateProductInformation() End  Setting Off");
                        // Each early exit releases the semaphore itself, because returning from
                        // the lambda skips the Release at the end.
                        updateTaskSemapho.Release();
                        return;
                    }

                    // Dates are compared as yyyyMMdd strings, so a second run on the same calendar
                    // day stops here.
                    string nowDate = DateUtils.GetFormatDate("yyyyMMdd");
                    string string_bg_product_info_check_date = DbUpdateStatus.GetBgProductInfoCheckDate();
                    if (nowDate.Equals(string_bg_product_info_check_date))
                    {
                        LogUtil.d(logTag, "UpdateProductInformation() End  Same day");
                        updateTaskSemapho.Release();
                        return;
                    }

                    using (AuthenticationModel model = new AuthenticationModel())
                    {
                        if (!model.IsLogined())
                        {
                            LogUtil.d(logTag, "UpdateProductInformation() End  No ticket");
                            updateTaskSemapho.Release();
                            return;
                        }
                        // An expired session is renewed with the stored account and password;
                        // missing credentials or a non-zero result end the run without recording
                        // the date.
                        if (!(await model.CheckLoginSessionAsync()))
                        {
                            string account = PreferenceUtil.GetAccount();
                            string password = PreferenceUtil.GetPassword();
                            if (string.IsNullOrWhiteSpace(account) || string.IsNullOrWhiteSpace(password))
                            {
                                updateTaskSemapho.Release();
                                return;
                            }
                            if ((await webInterface.GetSessionAsync(account, password)) != 0)
                            {
                                updateTaskSemapho.Release();
                                return;
                            }
                        }
                    }

                    Component.IO.WebControl.WebControl web = new Component.IO.WebControl.WebControl();

                    int shoryuResult = 0;
                    shoryuResult = await web.GetProductVersionForAutoUpdate();

                    // 処理成功のため共通処理の実行日を更新する。
                    if (shoryuResult == 0 || shoryuResult == 2)
                    {
                        // Only codes 0 and 2 count as done; any other code leaves the date
                        // unchanged, so a later call the same day tries again.
                        DbUpdateStatus.SetBgProductInfoCheckDate(nowDate);
                        // The null-conditional call does nothing when no fragment view model is
                        // current.
                        Application.ApplicationInformation.GetInstance().GetFragmentViewModel()?.OnBackgroundProductInfoUpdate();

                        await webInterface.UploadOperationHistory();
                    }
                } 
                catch (Exception e)
                {
                    // An exception is logged, then control falls through to the final Release
                    // below.
                    LogUtil.e(logTag,"UpdateProductInformation() Exception:",e);
                }

                LogUtil.d(logTag, "UpdateProductInformation() End  Update");
                updateTaskSemapho.Release();
            });
        }
    }
}
