/*
 * Limits a DwEditor to one line of at most 100 characters: a newline closes the keyboard and is
 * undone, shrinking edits are let through, and growth past the limit is reverted.
 */
using DriveWizard.UI.Control;
using DriveWizard.Utils;
using System;
using Xamarin.Forms;

namespace DriveWizard.Behavior
{
    public class NoteEditorBehavior : Xamarin.Forms.Behavior<Editor>
    {
        public static readonly string logTag = typeof(NoteEditorBehavior).Name;
        private readonly int mMaxLength = 100;

        protected override void OnAttachedTo(Editor bindable)
        {
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Editor bindable)
        {
            bindable.TextChanged -= OnTextChanged;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var dwEditor = sender as DwEditor;
                // Any newline, typed or pasted, closes the keyboard and reverts the whole edit to
                // the old text.
                if (!string.IsNullOrEmpty(e.NewTextValue) &&  e.NewTextValue.Contains("\n"))
                {
                    dwEditor.CloseKeyboard();
                    dwEditor.Text = e.OldTextValue;
                }
                else if (e.OldTextValue == null || e.NewTextValue.Length < e.OldTextValue.Length)
                {
                    return;
                }
                else if (mMaxLength < e.NewTextValue.Length)
                {
                    dwEditor.Text = e.OldTextValue;
                }
            }
            catch (Exception ex)
            {
                LogUtil.e(logTag, "OnTextChanged() Exception", ex);
            }
        }
    }
}
