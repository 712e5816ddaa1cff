/*
 * Converts text to and from Base64 through UTF-8 bytes, so Decode(Encode(s)) returns s.
 */
using System;
using System.Text;

namespace DriveWizard.Utils {
    public class Base64Util {

        /// <summary>
        /// Base64エンコードした文字列を取得.
        /// </summary>
        /// <param name="val">エンコード前の文字列</param>
        /// <returns>エンコード後の文字列</returns>
        public static string Encode(string val) {
            string result;
            // For example, "abc" becomes the bytes hex 61 62 63 and then "YWJj". A null val throws
            // from GetBytes.
            byte[] bytes = Encoding.UTF8.GetBytes(val);
            result = Convert.ToBase64String(bytes);
            return result;
        }

        /// <summary>
        /// Base64デコードした文字列を取得.
        /// </summary>
        /// <param name="val">エンコード後の文字列</param>
        /// <returns>デコードした文字列</returns>
        public static string Decode(string val) {    
            // Input that is not valid Base64 makes FromBase64String throw FormatException, and
            // nothing here catches it.
            byte[] bytes = Convert.FromBase64String(val);
            return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        }
    }
}
