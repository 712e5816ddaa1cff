/*
 * Checks the network through the Connectivity plugin and, only when connected, waits one
 * millisecond. VersionUp returns true in both cases, so its result carries nothing beyond
 * completion.
 */
using DriveWizard.Application;
using DriveWizard.Component.Database;
using DriveWizard.Component.IO.WebControl;
using DriveWizard.DependencyServices;
using DriveWizard.IO.WebControl;
using DriveWizard.Utils;
using Plugin.Connectivity;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DriveWizard.Model.Activity
{
    /// <summary>
    /// MainActivityのクラスとして機能する。
    /// </summary>
    public class AppModel
    {

		/// <summary>
		/// バージョンアップ対応。ネットワーク接続時は短く待機する。
		/// </summary>
		/// <returns>取得結果</returns>
		public async Task<bool> VersionUp()
		{
			if (CrossConnectivity.Current.IsConnected) //true ： 接続モード , false ： オフラインモード
			{
				await Task.Delay(1);
			}

			return true;
		}

	}
}
