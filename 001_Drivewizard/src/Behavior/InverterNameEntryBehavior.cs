/*
 * Keeps an Entry's text to ASCII characters and at most MaxLength characters by undoing any text
 * change that breaks either rule and putting the previous text back.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using DriveWizard.Utils;
using Xamarin.Forms;

namespace DriveWizard.Behavior
{
    public class InverterNameEntryBehavior : Behavior<Entry>
    {
        public static readonly string logTag = typeof(InverterNameEntryBehavior).Name;

        public int MaxLength { get; set; } = 15;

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
                var ctrl = sender as Entry;
                // Each character is tested alone, so one non-ASCII character anywhere rejects the
                // whole edit; for example, typing é after AB restores AB.
                if (!string.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.ToCharArray().Any(x => !this.CheckNewTextValue(x.ToString())))
                {
                    ctrl.Text = e.OldTextValue;
                }
                else if (MaxLength < e.NewTextValue.Length)
                {
                    ctrl.Text = e.OldTextValue;
                }
            }
            catch (Exception ex)
            {
                LogUtil.e(logTag, "OnTextChanged() Exception", ex);
            }
        }

        /// <summary>
        /// 文字列にASCII文字が含まれるかどうか確認を行います。
        /// </summary>
        /// <param name="value">文字列</param>
        /// <returns>True:入力可能 / False:入力不能</returns>
        private bool CheckNewTextValue(string value)
        {
            return Regex.IsMatch(value, @"[\x00-\x7F]");
        }
    }
}
