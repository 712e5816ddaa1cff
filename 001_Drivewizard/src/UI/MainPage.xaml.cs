/*
 * Code-behind for the shared layout page that manages a collapsible bottom panel, backdrop taps
 * for the context menu and dialogs, and the dialog scroll view's height. The view model calls
 * ExpandPanelInitializeAction with the panel's collapsed offset. That offset is stored in
 * mPanelTranslationY and reused by the expand button animation and by PanelSizeChange, which sizes
 * the panel margin once per initialization.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;
using Ixbeza.Xamarin.Framework.DependencyServices;

namespace DriveWizard.UI
{
	/// <summary>
	/// 共通ヘッダー、フッター、コンテンツページを持つ共通レイアウトページです。
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainPage : MainPageBase
	{
		/// <summary>
		/// Whether the panel is currently open; flipped by the expand button and reset to closed
		/// when the panel is reinitialized.
		/// </summary>
		bool mIsExpand = false;
		/// <summary>
		/// Downward offset of the panel while collapsed; set only through
		/// ExpandPanelInitializeAction.
		/// </summary>
		public double mPanelTranslationY;

		/// <summary>
		/// MainPageのインスタンス初期化を行います。
		/// </summary>
		public MainPage()
		{
			InitializeComponent();
			Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
		}

		/// <summary>
		/// BindingContextプロパティの値が変化したときに呼び出されます。
		/// </summary>
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			var viewModel = BindingContext as MainPageViewModel;
			// The action is assigned once, so later binding-context changes keep the existing
			// action instead of replacing it.
			if (viewModel != null && viewModel.ExpandPanelInitializeAction == null)
            {
				viewModel.ExpandPanelInitializeAction = new System.Action<double>((p) => {
					try
					{
						// If the panel was open at reinitialization, the button snaps back at once
						// (zero-duration rotation) to match the collapsed panel.
						if (mIsExpand == true)
						{
							mIsExpand = false;
							ExpandPanelButton.RotateTo(0, 0);
							ExpandPanelButton.TranslationY = 0;
						}
						mPanelTranslationY = p;
						PanelArea.TranslationY = mPanelTranslationY;
						// Subscribed on each initialization; PanelSizeChange unsubscribes itself
						// after the first size change.
						PanelArea.SizeChanged += PanelSizeChange;
					}
					catch (System.Exception ex)
					{
						DriveWizard.Utils.LogUtil.e(nameof(OnBindingContextChanged), ex.Message, ex);
					}
				});
			}
		}

		/// <summary>
		/// Contextメニュー背景タップ時のイベントハンドラです。
		/// </summary>
		/// <param name="sender">イベントソース。</param>
		/// <param name="e">イベントデータ。</param>
		void ContextMenuCaver_Tapped(object sender, System.EventArgs e)
		{
			var viewModel = BindingContext as MainPageViewModel;
			if (viewModel is object)
			{
				viewModel.IsVisibleContextMenu = false;
			}
		}

		/// <summary>
		/// ダイアログ背景タップ時のイベントハンドラです。
		/// </summary>
		/// <param name="sender">イベントソース。</param>
		/// <param name="e">イベントデータ。</param>
		void DialogCaver_Tapped(object sender, System.EventArgs e)
		{
			var viewModel = BindingContext as MainPageViewModel;
			// A cancellable sub dialog takes precedence, so a tap closes only the sub dialog and
			// leaves the main dialog open.
			if (viewModel is object && viewModel.SubDialog is object && viewModel.SubDialog.IsCancelTappedDialogCaver)
			{
				viewModel.CloseSubDialog();
				return;
			}
			if (viewModel is object && viewModel.Dialog is object && viewModel.Dialog.IsCancelTappedDialogCaver)
			{
				viewModel.CloseDialog();
                // Any progress dialog is closed together with the main dialog.
                if(viewModel.ProgressDialog != null)
                {
					viewModel.CloseProgressDialog();
				}
			}
		}

		/// <summary>
		/// パネル展開ボタンクリック時のイベントハンドラです。
		/// </summary>
		/// <param name="sender">イベントソース。</param>
		/// <param name="e">イベントデータ。</param>
		void ExpandPanelButton_Clicked(object sender, System.EventArgs e)
        {
			try
			{
				// With an offset of 200, expanding lifts the button by 200 while the panel slides
				// from 200 to 0 over 300 ms, so both move together.
				mIsExpand = !mIsExpand;
				if (mIsExpand)
				{
					(sender as Control.DwButton).RotateTo(135, 300);
					(sender as Control.DwButton).TranslateTo(0, mPanelTranslationY * -1, 300);
					PanelArea.TranslateTo(0, 0, 300);
				}
				else
				{
					(sender as Control.DwButton).RotateTo(0, 300);
					(sender as Control.DwButton).TranslateTo(0, 0, 300);
					PanelArea.TranslateTo(0, mPanelTranslationY, 300);
				}
				(this.BindingContext as MainPageViewModel).PalenUpDown(mIsExpand);
			}
			catch(System.Exception ex)
			{
				DriveWizard.Utils.LogUtil.e(nameof(ExpandPanelButton_Clicked), ex.Message, ex);
			}
		}

		/// <summary>
		/// ダイアログスクロールビューのサイズ変更時のイベントハンドラです。
		/// </summary>
		/// <param name="sender">イベントソース。</param>
		/// <param name="e">イベントデータ。</param>
		void ScrollView_SizeChanged(object sender, System.EventArgs e)
		{
			var scrollView = sender as ScrollView;
			var viewModel = this.GetViewModel() as MainPageViewModel;
			// Sizes of -1 are skipped, because layout has not yet run.
			if (scrollView is object && viewModel is object && viewModel.Dialog is object && -1 < scrollView.Height && -1 < scrollView .Width)
			{
				// A dialog taller than the page is capped at 90% of the page height (800 gives
				// 720) so it scrolls; otherwise -1 restores automatic height.
				if (viewModel.PageHeight < viewModel.Dialog.Height)
				{
					scrollView.HeightRequest = viewModel.PageHeight * 0.9f;
				}
				else
				{
					scrollView.HeightRequest = -1;
				}
			}
		}

		/// <summary>
		/// パネルサイズ変更時に発生するイベントハンドラです。
		/// </summary>
		/// <param name="sender">イベントソース。</param>
		/// <param name="e">イベントデータ。</param>
		void PanelSizeChange(object sender, System.EventArgs e)
        {
			var screen = DependencyService.Get<IScreen>();
			// The margin filler is shown only when the screen reports a non-safe-area height,
			// matching the panel's size and collapsed offset.
			if (screen.GetNonSafeAreaHeight() > 0)
			{
				this.PanelMargin.IsVisible = true;
				var area = sender as ContentView;
				this.PanelMargin.WidthRequest = area.Width;
				this.PanelMargin.HeightRequest = area.Height;
				this.PanelMargin.TranslationY = mPanelTranslationY;
			}
			else
			{
				this.PanelMargin.IsVisible = false;
			}
			// Unsubscribing keeps the filler from being resized on every later panel size change.
			this.PanelArea.SizeChanged -= PanelSizeChange;
		}
	}
}
