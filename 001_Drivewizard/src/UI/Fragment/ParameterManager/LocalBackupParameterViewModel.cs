/*
 * View model for the screen that lists parameter backups stored locally on the device. It loads
 * the list through ParameterModel, lets the user sort, filter and open an entry, and sends upload,
 * remove, diff and export requests to screen G5102 with either the filtered or the full list,
 * depending on mIsFilter. An import starts either from the document picker or, when Initialize
 * received an "Import" key, from Loaded. The .dwbkp content is unzipped and parsed on a worker
 * thread and confirmed by the user. It is then stored in the database together with its attached
 * files.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DriveWizard.Application;
using DriveWizard.Utils;
using Prism.Commands;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.ParameterManager
{
	public class LocalBackupParameterViewModel : DriveWizard.UI.Fragment.ParameterManager.Base.BackupParameterViewModelBase
	{
		private static readonly string logTag = typeof(LocalBackupParameterViewModel).Name;

		/// <summary>
		/// Set by Initialize and consumed once by Loaded; ImportBackup reads it to choose the
		/// waiting-intent path over the document picker.
		/// </summary>
		private bool isImportOtherAppExec;
		/// <summary>
		/// True from ShowBackupFilterBar until a "HeaderClose" notification; every list command
		/// uses it to pick mFilterBackupParameterList over OrgBackupParameterList.
		/// </summary>
		private bool mIsFilter;
		private List<BackupParameterData> mFilterBackupParameterList;

		public LocalBackupParameterViewModel()
		{
			mFilterBackupParameterList = new List<BackupParameterData>();
			BackupCategoryName = ResourceUtil.GetString(ResourceDefine.Strings.left_draw_item_local);
			// Sorting applies to whichever list the commands currently act on, so a sort while
			// filtering does not touch the full list.
			CategorySortCommand = new DelegateCommand(() =>
			{
				var groupingType = GetNextGroupingType();
				var targetList = mIsFilter ? mFilterBackupParameterList : OrgBackupParameterList;
				SortBackupCategory(groupingType, targetList);
			});
			IsVisibleSortButton = true;

			base.HeaderStyle = new DriveWizard.UI.Fragment.Header.ActionBarStyle
			{
				NavigationIcon = "ic_drawer.png",
				NavigationAction = () => base.OpenFlickMenu(),
				Title = string.Format(ResourceUtil.GetString(ResourceDefine.Strings.action_bar_title_parameter_manager) + "\n" + ResourceUtil.GetString(ResourceDefine.Strings.title_backup_manager)),
				Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
				Function1Action = () => ShowContextMenu(),
				Function2Icon = "ic_menu_search_mtrl_alpha.png",
				Function2Action = () => ShowBackupFilterBar(),
				IsBackKeyForAndroid = false
			};

			base.FlickMenuStyle = new DriveWizard.UI.FlickMenu.ParameterManagerMenuStyle
			{
				HomeBackAction = () => ExecuteHomeBack()
			};

			// The item ids M0021 to M0025 reappear as the "MenuId" value that each handler passes
			// to G5102.
			var contextMenu = new DriveWizard.UI.Control.ContextMenuStyle();
			contextMenu.Add(new ContextMenuItem { Id = "M0021", Text = ResourceUtil.GetString(ResourceDefine.Strings.option_menu_upload), Action = () => UploadToCloud() });
			contextMenu.Add(new ContextMenuItem { Id = "M0022", Text = ResourceUtil.GetString(ResourceDefine.Strings.option_menu_remove_backup), Action = () => RemoveBackup() });
			contextMenu.Add(new ContextMenuItem { Id = "M0023", Text = ResourceUtil.GetString(ResourceDefine.Strings.option_menu_diff), Action = () => DifferenceBackup() });
			contextMenu.Add(new ContextMenuItem { Id = "M0024", Text = ResourceUtil.GetString(ResourceDefine.Strings.option_menu_import), Action = () => ImportBackup() });
			contextMenu.Add(new ContextMenuItem { Id = "M0025", Text = ResourceUtil.GetString(ResourceDefine.Strings.option_menu_export), Action = () => ExportBackup() });
			contextMenu.Add(new ContextMenuItem { Id = "M0004", Text = ResourceUtil.GetString(ResourceDefine.Strings.option_menu_help), Action = () => ShowHelp() });
			base.ContextMenuStyle = contextMenu;
		}

		/// <summary>
		/// Only the presence of the "Import" key matters; its value is ignored, and a null
		/// dictionary would throw here.
		/// </summary>
		public override void Initialize(System.Collections.Generic.Dictionary<string, object> param)
		{
			isImportOtherAppExec = param.ContainsKey("Import");
		}

		/// <summary>
		/// The list is refreshed first. Clearing the flag after the call is harmless, because
		/// ImportBackup reads the flag before its first await.
		/// </summary>
		public void Loaded()
		{
			RefreshBackupParameterList();
			if (isImportOtherAppExec)
			{
				ImportBackup();
				isImportOtherAppExec = false;
			}
		}

		/// <summary>
		/// Restores the unfiltered title and sort button but leaves mIsFilter unchanged.
		/// </summary>
		public override void Active(object responce)
		{
			BackupCategoryName = ResourceUtil.GetString(ResourceDefine.Strings.left_draw_item_local);
			IsVisibleSortButton = true;
			RefreshBackupParameterList();
		}

		/// <summary>
		/// A "BackupFilter" message replaces the filtered list with the matches for its text under
		/// the current grouping and hides the sort button. "HeaderClose" leaves filter mode and
		/// calls the filter with an empty string, discarding its return value.
		/// </summary>
		public override void ReceiveNotify(string notifyType, object message)
		{
			if (notifyType == "BackupFilter" && message != null)
			{
				var filtered = FilterBackupParameter(message.ToString(), NowGroupingType);
				mFilterBackupParameterList.Clear();
				mFilterBackupParameterList.AddRange(filtered);
				BackupCategoryName = ResourceUtil.GetString(ResourceDefine.Strings.category_title_filtering);
				IsVisibleSortButton = false;
				return;
			}

			if (notifyType == "HeaderClose")
			{
				mIsFilter = false;
				mFilterBackupParameterList.Clear();
				FilterBackupParameter(string.Empty, NowGroupingType);
				BackupCategoryName = ResourceUtil.GetString(ResourceDefine.Strings.left_draw_item_local);
				IsVisibleSortButton = true;
			}
		}

		#region Private Methods

		/// <summary>
		/// The same appbackup_id is read twice, with false and then true, to fill
		/// backupParameterList and backupMonitorList before opening G540101.
		/// </summary>
		protected override void ShowBackParameterDetail(BackupParameterData data)
		{
			var item = data.BackupItemDtail;
			var info = DriveWizard.Component.Database.DbBackupParameterInfo.GetBackupParameterInfo(item.appbackup_id, false);
			item.backupParameterList = info.backupParameterList;
			info = DriveWizard.Component.Database.DbBackupParameterInfo.GetBackupParameterInfo(item.appbackup_id, true);
			item.backupMonitorList = info.backupParameterList;
			var param = new Dictionary<string, object> { { "BackupParameterData", data } };
			GoNext("G540101", param);
		}

		private void RefreshBackupParameterList()
		{
			// The model is disposed as soon as the list has been handed to UpdateBuckupParameter.
			using (var model = new DriveWizard.Model.Parameter.ParameterModel())
			{
				var backupList = model.GetLocalBackupParameter();
				UpdateBuckupParameter(backupList);
			}
		}

		/// <summary>
		/// Seeds the filtered list with every item, so commands act on the full set until filter
		/// text arrives.
		/// </summary>
		private void ShowBackupFilterBar()
		{
			ChangeBackupFilterBar();
			mFilterBackupParameterList.Clear();
			mFilterBackupParameterList.AddRange(OrgBackupParameterList);
			mIsFilter = true;
		}

		private async void UploadToCloud()
		{
			// Navigation happens only inside the callback passed to AutoLoginAsync.
			await AutoLoginAsync(() =>
			{
				var param = new Dictionary<string, object>
				{
					{ "FragmentId", base.FragmentId },
					{ "MenuId", "M0021" },
					{ "BackupParameter", mIsFilter ? mFilterBackupParameterList : OrgBackupParameterList }
				};
				GoNext("G5102", param);
			});
		}

		private void RemoveBackup()
		{
			var param = new Dictionary<string, object>
			{
				{ "FragmentId", base.FragmentId },
				{ "MenuId", "M0022" },
				{ "BackupParameter", mIsFilter ? mFilterBackupParameterList : OrgBackupParameterList }
			};
			GoNext("G5102", param);
		}

		private void DifferenceBackup()
		{
			var param = new Dictionary<string, object>
			{
				{ "FragmentId", base.FragmentId },
				{ "MenuId", "M0023" },
				{ "BackupParameter", mIsFilter ? mFilterBackupParameterList : OrgBackupParameterList }
			};
			GoNext("G5102", param);
		}

		/// <summary>
		/// Two sources feed the import. On the external path, a waiting intent needs read-storage
		/// permission first. Any result other than 3 aborts: it clears the running-import flag and
		/// the waiting intent, and shows a toast only when the result is not 2.
		/// </summary>
		protected override async void ImportBackup()
		{
			bool execBackup = false;
			if (isImportOtherAppExec)
			{
				if (FileControlUtil.IsWatingDwbkpIntent())
				{
					int permissionResult = await Xamarin.Forms.DependencyService.Get<DriveWizard.DependencyServices.IPermission>(Xamarin.Forms.DependencyFetchTarget.GlobalInstance).AcquireReadExternalStoragePermission();
					if (permissionResult != 3)
					{
						if (permissionResult != 2)
						{
							string functionName = ResourceUtil.GetString(ResourceDefine.Strings.toast_permission_function_storage);
							ToastUtil.ShowMessageToast(string.Format(ResourceUtil.GetString(ResourceDefine.Strings.toast_permission_no_shown_dialog), functionName));
						}
						ApplicationInformation.GetInstance().SetRunningImportData(false);
						FileControlUtil.DeleteWatingIntent();
						return;
					}
					execBackup = FileControlUtil.WatingIntentProcess();
				}
				else
				{
					execBackup = true;
				}
			}
			else
			{
				// A null or blank path means the picker was dismissed, and nothing is cleaned up.
				string filePath = await AppCollaborationUtil.ShowDocumentPickerDwbkp();
				if (string.IsNullOrWhiteSpace(filePath))
				{
					return;
				}

				// Only a .dwbkp file is copied to the temporary backup area. The picked file and
				// its folder are deleted in every case. For example, "/a/b/x.dwbkp" yields the
				// file name "x.dwbkp", and the folder "/a/b/" is removed.
				if (filePath.EndsWith(".dwbkp"))
				{
					FileControlUtil.CopyInboxToBackupTmp(filePath);
					execBackup = true;
				}
				FileControlUtil.DeleteFile(filePath);
				string[] pathParts = filePath.Split('/');
				string fileName = pathParts[pathParts.Length - 1];
				FileControlUtil.DeleteFileAll(filePath.Remove(filePath.Length - fileName.Length, fileName.Length));
			}

			// Reached with execBackup false when the picked file was not .dwbkp or when processing
			// the waiting intent failed.
			if (execBackup)
			{
				ExecuteBackupImport();
			}
			else
			{
				ToastUtil.ShowToast(ResourceDefine.Strings.dialog_message_data_format_not_support);
			}
		}

		/// <summary>
		/// The progress dialog callback sets isExecute to false when it receives false; parsing
		/// runs inside Task.Run. The checks give Failed only when parsing returned null and the
		/// dialog was not cancelled. A cancel yields Cancel even if parsing succeeded, and Cancel
		/// shows no message.
		/// </summary>
		protected async void ExecuteBackupImport()
		{
			string title = ResourceUtil.GetString(ResourceDefine.Strings.dialog_progress_reading);
			bool isExecute = true;
			string message = string.Empty;
			ShowProgressDialog(title, message, (object res) =>
			{
				if (res != null && !(bool)res)
				{
					isExecute = false;
				}
			});

			DriveWizard.Component.Database.DbBackupParameterInfoModel analyzeData = null;
			var result = await Task.Run(async () =>
			{
				analyzeData = await AnalyzeDwbkp();
				if (analyzeData == null & isExecute)
				{
					return ApplicationEnum.ExecuteBackupResult.Failed;
				}
				if (!isExecute)
				{
					return ApplicationEnum.ExecuteBackupResult.Cancel;
				}
				return ApplicationEnum.ExecuteBackupResult.Success;
			});
			base.CloseDialog(null);

			if (result == ApplicationEnum.ExecuteBackupResult.Failed)
			{
				ToastUtil.ShowToast(ResourceDefine.Strings.toast_failed_read_file);
			}
			else if (result == ApplicationEnum.ExecuteBackupResult.Success)
			{
				// The parsed data is stored only after the user confirms.
				bool confirmed = await base.ShowConfirmDialogAsync(
					ResourceUtil.GetString(ResourceDefine.Strings.option_menu_import),
					ResourceUtil.GetString(ResourceDefine.Strings.dialog_confirm_import),
					ResourceUtil.GetString(ResourceDefine.Strings.dialog_button_ok),
					ResourceUtil.GetString(ResourceDefine.Strings.dialog_button_cancel));
				if (confirmed)
				{
					// Builds a colon-separated list of paths in the attached directory. For
					// example, copies ending in "a.pdf" and "b.jpg" give
					// "<dir>/a.pdf:<dir>/b.jpg", and no files give an empty string.
					List<string> attachedFiles = FileControlUtil.CopyDwbkpAttachedFiles();
					string attachedDocuments = string.Empty;
					foreach (string file in attachedFiles)
					{
						LogUtil.d(logTag, "ExecuteBackupImport() file:" + file);
						string[] pathParts = file.Split('/');
						string fileName = pathParts[pathParts.Length - 1];
						string attachedPath = System.IO.Path.Combine(FileControlUtil.GetAttachedDirName(), fileName);
						if (!string.IsNullOrWhiteSpace(attachedDocuments))
						{
							attachedDocuments += ":";
						}
						attachedDocuments += attachedPath;
					}
					analyzeData.attachedDocuments = attachedDocuments;

					// If the insert fails, the copied attachments are deleted so that no orphaned
					// files remain.
					if (DriveWizard.Component.Database.DbBackupParameterInfo.InsertBackupParameterInfo(analyzeData))
					{
						ToastUtil.ShowToast(ResourceDefine.Strings.dialog_message_backup_read_complete);
						RefreshBackupParameterList();
					}
					else
					{
						ToastUtil.ShowToast(ResourceDefine.Strings.dialog_error_save);
						FileControlUtil.DeleteAttachedDocument(attachedFiles);
					}
				}
			}
			// Runs after Failed, Cancel and Success alike, so the temporary .dwbkp data never
			// outlives the import.
			FileControlUtil.DeleteTmpDwbkp();
		}

		private void ExportBackup()
		{
			var param = new Dictionary<string, object>
			{
				{ "FragmentId", base.FragmentId },
				{ "MenuId", "M0025" },
				{ "BackupParameter", mIsFilter ? mFilterBackupParameterList : OrgBackupParameterList }
			};
			GoNext("G5102", param);
		}

		#endregion Private Methods

		#region Public Methods

		/// <summary>
		/// Returns null when unzipping yields null or blank text; otherwise returns whatever the
		/// XML parser produces.
		/// </summary>
		public async System.Threading.Tasks.Task<DriveWizard.Component.Database.DbBackupParameterInfoModel> AnalyzeDwbkp()
		{
			DriveWizard.Component.Database.DbBackupParameterInfoModel parseData = null;
			string xmlText = await FileControlUtil.UnzipBackup();
			if (!string.IsNullOrWhiteSpace(xmlText))
			{
				parseData = DriveWizard.Component.Xml.XmlParser.BackupDwbkpParse(xmlText);
			}
			return parseData;
		}

		#endregion Public Methods
	}
}
