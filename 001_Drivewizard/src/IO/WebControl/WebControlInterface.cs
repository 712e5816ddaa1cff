/*
 * Puts each web API call the app makes behind one shared gate, with login, session, inverter-list,
 * product lookup, cloud backup, history upload, logout and cancel calls all following the same
 * pattern. A wrapper first passes an event id to StateManager, which looks up
 * EventID.WebControlEventTbl using the current running event and the requested one. It then
 * creates a fresh WebControl, awaits the matching call and calls InitCommIF to put the running
 * event back to NO_RUNNING. mRunningEvent is static, so every instance and the static Cancel share
 * one state. When the gate refuses, int wrappers return their preset error code and result-object
 * wrappers return a new object whose result string holds RET_ERROR_NOT_NETWORK.
 */
using System;
using DriveWizard.Application;
using DriveWizard.Component.Database;
using DriveWizard.Component.IO;
using DriveWizard.Component.IO.WebControl;
using DriveWizard.Component.IO.WebControl.Rest;
using DriveWizard.Component.IO.WebControl.Rest.ResultData;
using DriveWizard.Component.IO.WebControl.WebControlData;
using DriveWizard.Constants;
using DriveWizard.DependencyServices;
using DriveWizard.Model.Basic;
using DriveWizard.UI.Fragment.SmartOperator;
using DriveWizard.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;
using DriveWizard.Component;
using System.Security.Cryptography;
using Xamarin.Forms;

namespace DriveWizard.IO.WebControl
{
	using WebControl = DriveWizard.Component.IO.WebControl.WebControl;

	/// <summary>
	/// <para> タイトル: WebCtrolInterface </para>
	/// <para> 説明: Web API 通信を行う WebControl とのインターフェースとなるクラス </para>
	/// </summary>
	internal class WebControlInterface
	{
		// 通信中イベントID格納変数
		private static int mRunningEvent = 0;

		/// <summary>
		/// 製品情報取得、バックアップ登録/削除/取得の結果コード (result を int.Parse した値)。
		/// 0～4 はサーバーの値 (CloudServerResult と同じ)、それ以外はアプリ側で付ける値。
		/// </summary>
		public enum YamUploadResult
		{
			Sucsess = (int)CloudServerResult.Success,
			Datanotexist = (int)CloudServerResult.Success_NoData,
			RequestError = (int)CloudServerResult.Fail_Request,
			ServerError = (int)CloudServerResult.Fail_AccessViolation,
			SossverError = (int)CloudServerResult.Fail_Server,
			/// <summary>
			/// TimeOutError, AccessError and SystemError borrow codes already used elsewhere in the
			/// app (the WebControl network error, ConstWeb session error and canceled codes), so
			/// results from those paths compare equal without a mapping step.
			/// </summary>
			TimeOutError = (int)Component.Define.WebControlError.ErrNetWork,
			AccessError = ConstWeb.RESULT_CODE_ERROR_SESSION,
			SystemError = ConstWeb.RESULT_CODE_CANCELED,
		}

		/// <summary>
		/// Because mRunningEvent is static, creating any instance clears the running state for all
		/// callers, including one still awaiting a web call; the models in this document create a
		/// new instance for every operation.
		/// </summary>
		public WebControlInterface()
		{
			// キャンセルフラグをオフにする
			mRunningEvent = EventID.TargetStateManage.NO_RUNNING;
			return;
		}

		// 動作状態の監視
		static Boolean StateManager(int eventId)
		{
			bool StateOfManager;
			try
			{
				// Rows are indexed by the event currently running and columns by the requested
				// event; an index outside the table throws and is caught below, giving false.
				StateOfManager = EventID.WebControlEventTbl[mRunningEvent][eventId];
			}
			catch (Exception e)
			{
				LogUtil.e("WebControlInterface", "StateManager() error:" + e.Message + "  eventId:" + eventId);
				return false;
			}

			// Returns true whenever the lookup succeeds; the table entry only decides whether
			// eventId becomes the running event. Callers go ahead with their web call in both
			// cases, so only a failed lookup blocks a call.
			if (StateOfManager)
			{
				SetRunningEvent(eventId);
			}

			return (true);
		}

		// 通信中イベントID変数にイベントIDをセットする
		private static void SetRunningEvent(int eventId)
		{
			mRunningEvent = eventId;
			LogUtil.d("WebControlInterface", "SetRunningEvent() eventId :" + eventId);
			return;
		}

