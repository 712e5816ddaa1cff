// Stands for android.text (Mono.Android) as 003's renderers use it, and java.lang.CharSequence: Html.FromHtml
// gives the text the HTML shows (tags dropped, line breaks and paragraphs kept as the legacy mode keeps them,
// entities decoded); styles are not kept, as nothing draws here.
using System;
using System.Net;
using System.Text.RegularExpressions;

namespace Java.Lang
{
    public interface ICharSequence
    {
    }
}

namespace Android.Text
{
    public static class TextUtils
    {
        public enum TruncateAt
        {
            Start,
            Middle,
            End,
            Marquee,
        }
    }

    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        TextFlagMultiLine = 0x20000,
    }

    public enum FromHtmlOptions
    {
        ModeLegacy = 0,
    }

    public interface ISpanned : Java.Lang.ICharSequence
    {
    }

    public class SpannedString : Java.Lang.Object, ISpanned
    {
        private readonly string text;

        public SpannedString(string text)
        {
            this.text = text;
        }

        public override string ToString() => text;
    }

    public static class Html
    {
        public static ISpanned FromHtml(string source, FromHtmlOptions flags)
        {
            string text = Regex.Replace(source, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</p\s*>", "\n\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", string.Empty);
            return new SpannedString(WebUtility.HtmlDecode(text));
        }

        public static ISpanned FromHtml(string source) => FromHtml(source, FromHtmlOptions.ModeLegacy);
    }
}
