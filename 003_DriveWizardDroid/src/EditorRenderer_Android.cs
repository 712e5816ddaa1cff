/*
 * Sets up DwEditor's native text box as multi-line text, focuses it and selects all of its text
 * when it is attached, and clears the native focus whenever a DwEditor sends the
 * "RendererCloseKeyboard" message.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using DriveWizard.UI.Control;

[assembly: ExportRenderer(typeof(DwEditor), typeof(DriveWizard.Droid.EditorRenderer_Android))]

namespace DriveWizard.Droid
{
    /// <summary>
    /// DwEditorレンダラー(Android)
    /// </summary>
    class EditorRenderer_Android : OrgRenderer.OrgEditorRenderer_Android
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="context">コンテキスト</param>
        public EditorRenderer_Android(Android.Content.Context context) : base(context)
        {
        }

        /// <summary>
        /// 生成時の処理
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            var view = Element as DwEditor;
            // Returns before any setup when there is no native control or the element is not a
            // DwEditor.
            if (Control == null || view == null)
                return;

            // Assigning InputType outright drops any flags the base renderer set, so the
            // multi-line flag is given with it.
            Control.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagMultiLine;
            // Focusing first and then selecting everything makes the existing text start out
            // selected, so the first keystroke replaces it.
            view.Focus();
            Control.SelectAll();
            MessagingCenter.Subscribe<DwEditor>(this, "RendererCloseKeyboard", (sender) => 
                                                                                               { 
                                                                                                   CloseKeyboard(); 
                                                                                               });
        }

        /// <summary>
        /// キーボードを閉じます。
        /// </summary>
        private void CloseKeyboard()
        {
            if (Control != null)
            {
                // Closes the keyboard by clearing focus from the native field, and does nothing
                // once the control is gone.
                Control.ClearFocus();
            }
        }
    }
}