		// 通信モジュールの初期化 通信を行っているかをの状態を示す変数にNO_RUNNING(通信なし)をセットする
		private static void InitCommIF()
		{
			LogUtil.d("WebControlInterface", "InitCommIF()");
			// Every wrapper except Logout calls this after its web call, on success and on refusal
			// alike, so after a normal return the shared state is back to NO_RUNNING.
			SetRunningEvent(EventID.TargetStateManage.NO_RUNNING);
			return;
		}

		/// <summary> Preferenceからチケットを取得するラッパー </summary>
		/// <returns>チケット</returns>
		public string GetTicket()
		{
			// Looked up through the Xamarin.Forms DependencyService on each call;
			// CheckLoginSessionAsync and GetTroubleshootAsync treat a null return as a reason to
			// skip the web call.
			IPreference preference = DependencyService.Get<IPreference>();
			return preference.GetTicket();
		}

		/// <summary> Preferenceからサービス(ファイルサーバー? API Gateway?)のURLを取得するラッパー </summary>
		/// <returns>サービス(ファイルサーバー? API Gateway?)のURL</returns>
		public string GetServiceUrl()
		{
			IPreference preference = DependencyService.Get<IPreference>();
			return preference.GetServiceUrl();
		}

		/// <summary> ログインセッションがタイムアウトになっているか確認 </summary>
		/// <returns>処理結果</returns>
		public async Task<int> CheckLoginSessionAsync()
		{
			// RET_ERROR_IO_USER comes back unchanged when the gate refuses or GetTicket returns
			// null.
			int ret = GeneralConst.RET_ERROR_IO_USER;

			if (StateManager(32))     //C言語ライブラリの実行制御を行う
			{
				// チケット取得
				if (GetTicket() != null)
				{
					WebControl webCont = new WebControl();
					ret = await webCont.CheckLoginSession();
				}
			}
			InitCommIF();

			return ret;
		}

		/// <summary> セッション取得APIを実行するラッパー </summary>
		/// <param name="account">ログインアカウント</param>
		/// <param name="password">パスワード</param>
		/// <returns>処理結果</returns>
		public async Task<int> GetSessionAsync(string account, string password)
		{
			int ret = GeneralConst.RET_ERROR_LOGIN_FAILED;

			if (StateManager(GeneralConst.TARGET_C_APLI))     //C言語ライブラリの実行制御を行う
			{
				//Webとの通信処理
				WebControl webControl = new WebControl();
				ret = await webControl.GetSession(account, password);
			}
			InitCommIF();

			return ret;
		}


		/// <summary> ログインAPIを実行するラッパー </summary>
		/// <param name="account">ログインアカウント</param>
		/// <param name="password">パスワード</param>
		/// <returns>処理結果</returns>
		public async Task<int> LoginAsync(string account, string password)
		{
			int ret = GeneralConst.RET_ERROR_LOGIN_FAILED;

			if (StateManager(GeneralConst.TARGET_C_APLI))     //C言語ライブラリの実行制御を行う
			{
				//Webとの通信処理
				WebControl webControl = new WebControl();
				ret = await webControl.Login(account, password);

				if(ret == GeneralConst.RET_ERROR_LOGIN_ALREADY)
                {
					// ログイン済みステータス返却の場合は成功として返す
					ret = GeneralConst.RET_OK;
				}

			}
			InitCommIF();

			return ret;
		}


		/// <summary> モデル情報一覧取得APIを実行するラッパー </summary>
		/// <returns>処理結果</returns>
		public async Task<int> GetModelListInfoLangChangeAsync()
		{
			int ret = GeneralConst.RET_ERROR_LOGIN_FAILED;

			if (StateManager(GeneralConst.TARGET_UCBACKUP))     //ライブラリの実行制御を行う
			{
				//Webとの通信処理
				WebControl webControl = new WebControl();
				ret = await webControl.GetModelListInfoLangChange();
			}
			// The inverter list is refreshed whether or not the gate allowed the call, and before
			// the running state is reset.
			ApplicationInformation appInfo = ApplicationInformation.GetInstance();
			appInfo.UpdateInverterList(true);
			InitCommIF();

			return ret;
		}

		/// <summary> ログアウトAPIを実行するラッパー </summary>
		/// <returns>処理結果</returns>
		public bool Logout()
		{

			// Unlike the other wrappers it skips the state gate, does not reset the running state
			// and runs synchronously.
			WebControl webControl = new WebControl();
			return webControl.Logout();
		}

