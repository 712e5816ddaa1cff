/*
 * Android QR-reading view that, whenever its size is allocated, makes the inner box a square half
 * as wide as the main box.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.Basic
{
    /// <summary>
    /// QR読込のフラグメントクラス(Android用)
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRRead_Droid : Ixbeza.Xamarin.Framework.Base.ContentBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public QRRead_Droid()
        {
            // Builds the XAML-declared elements, including MainBoxView and BoxView, which the size
            // handler below reads and resizes.
            InitializeComponent();
        }

        /// <summary>
        /// 画面サイズが決定した時の処理
        /// </summary>
        /// <param name="width">横幅</param>
        /// <param name="height">縦幅</param>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            //QRReader調整用ボックスの横幅に合わせて、
            //調整範囲を示すボックスの横幅と縦幅を修正する
            BoxView.HeightRequest = MainBoxView.Width / 2;
            // Both sides come from the width alone, so the box stays square; for example, a
            // 300-wide MainBoxView gives a 150 by 150 request.
            BoxView.WidthRequest = MainBoxView.Width / 2;
        }
    }
}
