/*
 * Shows a list of backup parameter differences that can be narrowed in two ways: a check toggle
 * chooses between all items and only those marked as differing, and a keyword filter matches on
 * parameter titles. Initialize stores the subtitle and the full list as the originals. Opening the
 * filter bar copies the full list into a separate filtered list, and each BackupFilter
 * notification refills that list with the items whose titles match. Every change goes through
 * RefreshBackupDifferenceData, which rebuilds the bound collection from the list in use, while
 * mIsFilter decides which list the check toggle reads again.
 */
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Base;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.FlickMenu;
using DriveWizard.Utils;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.ParameterManager
{
    public class BackupParameterDifferenceViewModel : FragmentViewModelBase
    {
        /// <summary>
        /// True while the filter bar is open; OnCheck uses it to pick mFilterBackupDifferenceDatas
        /// instead of the original list, and a HeaderClose notification sets it back to false.
        /// </summary>
        private bool mIsFilter;

        /// <summary>
        /// 서브 타이틀 문자열 원본
        /// </summary>
        private string mOrgSubTitle;

        /// <summary>
        /// 원본 백업 차이점 보기 리스트 객체
        /// </summary>
        private List<BackupDifferenceData> mOrgBackupDifferenceDatas;

        /// <summary>
        /// 필터된 백업 차이점 보기 리스트 객체
        /// </summary>
        private List<BackupDifferenceData> mFilterBackupDifferenceDatas;

        private string subTitle;

        private bool isChecked;

        private string checkIcon;

        /// <summary>
        /// 서브 타이틀
        /// </summary>
        public string SubTitle
        {
            get
            {
                return subTitle;
            }
            set
            {
                SetProperty(ref subTitle, value);
            }
        }

        /// <summary>
        /// 체크 타이틀
        /// </summary>
        public string CheckTitle { get; set; }

        /// <summary>
        /// Head의 Source 타이틀
        /// </summary>
        public string HeaderTitleSource { get; set; }

        /// <summary>
        /// Head의 Destination 타이틀
        /// </summary>
        public string HeaderTitleDestination { get; set; }

        /// <summary>
        /// 체크 상태
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                SetProperty(ref isChecked, value);
                // Keeps the icon in step with the check state, so every assignment to IsChecked,
                // including the one in the constructor, also updates CheckIcon.
                CheckIcon = (value ? "btn_check_on.png" : "btn_check_off.png");
            }
        }

        /// <summary>
        /// 체크 아이콘
        /// </summary>
        public string CheckIcon
        {
            get
            {
                return checkIcon;
            }
            set
            {
                SetProperty(ref checkIcon, value);
            }
        }

        /// <summary>
        /// 백업 차이점 컬렉션
        /// </summary>
        public ObservableCollection<BackupDifferenceData> BackupDifferenceDatas { get; set; }

        /// <summary>
        /// 체크 명령어
        /// </summary>
        public DelegateCommand CheckCommand { get; set; }


		private void OnCheck()
		{
			// The toggle must come before the refresh, because RefreshBackupDifferenceData reads
			// IsChecked to decide which items to copy.
			IsChecked = !IsChecked;
			// Reads the list in use again, so toggling the check keeps whatever keyword filter was
			// last applied.
			List<BackupDifferenceData> diffList = mIsFilter ? mFilterBackupDifferenceDatas : mOrgBackupDifferenceDatas;
			RefreshBackupDifferenceData(diffList);
		}

		private void OnNavigationBack()
		{
			base.GoBack(null);
		}

		private void OnShowContextMenu()
		{
			ShowContextMenu();
		}

		private void OnShowFilterBar()
		{
			ShowBackupFilterBar();
		}

		private void OnShowHelp()
		{
			ShowHelp();
		}

		public BackupParameterDifferenceViewModel()
		{
			// Created once here, because ShowBackupFilterBar and FilterBackupDifference clear and
			// refill this list rather than replacing it.
			mFilterBackupDifferenceDatas = new List<BackupDifferenceData>();
			// Starts unchecked, so only items with IsDifference set are shown until the user
			// toggles.
			IsChecked = false;
			CheckTitle = ResourceUtil.GetString(Strings.checkbox_diff_all_item_show);
			HeaderTitleSource = ResourceUtil.GetString(Strings.diff_header_source);
			HeaderTitleDestination = ResourceUtil.GetString(Strings.diff_header_destination);
			BackupDifferenceDatas = new ObservableCollection<BackupDifferenceData>();
			CheckCommand = new DelegateCommand(new Action(OnCheck));
			base.HeaderStyle = new ActionBarStyle()
			{
				NavigationIcon = "ic_menu_back.png",
				NavigationAction = new Action(OnNavigationBack),
				Title = string.Format(string.Concat(ResourceUtil.GetString(Strings.action_bar_title_parameter_manager), "\n", ResourceUtil.GetString(Strings.title_backup_manager)), Array.Empty<object>()),
				Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
				Function1Action = new Action(OnShowContextMenu),
				Function2Icon = "ic_menu_search_mtrl_alpha.png",
				Function2Action = new Action(OnShowFilterBar)
			};
			ContextMenuStyle contextMenuStyle = new ContextMenuStyle();
			contextMenuStyle.Add(new ContextMenuItem()
			{
				Id = "M0004",
				Text = ResourceUtil.GetString(Strings.option_menu_help),
				Action = new Action(OnShowHelp)
			});
			base.ContextMenuStyle = contextMenuStyle;
			base.FlickMenuStyle = new ParameterManagerMenuStyle();
		}

		/// <summary>
		/// Initialize
		/// </summary>
		public override void Initialize(Dictionary<string, object> param)
        {
            // Both keys must be present; if either is missing, the subtitle and list stored by an
            // earlier call are used as they are.
            if (param != null && (param.ContainsKey("SubTitle") && param.ContainsKey("BackupDifferenceData")))
            {
                mOrgSubTitle = param["SubTitle"].ToString();
                // 'as' yields null when the value is not a List of BackupDifferenceData.
                mOrgBackupDifferenceDatas = param["BackupDifferenceData"] as List<BackupDifferenceData>;
            }
            SubTitle = mOrgSubTitle;
            RefreshBackupDifferenceData(mOrgBackupDifferenceDatas);
        }

        /// <summary>
        /// 알림 수신
        /// </summary>
        /// <param name="notifyType">알림 유형</param>
        /// <param name="message">메시지</param>
        public override void ReceiveNotify(string notifyType, object message)
        {
            if (notifyType == "BackupFilter")
            {
                string keyword = ((message == null) ? string.Empty : message.ToString());
                FilterBackupDifference(keyword);
            }
            else if (notifyType == "HeaderClose")
            {
                // Cleared before the refresh, so later check toggles read the original list again
                // instead of the last filter result.
                mIsFilter = false;
                ReleaseFileterBackupDifference();
            }
        }

        /// <summary>
        /// 리소스 해제
        /// </summary>
        protected override void Disposing()
        {
            mOrgBackupDifferenceDatas.Clear();
            mOrgBackupDifferenceDatas = null;
            mFilterBackupDifferenceDatas.Clear();
            mFilterBackupDifferenceDatas = null;

            BackupDifferenceDatas.Clear();
            BackupDifferenceDatas = null;

            CheckCommand = null;
            base.Disposing();
        }

        /// <summary>
        /// 백업 차이점 리스트 갱신
        /// </summary>
        /// <param name="diffList">백업 차이점 리스트</param>
        private void RefreshBackupDifferenceData(IList<BackupDifferenceData> diffList)
        {
            // Rebuilds the collection from scratch on each call. When checked, every item in
            // diffList is copied; when unchecked, only items with IsDifference true are copied.
            // For example, a list of 3 items with 1 differing shows 3 rows when checked and 1 row
            // when unchecked.
            BackupDifferenceDatas.Clear();
            if (IsChecked == true)
            {
                foreach (BackupDifferenceData item in diffList)
                {
                    BackupDifferenceDatas.Add(item);
                }
            }
            else
            {                
                foreach (BackupDifferenceData item in diffList.Where(x => x.IsDifference == true))
                {
                    BackupDifferenceDatas.Add(item);
                }
            }
        }

        /// <summary>
        /// 백업 필터 바 보이기
        /// </summary>
        private void ShowBackupFilterBar()
        {
            // Switches the subtitle to the filtering title while the bar is open;
            // ReleaseFileterBackupDifference changes it again when the header closes.
            SubTitle = ResourceUtil.GetString(Strings.category_title_filtering);
            ChangeBackupFilterBar();
            // Set after the bar is shown, so from now on OnCheck uses
            // mFilterBackupDifferenceDatas. Until a BackupFilter notification arrives, that list
            // holds every original item.
            mFilterBackupDifferenceDatas.Clear();
            mFilterBackupDifferenceDatas.AddRange(mOrgBackupDifferenceDatas);
            mIsFilter = true;
        }

        /// <summary>
        /// 백업 차이점 보기 필터링
        /// </summary>
        /// <param name="keyword">키워드</param>
        private void FilterBackupDifference(string keyword)
        {
            IList<BackupDifferenceData> filterList = null;
            // A null, empty or whitespace-only keyword means no filtering, so the full original
            // list is used.
            if (string.IsNullOrWhiteSpace(keyword) == true)
            {
				filterList = mOrgBackupDifferenceDatas;
			}
            else
            {
				// Both sides are lowered, so matching ignores case. For example, the keyword
				// "Speed" becomes "speed" and matches the title "Max SPEED", which is lowered to
				// "max speed". ToLower follows the current culture.
				keyword = keyword.ToLower();
				filterList = mOrgBackupDifferenceDatas.Where(x => x.ParameterTitle.ToLower().Contains(keyword)).ToList();
			}

			// Stores the matches so that a later check toggle applies the same filter again
			// without needing the keyword; the check state is still applied on top of them in
			// RefreshBackupDifferenceData.
			mFilterBackupDifferenceDatas.Clear();
			mFilterBackupDifferenceDatas.AddRange(filterList);
			RefreshBackupDifferenceData(filterList);
        }

        /// <summary>
        /// 백업 차이점 보기 필터링 해제
        /// </summary>
        private void ReleaseFileterBackupDifference()
        {
            // Uses a resource subtitle rather than the mOrgSubTitle passed to Initialize, then
            // shows the unfiltered original list under the current check state.
            SubTitle = ResourceUtil.GetString(Strings.sub_title_backup_manager_diff);
            RefreshBackupDifferenceData(mOrgBackupDifferenceDatas);
        }
    }
}
