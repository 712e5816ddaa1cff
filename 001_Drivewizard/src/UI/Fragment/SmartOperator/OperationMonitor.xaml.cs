/*
 * Code-behind for a compiled XAML monitor view that calls its view model's Loaded each time the
 * layout changes, and on Android wider than 180 units squeezes the carousel to 55 units high with
 * 90-unit margins on each side, e.g. width 400 gives x 90, width 220.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperationMonitor : ContentBase
    {
        #region クラス生成・破棄

        /// <summary>
        /// OperationMonitorクラスのコンストラクタです。
        /// </summary>
        public OperationMonitor()
        {
            // This creates myCarouselView, which OnSizeAllocated lays out, so it must run before
            // any sizing happens.
            this.InitializeComponent();

            // ContentPageがレイアウトされた際に起動するイベントを登録
            LayoutChanged += (sender, e) =>
            {
                (GetViewModel() as OperationMonitorViewModel).Loaded();
            };
        }

        #endregion

        /// <summary>
        /// 画面の描画開始処理
        /// </summary>
        /// <param name="width">ビュー幅</param>
        /// <param name="height">ビュー高さ</param>
        protected override void OnSizeAllocated(double width, double height)
        {
            // UI共通対応：Androidのとき、レイアウト崩れを回避する為カルーセルのサイズを調整する
            if (Device.RuntimePlatform == Device.Android && width > 180d) myCarouselView.Layout(new Rectangle(90d, 0d, (width - 180d), 55d));

            // 参照先で表示開始処理を実施
            base.OnSizeAllocated(width, height);
        }
    }
}
