/*
 * Plain data for one flick menu row. It holds texts, colours and icons as strings, layout values
 * as GridLength and Thickness, and whether the cell can be selected; no property raises change
 * notification.
 */
using Xamarin.Forms;

namespace Ixbeza.Xamarin.Framework.Base
{
    public class FlickMenuItemBase
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string TitleColor { get; set; }
        public string Icon { get; set; }
        public string ArrowIcon { get; set; }
        public GridLength ArrowWidth { get; set; }
        public string BackgroundColor { get; set; }
        /// <summary>
        /// Cellに囲まれるMargin 上下左右
        /// </summary>
        public Thickness MenuMargin { get; set; }

        /// <summary>
        /// メニューが選択出来る状態かどうか。 
        /// </summary>
        public bool IsEnabledMenuCell { get; set; }

    }
}
