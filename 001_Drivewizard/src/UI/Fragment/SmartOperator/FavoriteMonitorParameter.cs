/*
 * Screen content that, once its XAML is built, asks its view model to reload current data whenever
 * the layout is recalculated.
 */
using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DriveWizard.UI.Control;
using DriveWizard.UI.Effect;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    /// <summary>
    /// お気に入りモニタパラメータ画面
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoriteMonitorParameter : ContentBase
    {
        /// <summary>
        /// FavoriteMonitorParameterクラスのインスタンスを初期化します
        /// </summary>
        public FavoriteMonitorParameter()
        {
            //画面初期化
            this.InitializeComponent();

            // LayoutChanged can fire several times, so Loaded runs on every relayout; this relies
            // on GetViewModel returning a FavoriteMonitorParameterViewModel.
            this.LayoutChanged += (sender, e) => {
                // 動的レイアウトされた際に最新情報に更新する。
                (this.GetViewModel() as FavoriteMonitorParameterViewModel).Loaded();
            };
        }
    }
}
