/*
 * Base content view that fills its container and hands lifecycle events to the
 * ContentViewModelBase in its BindingContext. Each size allocation calls the view model's
 * OnLoaded, and Dispose disposes that view model.
 */
using System;
using Xamarin.Forms;

namespace Ixbeza.Xamarin.Framework.Base
{
    public class ContentBase : ContentView, IDisposable
    {
        /// <summary>
        /// 破棄しないかのフラグ
        /// </summary>
        public bool IsNoneDispose { get; set; }

        public ContentBase() 
        {
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.VerticalOptions = LayoutOptions.FillAndExpand;
        }

        /// <summary>
        /// サイズアロケート 
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // This runs on every size allocation, not only the first, so OnLoaded can run many
            // times, for example after each resize. Nothing is called when BindingContext is not a
            // ContentViewModelBase.
            GetViewModel()?.OnLoaded();
        }

        /// <summary>
        /// ViewModelを取得 
        /// </summary>
        public ContentViewModelBase GetViewModel() => BindingContext as ContentViewModelBase;

        /// <summary>
        /// メッセージ受け取り 
        /// </summary>
        public virtual void ReciveMessage(object message)
        {

        }

        public void Dispose()
        {
            GetViewModel().Dispose();
        }
    }
}