		/// <summary> 装置チェック通知 更新通知をAPIで行うラッパー </summary>
		/// <param name="inverterManagerSrgKey">インバータ管理SRGキー</param>
		/// <returns>処理結果</returns>
		public async Task<int> GetTroubleshootAsync(int inverterManagerSrgKey)
		{
			// Starts at RET_ERROR_NOT_NETWORK, which is returned if the gate refuses or either
			// stored value is null.
			int ret = GeneralConst.RET_ERROR_NOT_NETWORK;

			if (StateManager(GeneralConst.TARGET_SOFTINFO))     //ライブラリの実行制御を行う
			{
				//Webとの通信処理
				if (GetTicket() != null && GetServiceUrl() != null)
				{
					WebControl webControl = new WebControl();
					ret = await webControl.GetTroubleshoot(inverterManagerSrgKey);
				}
			}
			InitCommIF();

			// インバータ情報一覧取得(update=trueで取得し直す)
			ApplicationInformation appInfo = ApplicationInformation.GetInstance();
			// The refresh and the firmware check below run even when no web call was made.
			appInfo.UpdateInverterList(true);
			InverterListData inverterListInfo = appInfo.GetInverterList();

			// ファームのアップデートチェック
			if (DbUpdateStatus.Load())
			{
				// Only when DbUpdateStatus.Load() returns true are the inverters scanned, and the
				// flag is saved as false if none reports UNMATCH_FIRMWARE_VERSION or
				// UPDATE_PCSOFTWARE. For example, two inverters that both check as neither kind
				// leave updateFlag false, so save(false) runs; an empty list has the same effect.
				bool updateFlag = false;
				foreach (InverterItem info in inverterListInfo.InverterList)
				{
					// ファーム更新チェック
					int checkStatus = DbUtil.CheckInverterVeresion(DbUtil.GetInverterSrgKey(info.InverterId));
					if (checkStatus == (int)GeneralConst.INVERTERLIST_INVERTER_VERSION_KIND.UNMATCH_FIRMWARE_VERSION ||
						checkStatus == (int)GeneralConst.INVERTERLIST_INVERTER_VERSION_KIND.UPDATE_PCSOFTWARE)
					{
						updateFlag = true;
					}
				}
				if (!updateFlag)
				{
					DbUpdateStatus.save(false);
				}
			}
			
			return ret;
		}

		/// <summary> QR情報をAPIで取得するラッパー </summary>
		/// <param name="serialNo">シリアル番号</param>
		/// <returns>QR情報</returns>
		public async Task<ProductInfoResult> GetProductInfo(string serialNo)
		{
			ProductInfoResult ret;

			if (StateManager(GeneralConst.TARGET_SCAN))
			{
				WebControl webControl = new WebControl();

				ret = await webControl.GetProductInfo(serialNo);
			}
			else
			{
				// The result field is a string, so the error code is stored in text form; callers
				// that int.Parse result then get the network error code as if the server had
				// answered.
				ret = new ProductInfoResult();
				ret.result = GeneralConst.RET_ERROR_NOT_NETWORK.ToString();  //テスト
			}
			InitCommIF();

			return ret;
		}


		/// <summary>
		/// クラウド情報のバックアップ一覧情報取得を行う。
		/// </summary>
		/// <returns></returns>
		public async Task<BackupListRersult> GetBackupList()
		{
			// Follows the same gate, fallback object and reset pattern as GetProductInfo.
			BackupListRersult ret;

			if (StateManager(19))
			{
				WebControl webControl = new WebControl();

				ret = await webControl.GetBackupList();
			}
			else
			{
				ret = new BackupListRersult();
				ret.result = GeneralConst.RET_ERROR_NOT_NETWORK.ToString();  //テスト
			}
			InitCommIF();

			return ret;

		}


		/// <summary>
		/// クラウド情報のバックアップ者情報詳細を取得する。
		/// </summary>
		/// <param name="backupIdCloud">バックアップID、クラウドキー</param>
		/// <param name="backupIdLocal">バックアップID、ローカルキー</param>
		/// <returns>バックアップ詳細一覧データ</returns>
		public async Task<BackupDetailResult> GetBackupDetail(string backupIdCloud, string backupIdLocal)
		{
			BackupDetailResult ret;

			if (StateManager(GeneralConst.TARGET_BACKUP))
			{
				WebControl webControl = new WebControl();

				ret = await webControl.GetBackupDetail(backupIdCloud, backupIdLocal);
			}
			else
			{
				ret = new BackupDetailResult();
				ret.result = GeneralConst.RET_ERROR_NOT_NETWORK.ToString();  //テスト
			}
			InitCommIF();

			return ret;

		}


