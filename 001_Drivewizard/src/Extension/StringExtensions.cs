/*
 * String extension helpers. They compare case-insensitively, turn blank strings into null, test
 * for null or empty, wrap text taken from XML in platform-specific HTML, and replace escaped
 * superscript markup with Unicode characters. ParseXmlText walks parseDict in insertion order, and
 * the escape entries must stay ahead of the superscript entries for the chained replacement to
 * work.
 */
using System;
using System.Collections.Generic;
using StringUtils = System.String;
using System.Text;
using Xamarin.Forms;

namespace DriveWizard.Extension
{
    /// <summary>
    /// 文字列用拡張メソッド
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// テキスト変換リストディクショナリ
        /// </summary>
        private readonly static Dictionary<string, string> parseDict = new Dictionary<string, string>()
        {
            {"&lt;sup&gt;", "<sup>" },
            {"&lt;/sup&gt;", "</sup>"},
            {"<sup>-1</sup>", "\u207B\u00B9" }, // ⁻¹ U+207B, ¹ U+00B9
            {"<sup>2</sup>", "\u00B2" }
        };

        /// <summary>
        /// 文字列の大文字小文字を無視して等価比較する。
        /// </summary>
        /// <param name="baseStr">比較元文字列。</param>
        /// <param name="targetStr">比較先文字列。</param>
        /// <returns>[True]文字列が等価である。[False]文字列が等価でない。</returns>
        public static bool EqualsIgnoreCase(this String baseStr, String targetStr)
        {
            Boolean result = false;
            // String.Compare with ignoreCase uses the current culture. A null sorts before any
            // string and two nulls compare as 0, so calling this on null with a null argument
            // returns true.
            int intStatus = String.Compare(baseStr, targetStr, true);   // 大文字小文字を無視
            if (intStatus == 0)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 文字列をnullチェックし、入っていれば引数の文字列そのまま、nullなら空文字でnullとして扱えない文字列を返却する。
        /// </summary>
        /// <param name="str">引数の文字列。</param>
        /// <returns>引数の文字列もしくはnullとして扱えない文字列。</returns>
        public static String ParseNullString(this String str)
        {
            // Null, empty and whitespace-only input such as "  " all give null, and any other
            // string comes back as it is.
            String parseStr = null;

            if (!StringUtils.IsNullOrWhiteSpace(str))
            {
                parseStr = str;
            }
            return parseStr;
        }

        /// <summary>
        /// 指定文字列nullか空文字判定
        /// </summary>
        /// <param name="value">対象文字列</param>
        /// <returns>true(null or 空文字)/false(not null or not 空文字)</returns>
        public static bool IsEmpty(this string value)
        {
            bool result = false;

            // Whitespace-only strings are not empty here, unlike in ParseNullString, so "  "
            // returns false.
            if (value == null || String.Empty.Equals(value))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 指定文字列not nullか空文字判定
        /// </summary>
        /// <param name="value">対象文字列</param>
        /// <returns>true(not null or not 空文字)/false(null or 空文字)</returns>
        public static bool IsNotEmpty(this string value)
        {
            return !IsEmpty(value);
        }

        /// <summary>
        /// 文字列にHtmlを付与する
        /// xmlからもってきたテキストに改行タグが入っているので、改行タグ<br>を扱えるように変更する
        /// </summary>
        public static string MakeHtmlText(this String text)
        {
            string ContentType = "text/html";
            string Charset = "UTF-8";
            string FontFamily = "\"SF-UI\", sans-serif";
            string Color = "#323232";
            int FontSize = 15;
            StringBuilder htmlTexts = new StringBuilder();

            // iOS gets a full HTML document with a styled body. Android gets only a font color
            // wrapper. On any other platform the builder stays empty and an empty string is
            // returned.
            if (Device.RuntimePlatform == Device.iOS)
            {
                htmlTexts.Append("<html>");
                htmlTexts.Append("<head>");
                htmlTexts.Append("<meta http-equiv=\"Content-Type\" content=\"" + ContentType + "; charset = " + Charset + "\">");
                // With the values above, the rule reads "font-size:15px" and uses the SF-UI family
                // with a sans-serif fallback.
                htmlTexts.Append("<style type=\"text/css\">body {font-family:" + FontFamily + "; color:" + Color + "; font-size:" + FontSize + "px}</style>");
                htmlTexts.Append("</head>");
                htmlTexts.Append("<body>");
                htmlTexts.Append(text);
                htmlTexts.Append("</body>");
                htmlTexts.Append("</html>");
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                // On Android only the color is applied, and the font family and size above are not
                // used.
                htmlTexts.Append(string.Format("<font color=\"" + Color + "\">"));
                htmlTexts.Append(text);
                htmlTexts.Append("</font>");
            }
            return htmlTexts.ToString();
        }

        /// <summary>
        /// Xmlからもってきたテキストの内容を必要に応じて変換する
        /// </summary>
        public static string ParseXmlText(this String text)
        {
            String returnStr = text;

            // Null or empty input is returned as it is, so a null stays null.
            if (text.IsNotEmpty())
            {
                // Entries apply in enumeration order. The escaped tags must turn into real tags
                // before the superscript entries can match, e.g. "m&lt;sup&gt;2&lt;/sup&gt;"
                // becomes "m<sup>2</sup>" and then "m²".
                foreach (var keyValue in parseDict)
                {
                    // Replace changes every occurrence of the key, and a later entry sees the text
                    // already changed by earlier ones.
                    if (returnStr.Contains(keyValue.Key))
                    {
                        returnStr = returnStr.Replace(keyValue.Key, keyValue.Value);
                    }
                }
            }
            return returnStr;
        }
    }
}
