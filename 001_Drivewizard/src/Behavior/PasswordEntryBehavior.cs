/*
 * Restricts a password Entry to at most MaxLength characters drawn from ASCII letters, digits and
 * a fixed symbol list, and reverts any edit that adds something else. Deletions pass unchecked,
 * and only characters not already present in the old text are tested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DriveWizard.Utils;
using Xamarin.Forms;

namespace DriveWizard.Behavior
{
    public class PasswordEntryBehavior : Behavior<Entry>
    {
        public static readonly string logTag = typeof(PasswordEntryBehavior).Name;

        public int MaxLength { get; set; } = 16;

        protected override void OnAttachedTo(Entry bindable)
        {
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // With no old text, the edit returns only when the new text is also null;
                // otherwise any shorter new text counts as a deletion and is allowed.
                if (e.OldTextValue == null ? e.NewTextValue == null : e.NewTextValue.Length < e.OldTextValue.Length)
                {
                    return;
                }

                var ctrl = sender as Entry;
                if (MaxLength < e.NewTextValue.Length)
                {
                    ctrl.Text = e.OldTextValue;
                    return;
                }

                var oldText = e.OldTextValue ?? string.Empty;
                // Characters already found anywhere in the old text are skipped: old ab and new
                // aba give no new character, so the edit stands unchecked.
                var newText = e.NewTextValue.ToCharArray().Where(x => !oldText.Contains(x.ToString())).FirstOrDefault();
                if (newText != default(char))
                {
					var value = newText.ToString();
					// Whitespace is refused before the allow-list test. Every new character is
					// tested on its own, so the regex and list match one character.
					if(string.IsNullOrWhiteSpace(value) || e.NewTextValue.ToCharArray().Where(x => !oldText.Contains(x.ToString())).Select(x => x.ToString()).Any(v => string.IsNullOrWhiteSpace(v) || !this.CheckNewTextValue(v))) 
					{
						ctrl.Text = e.OldTextValue == null ? string.Empty : e.OldTextValue;
					}
                }
            }
            catch (Exception ex)
            {
                LogUtil.e(logTag, "OnTextChanged() Exception", ex);
            }
        }

        /// <summary>
        /// 文字列がAlphabet[a-zA-Z],数字[0-9]、記号(_,$,#,-,.,~,:,/,?,[,],@,!,&,',)かどうか確認を行います。
        /// </summary>
        /// <param name="value">文字列</param>
        /// <returns>True:入力可能 / False:入力不能</returns>
        private bool CheckNewTextValue(string value)
        {
            // A one-character value passes if the regex sees a single ASCII letter or digit, or if
            // it equals one of these fifteen symbols exactly; for example, $ passes and a space
            // fails.
            var extendText = new List<string> { "_", "$", "#", "-", ".", "~", ":", "/", "?", "[", "]", "@", "!", "&", "'" };
            return Regex.IsMatch(value, @"^[0-9a-zA-Z]+$") || extendText.Contains(value);
        }
    }
}
