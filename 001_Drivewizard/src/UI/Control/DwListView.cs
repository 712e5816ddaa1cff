/*
 * Extends ListView with one bindable flag, IsEnableScroll, which defaults to true, so scrolling
 * counts as allowed unless it is set to false.
 */
using Xamarin.Forms;

namespace DriveWizard.UI.Control
{
    public class DwListView : ListView
    {
        /// <summary>
        /// IsEnableScroll
        /// スクロールできるかどうか確認用プロパティ
        /// </summary>
        public static readonly BindableProperty IsEnableScrollProperty = BindableProperty.Create(nameof(IsEnableScroll), typeof(bool), typeof(DwListView), true, BindingMode.OneWay);
        /// <summary>
        /// One-way by default; the list itself never reads this value.
        /// </summary>
        public bool IsEnableScroll
        {
            get { return (bool)GetValue(IsEnableScrollProperty); }
            set { SetValue(IsEnableScrollProperty, value); }
        }
    }
}
