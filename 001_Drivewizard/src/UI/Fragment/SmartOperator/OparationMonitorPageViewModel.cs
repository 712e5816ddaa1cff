/*
 * Holds the state of one monitoring page: its category ID, the observed parameter list and tap
 * commands. Scrolling is delegated through a callback that the bound page view supplies.
 */
using System;
using System.Collections.ObjectModel;

using Prism.Commands;

using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.SmartOperator
{
	public class OparationMonitorPageViewModel : ViewModelBase
	{
		/// <summary>
		/// Set by the view when this model becomes its binding context; ScrollToData needs it set.
		/// </summary>
		public System.Action<ParameterMonitorData> ScrollToDataAction;

		/// <summary>
		/// カテゴリーID
		/// </summary>
		public string CategoryId { get; set; }

		/// <summary>
		/// 監視中のパラメータ。
		/// </summary>
		public ObservableCollection<ParameterMonitorData> ParameterDatas { get; set; }

		/// <summary>
		/// 項目タップ時のコマンドです。
		/// </summary>
		public DelegateCommand<object> ItemTappedCommand { get; set; }

		/// <summary>
		/// 項目長押し時のコマンドです。
		/// </summary>
		public DelegateCommand<object> ItemLongTappedCommand { get; set; }

		/// <summary>
		/// お気に入りをクリックし、対象パラメータの登録と削除する。
		/// </summary>
		public DelegateCommand<object> FavoriteClickCommand { get; set; }

		/// <summary>
		/// インスタンスを初期化する。
		/// </summary>
		public OparationMonitorPageViewModel()
		{
			this.ParameterDatas = new ObservableCollection<ParameterMonitorData>();
		}

		public void ScrollToData(ParameterMonitorData data)
		{
			this.ScrollToDataAction(data);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Each item's favorite command is dropped before the list is emptied and released.
				foreach(var data in this.ParameterDatas)
				{
					data.FavoriteClickCommand = null;
				}
				this.ParameterDatas.Clear();
				// After disposal ParameterDatas is null, so the model can't be reused.
				this.ParameterDatas = null;
				this.ItemTappedCommand = null;
				this.FavoriteClickCommand = null;
				this.ScrollToDataAction = null;
			}
			base.Dispose(disposing);
		}
	}
}
