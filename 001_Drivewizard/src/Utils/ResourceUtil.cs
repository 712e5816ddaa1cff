/*
 * Loads the UI string table for the current language from an embedded strings.xml into a static
 * map, and supplies strings and colours to the rest of the app. Init must run before any GetString
 * call, because the map starts empty and looking up an absent key throws. Init clears the map
 * first, so calling it again replaces every string. The formatting overload fills numbered
 * placeholders in a looked-up string, and GetColor reads a Color from the application's resource
 * dictionary.
 */
using DriveWizard.DependencyServices;
using DriveWizard.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Xamarin.Forms;

namespace DriveWizard.Utils
{
    public static class ResourceUtil
    {
        private const String RESOURCE_ID = "DriveWizard.Resources";

        static readonly string logTag = typeof(ResourceUtil).Name;
       
        /// <summary>
        /// 文字列マップ
        /// </summary>
        static Dictionary<String, String> mResourceMap = new Dictionary<String, String>();
        /// <summary>
        /// 初期化
        /// </summary>
        public static void Init()
        {
            //クリア
            mResourceMap.Clear();

            //各種言語のResourcesFolder名を取得する
            String w_StringFolder = DependencyService
                                        .Get<ILocale>()
                                        .GetCurrentStringFolder();
            //フォルダ配下のstrings.xmlを取得する
            String w_StringFile = string.Format(RESOURCE_ID + "." + w_StringFolder + ".strings.xml");
            // The resource name tried is DriveWizard.Resources.<folder>.strings.xml. Any failure
            // inside this block is rethrown wrapped in an Exception whose message is that resource
            // name. Failures include a missing resource (a null stream makes the StreamReader
            // constructor throw), malformed XML, an element without a name attribute, and a
            // duplicate name. Entries added before the failure stay in the map.
            try
            {
                //assemblyを取得する
                Assembly w_Assembly = typeof(ResourceUtil).GetTypeInfo().Assembly;
                using (Stream w_Stream = w_Assembly.GetManifestResourceStream(w_StringFile))
                {
                    using (StreamReader w_Sr = new StreamReader(w_Stream))
                    {
                        XDocument w_Xdoc = XDocument.Load(w_Stream);
                        //xmlから文字列を取得する
                        foreach (var item in w_Xdoc.Root.Elements())
                        {
                            // Each child of the root element becomes one entry, keyed by its name
                            // attribute.
                            var w_KeyAttribute = item.Attribute("name");
                            // A backslash followed by n becomes a real newline, and then every
                            // double-quote character is dropped. For example, text "Hi" wrapped in
                            // quotes is stored as Hi.
                            var w_Value = item.Value.Replace("\\n", "\n");
                            w_Value = w_Value.Replace("\"", "");
                            // Add throws on a repeated name, which ends the load through the catch
                            // below.
                            mResourceMap.Add(w_KeyAttribute.Value, w_Value);
                        }
                    }
                };
            }
            catch (Exception exception)
            {
                throw new Exception(w_StringFile, exception);
            }
        }
        /// <summary>
        /// リソース文字列取得
        /// </summary>
        /// <param name="resourceName">リソース名</param>
        /// <returns></returns>
        public static String GetString(String resourceName)
        {
            //文字列取得
            String w_ResourceString = mResourceMap.ContainsKey(resourceName) ? mResourceMap[resourceName] : null;
            // A missing key is an error, not a fallback: it throws ArgumentException with
            // parameter name "Text". Every lookup does this until Init has run.
            if (w_ResourceString == null)
            {
                w_ResourceString = resourceName;
                throw new ArgumentException(
                    String.Format("Key '" + resourceName + "' was not found in resources '" + RESOURCE_ID + "'."),
                    "Text");
            }

            return w_ResourceString;
        }

        /// <summary>
        /// For each value i, finds the first "%(i+1)$" in the looked-up string and takes that token
        /// plus the single character after it, such as %1$s or %2$d. Every occurrence of that token
        /// in the result is then replaced with values[i].ToString(). Example: "%1$s of %2$d" with
        /// ("A", 5) gives "A of 5".
        /// </summary>
        public static String GetString(String resourceName, params Object[] values)
        {
            string w_Result = string.Empty;
            String w_SourceFormat = GetString(resourceName);
            w_Result = w_SourceFormat;
            // An unknown resourceName or a null values array throws before the try, so the error
            // reaches the caller.
            int w_Length = values.Length;
            try
            {
                string w_StrPlace;
                string w_StrRet;
                for (int i = 0; i < w_Length; i++)
                {
                    w_StrPlace = "%" + (i + 1).ToString() + "$";

                    int w_Index = w_SourceFormat.IndexOf(w_StrPlace);
                    // A placeholder missing from the string is skipped, and placeholders with no
                    // matching value stay as written.
                    if (w_Index != -1)
                    {
                        // Only one character after $ is consumed, so %1$.2f would have %1$.
                        // replaced and leave 2f in place.
                        w_StrRet = w_SourceFormat.Substring(w_Index, w_StrPlace.Length + 1);

                        w_Result = w_Result.Replace(w_StrRet, values[i].ToString());
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors inside the loop are logged, and the partly filled string is returned
                // instead of an exception. Examples are a null value, or a placeholder at the very
                // end with no character after $.
                LogUtil.e(logTag, "GetString() Exception", exception);
            }

            return w_Result;
        }

        public static Color GetColor(String resourceName)
        {
#pragma warning disable 612
            // The entry must exist in Application.Current.Resources and hold a Color; otherwise
            // the lookup or the cast throws.
            return (Color)Xamarin.Forms.Application.Current.Resources[resourceName];
#pragma warning restore 612
        }
    }
}
