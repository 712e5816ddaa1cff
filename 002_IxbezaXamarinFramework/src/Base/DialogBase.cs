/*
 * Base view for dialogs. It exposes three bindable properties: FullSize (default false),
 * WidthOffset (default 0.9f) and IsCancelTappedDialogCaver (default true). Its view model is the
 * DialogViewModelBase found in BindingContext, and Dispose disposes it when present.
 */
using System;
using Xamarin.Forms;

namespace Ixbeza.Xamarin.Framework.Base
{
    /// <summary>
    /// ダイアログベース 
    /// </summary>
    public class DialogBase : ContentView, IDisposable
    {
        /// <summary>
        /// Created as attached properties, so they can also be set on other bindable objects. The
        /// instance properties below read and write them on this dialog only.
        /// </summary>
        public static readonly BindableProperty FullSizeProperty =
            BindableProperty.CreateAttached("FullSize",
                typeof(bool),
                typeof(DialogBase),
                false);
        public static readonly BindableProperty WidthOffsetProperty =
            BindableProperty.CreateAttached("WidthOffset",
                typeof(float),
                typeof(DialogBase),
                0.9f);
        public bool FullSize
        {
            get
            {
                return (bool)GetValue(FullSizeProperty);
            }
            set
            {
                SetValue(FullSizeProperty, value);
            }
        }

        public float WidthOffset
        {
            get
            {
                return (float)GetValue(WidthOffsetProperty);
            }
            set
            {
                SetValue(WidthOffsetProperty, value);
            }
        }
        public static readonly BindableProperty IsCancelTappedDialogCaverProperty =
            BindableProperty.CreateAttached("IsCancelTappedDialogCaver",
                typeof(bool),
                typeof(DialogBase),
                true);
        public bool IsCancelTappedDialogCaver
        {
            get
            {
                return (bool)GetValue(IsCancelTappedDialogCaverProperty);
            }
            set
            {
                SetValue(IsCancelTappedDialogCaverProperty, value);
            }
        }

        public DialogViewModelBase GetViewModel() => BindingContext as DialogViewModelBase;

        /// <summary>
        /// 画面回転時発火イベント 
        /// </summary>
        public virtual void OnLotate(double width, double height)
        {
        }

        public void Dispose()
        {
            // Uses the null-conditional operator, so a dialog whose BindingContext is not a
            // DialogViewModelBase disposes nothing.
            GetViewModel()?.Dispose();
        }
    }
}
