/*
 * Holds one menu entry for data binding. Title, Description and Icon go through Prism's
 * SetProperty, which raises PropertyChanged only when the new value differs. Id is a plain
 * property that raises no notification.
 */
using Prism.Mvvm;

namespace DriveWizard.UI.Fragment.Basic
{
    /// <summary>
    /// メニューアイテム
    /// </summary>
    public class MenuItem : BindableBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public string Id { get; set; }

        private string title;
        /// <summary>
        /// タイトル
        /// </summary>
        public string Title
        {
            get => title;
            // Assigning a string equal to the current one leaves title unchanged and raises no
            // event.
            set => SetProperty(ref title, value);
        }

        private string description;
        /// <summary>
        /// 説明
        /// </summary>
        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        private string icon;
        /// <summary>
        /// アイコン
        /// </summary>
        public string Icon
        {
            get => icon;
            set => SetProperty(ref icon, value);
        }
    }
}
