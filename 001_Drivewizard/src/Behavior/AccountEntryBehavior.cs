/*
 * Restricts typing in an attached Xamarin.Forms Entry: on each change that does not shorten the
 * text, the previous text is put back if the new text exceeds 60 characters, or if the characters
 * new to it include whitespace or anything outside printable ASCII. The TextChanged handler is
 * added on attach and removed on detach.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DriveWizard.Utils;
using Xamarin.Forms;

namespace DriveWizard.Behavior
{
	public class AccountEntryBehavior : Behavior<Entry>
	{
		public static readonly string logTag = typeof(AccountEntryBehavior).Name;
		/// <summary>
		/// Longest text kept; any change that would go past it is undone as a whole.
		/// </summary>
		private int maxLength = 60;
		protected override void OnAttachedTo( Entry bindable )
		{
			bindable.TextChanged += OnTextChanged;
		}

		protected override void OnDetachingFrom( Entry bindable )
		{
			bindable.TextChanged -= OnTextChanged;
		}

		private void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				// Deletions are let through unchecked; null old text counts as empty.
				string oldText = e.OldTextValue ?? string.Empty;
				if(( e.NewTextValue == null ) || ( e.NewTextValue.Length < oldText.Length ))
				{
					return;
				}

				var entry = sender as Entry;

				if( maxLength < e.NewTextValue.Length )
				{
					// Assigning Text raises TextChanged again; that nested call sees shorter text
					// and returns at the deletion check.
					entry.Text = e.OldTextValue;
					return;
				}

				// Takes every character of the new text not found anywhere in the old text; a
				// typed character already present is not checked.
				string newText = new string( e.NewTextValue.ToCharArray()
					.Where( ( x ) => !oldText.Contains( x.ToString() ) ).ToArray() );
				if( newText.Length != 0 )
				{
					string value = newText;
					// Example: old "ab", new "ab é": newText is " é", which contains whitespace,
					// so Text goes back to "ab".
					if( value.Any( char.IsWhiteSpace ) || !CheckNewTextValue( value ) )
					{
						entry.Text = e.OldTextValue == null ? string.Empty : e.OldTextValue;
						return;
					}
				}
			}
			catch( Exception ex )
			{
				LogUtil.e( logTag, "OnTextChanged() Exception", ex );
			}
		}

		private bool CheckNewTextValue( string value )
		{
			List<string> allowedDifferenceText = new List<string>
			{
				string.Empty
			};
			return Regex.IsMatch( value, "^[ -~]+$" ) || allowedDifferenceText.Contains( value );
		}
	}
}
