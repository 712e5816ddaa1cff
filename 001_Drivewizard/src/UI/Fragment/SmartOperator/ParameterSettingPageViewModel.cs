/*
 * Page view model for one parameter-setting category page, inheriting its row list and commands
 * from the monitor page view model. The owner sets a scroll callback, and
 * ScrollToExpandSubCategory hands it the first expanded row.
 */
using System;
using System.Linq;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    public class ParameterSettingPageViewModel : OparationMonitorPageViewModel
    {
        #region Initialize

        public Action<ParameterMonitorData> ScrollToExpandSubCategoryAction;
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ParameterSettingPageViewModel()
        {
        }

        public void ScrollToExpandSubCategory()
        {
            if (ScrollToExpandSubCategoryAction != null)
            {
                // Passes null to the callback when no row is expanded; nothing happens at all if
                // no callback is set.
                var dt = this.ParameterDatas.FirstOrDefault((x) => { return x.IsExpand; });
                ScrollToExpandSubCategoryAction.Invoke(dt);
            }
        }

        #region Destructors

        /// <summary>
        /// リソースの開放
        /// </summary>
        /// <param name="disposing">Disposingフラグ</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {

                ScrollToExpandSubCategoryAction = null;
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
