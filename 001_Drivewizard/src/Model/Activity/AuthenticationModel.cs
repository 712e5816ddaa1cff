/*
 * Backs the login screen by checking stored login and account values, validating input, and
 * running session check, login, logout and cancel through a new WebControlInterface each time. Web
 * calls are wrapped in Task.Run so they run on the thread pool. Integer result codes are turned
 * into ApplicationEnum.LoginStatus or bool. A successful login stores the account and password and
 * then uploads the operation history.
 */
using System;
using System.Threading.Tasks;
using DriveWizard.Application;
using DriveWizard.Component.Database;
using DriveWizard.Component.IO.WebControl;
using DriveWizard.Component.Memobus;
using DriveWizard.Constants;
using DriveWizard.DependencyServices;
using DriveWizard.IO.WebControl;
using DriveWizard.Utils;
using Plugin.Connectivity;
using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms;

namespace DriveWizard.Model.Activity
{
	/// <summary>
	/// ログイン画面
	/// ログインに関する処理を行う
	/// </summary>
	public class AuthenticationModel : ModelBase
    {
		/// <summary>
		/// ログイン済みかどうか確認する。
		/// </summary>
		/// <returns>ログイン：true, 未ログイン:false"</returns>
		public bool IsLogined()
		{
			// ローカルデータ取得
			IPreference preferenceService = DependencyService.Get<IPreference>();
			string ticket = preferenceService.GetTicket();
			string serviceUrl = preferenceService.GetServiceUrl();

			bool r = true;
			// Whitespace-only values count as missing, so both the GetTicket value and the service
			// URL must hold text for a true result.
			if (string.IsNullOrWhiteSpace(ticket) || string.IsNullOrWhiteSpace(serviceUrl))
			{ // 未ログイン
				r = false;
			}
			return r;
		}

		/// <summary>
		/// アカウントIDのメンバー情報（アカウント、パスワード）があるか検索する。
		/// </summary>
		/// <returns>アカウントあり：true, なし：false"</returns>
		public bool IsAccount()
		{

			string id = PreferenceUtil.GetAccount();
			string pw = PreferenceUtil.GetPassword();

			return !string.IsNullOrWhiteSpace(id) && !string.IsNullOrWhiteSpace(pw);
		}

		/// <summary>
		/// ログインセッションが有効かどうか確認する。
		/// </summary>
		/// <returns>有効：true, 無効：false</returns>
		public async Task<bool> CheckLoginSessionAsync()
		{

			bool result = await Task.Run(async () =>
			{
				WebControlInterface webControl = new WebControlInterface();
				// Only RET_OK counts as valid; any other code, including the default returned when
				// GetTicket gives null, yields false.
				return await webControl.CheckLoginSessionAsync() == GeneralConst.RET_OK;
			});

			return result;

		}

		/// <summary>
		/// ログイン。ログイン処理のラッパー。
		/// </summary>
		/// <param name="account">アカウント名</param>
		/// <param name="password">パスワード</param>
		/// <returns>ログイン結果</returns>
		public ApplicationEnum.LoginStatus CheckLogin(string account, string password)
		{
			// ネットワーク接続確認
			if (!IsConnected())
			{
				// Checks run in this order, so with no network an empty account still yields
				// NoNetwork; no server call is made, and LoginOK here only means the input passed.
				return ApplicationEnum.LoginStatus.NoNetwork;
			}

			// LoginID未入力
			if (string.IsNullOrWhiteSpace(account))
			{
				return ApplicationEnum.LoginStatus.IdError;
			}

			// Pass未入力
			if (string.IsNullOrWhiteSpace(password))
			{
				return ApplicationEnum.LoginStatus.PasswordError;
			}

			return ApplicationEnum.LoginStatus.LoginOK;
		}

		/// <summary>
		/// ログインAPIを呼んでログイン処理を行う
		/// </summary>
		/// <param name="account"> ログイン名 </param>
		/// <param name="password"> パスワード </param>
		/// <returns> ログインの結果
		/// LoginOK : 成功
		/// NoNetwork : ネットワークが切れている
		/// WrongIdPass : ログインに失敗(入力ミス)
		/// LoginFailed : ログインに失敗(入力ミス除く)
		/// </returns>
		public Task<ApplicationEnum.LoginStatus> LoginAsync(string account, string password)
		{
			Task<ApplicationEnum.LoginStatus> result = Task<ApplicationEnum.LoginStatus>.Run(async () =>
			{
				try
				{
					WebControlInterface webControl = new WebControlInterface();

					ApplicationEnum.LoginStatus loginResult;
					// The wrapper already maps RET_ERROR_LOGIN_ALREADY to RET_OK, so that status
					// arrives here as LoginOK; RET_ERROR_LOGIN_FAILED and unknown codes both
					// become LoginFailed.
					switch (await webControl.LoginAsync(account, password))
					{ // ログイン処理
						case GeneralConst.RET_OK:
							// ログイン成功
							loginResult = ApplicationEnum.LoginStatus.LoginOK;
							break;
						case GeneralConst.RET_ERROR_NOT_NETWORK:
							// ネットワーク未接続
							loginResult = ApplicationEnum.LoginStatus.NoNetwork;
							break;
						case GeneralConst.RET_ERROR_NOT_ID_IPASS_MISMATCH:
							loginResult = ApplicationEnum.LoginStatus.WrongIdPass;
							break;
						case GeneralConst.RET_ERROR_LOGIN_FAILED:
						default:
							loginResult = ApplicationEnum.LoginStatus.LoginFailed;
							break;
					}

					// Credentials are saved only after a successful login, and the history upload
					// is awaited before the status is returned.
					if (loginResult == ApplicationEnum.LoginStatus.LoginOK)
					{
						// アカウント&パスワード保存
						PreferenceUtil.PutAccount(account, password);

						// 操作履歴登録
						await webControl.UploadOperationHistory();
					}

					return loginResult;
				}
				catch (Exception)
				{
					// Any exception, including one from saving or from the history upload, is
					// reported as LoginFailed even if the server login itself succeeded.
					return ApplicationEnum.LoginStatus.LoginFailed;
				}
			});

			return result;
		}

		/// <summary>
		/// ログアウト処理
		/// </summary>
		/// <returns>取得結果</returns>
		public Task<bool> LogoutAsync()
		{

			return Task.Run(() =>
			{
				WebControlInterface webControl = new WebControlInterface();
				// Logout is synchronous; Task.Run keeps it off the caller's thread.
				return webControl.Logout();
			});
		}

		/// <summary>
		/// ログインを解除する
		/// </summary>
		public void CancelLogin()
        {
			WebControlInterface.Cancel();
		}

		/// <summary>
		/// ネットワーク接続チェック
		/// </summary>
		/// <returns>成功：true, 失敗：false</returns>
		public bool IsConnected()
        {
			return CrossConnectivity.Current.IsConnected; //true ： 接続モード , false ： オフラインモード
		}
	}
}