		/// <summary>
		/// バックアップの削除を行う
		/// </summary>
		/// <param name="backupIdCloud">バックアップID、クラウドキー</param>
		/// <returns>処理結果</returns>
		public async Task<BackupResult> DeleteBackup(string backupIdCloud)
		{
			BackupResult ret;

			if (StateManager(GeneralConst.TARGET_BACKUP))
			{
				WebControl webControl = new WebControl();

				ret = await webControl.DeleteBackup(backupIdCloud);
			}
			else
			{
				ret = new BackupResult();
				ret.result = GeneralConst.RET_ERROR_NOT_NETWORK.ToString();  //テスト
			}
			InitCommIF();

			return ret;
		}


		/// <summary>
		/// バックアップのコメント編集を行う。
		/// </summary>
		/// <param name="backupIdCloud">バックアップID、クラウドキー</param>
		/// <param name="comment">コメント</param>
		/// <returns>処理結果</returns>
		public async Task<BackupResult> EditBackupComment(string backupIdCloud, string comment)
		{
			BackupResult ret;

			if (StateManager(GeneralConst.TARGET_BACKUP_COMUP))
			{
				WebControl webControl = new WebControl();

				ret = await webControl.EditBackupComment(backupIdCloud, comment);
			}
			else
			{
				ret = new BackupResult();
				ret.result = GeneralConst.RET_ERROR_NOT_NETWORK.ToString();  //テスト
			}
			InitCommIF();

			return ret;
		}


		/// <summary>
		/// バックアップ情報の登録を行う。
		/// </summary>
		/// <param name="language">言語区分(EN / JA)</param>
		/// <param name="backup_id">バックアップID</param>
		/// <param name="update_date">更新日時</param>
		/// <param name="product_id">商品ID</param>
		/// <param name="product_type">型式</param>
		/// <param name="product_name">製品名</param>
		/// <param name="product_nickname">製品ニックネーム</param>
		/// <param name="serial_no">シリアル番号</param>
		/// <param name="soft_version">ソフトバージョン</param>
		/// <param name="capacity">容量</param>
		/// <param name="control_mode">制御モード</param>
		/// <param name="initialize_mode">初期化モード</param>
		/// <param name="comment">コメント</param>
		/// <param name="list_detail_info">詳細情報リスト</param>
		/// <param name="backup_param">バックアップパラメータ</param>
		/// <returns>処理結果</returns>
		public async Task<BackupResult> RegistBackup(string language, string backup_id, string update_date,
		                                             string product_id, string product_type, string product_name, string product_nickname,
		                                             string serial_no, string soft_version, string capacity, string control_mode,
		                                             string initialize_mode, string comment, List<BackupDetailData> list_detail_info, string backup_param)
		{
			BackupResult ret;

			// All fifteen arguments are passed to WebControl.RegistBackup unchanged and in the
			// same order.
			if (StateManager(GeneralConst.TARGET_BACKUP_REG))
			{
				WebControl webControl = new WebControl();

				ret = await webControl.RegistBackup(language, backup_id,
				                                    update_date, product_id, product_type,
				                                    product_name, product_nickname, serial_no,
				                                    soft_version, capacity, control_mode,
				                                    initialize_mode, comment, list_detail_info, backup_param);
			}
			else
			{
				ret = new BackupResult();
				ret.result = GeneralConst.RET_ERROR_NOT_NETWORK.ToString();  //テスト
			}
			InitCommIF();

			return ret;
		}

		/// <summary>
		/// 操作履歴アップロードを行う
		/// </summary>
		/// <returns>処理結果</returns>
		public async Task UploadOperationHistory()
		{
			
			// Returns no result, so callers cannot tell whether the upload ran or the gate refused
			// it.
			if (StateManager(GeneralConst.TARGET_UPLOAD))
			{
				WebControl webControl = new WebControl();
				await webControl.UploadOperationHistory();
			}
			else
			{
				BackupResult ret = new BackupResult();
				ret.result = GeneralConst.RET_ERROR_NOT_NETWORK.ToString();  //テスト
			}
			InitCommIF();
		}

		/// <summary>
		/// Static, so it works without an instance. It goes through the gate with TARGET_CANCEL,
		/// forwards to the static WebControl.Cancel and then resets the shared state to NO_RUNNING,
		/// which also clears the state of any call still in progress.
		/// </summary>
		public static void Cancel()
        {
			if (StateManager(GeneralConst.TARGET_CANCEL))
			{
				WebControl.Cancel();
			}
			InitCommIF();
		}
	}
}
