/*
 * Adds a List extension that finds which spelling of a string key the list contains, trying the
 * same order as the dictionary GetData: as given, lower case, upper case, then mixed-case forms
 * for two-character codes and five-character hyphenated codes. It returns the spelling found, not
 * a list element. The cast through object works only when T is string.
 */
using System.Collections.Generic;

namespace DriveWizard.Extension
{
    public static class ListExtensions
    {
        /// <summary>
        /// Listの拡張メソッド
        /// 指定した文字列に対応するListの値を返す
        /// 無い場合、該当値の大文字小文字を入れ替えてもう一度取得する
        /// また、2桁コードの場合、1桁目だけ大文字と反対で取得する
        /// </summary>
        public static string GetData<T>(this List<T> list, string key)
        {
            string result = string.Empty;

            // The cast throws InvalidCastException when T is not string.
            T fkey = (T)(object)key; // default
            bool containsDefault = list.Contains(fkey);
            // result is overwritten before each Contains check, so it always holds the last
            // spelling tried until a later check overrides it.
            result = fkey.ToString();
            if (!containsDefault)
            {
                T rkey = (T)(object)key.ToLower(); // reverse1
                bool containsLower = list.Contains(rkey);
                result = rkey.ToString();
                if (!containsLower)
                {
                    T rkey2 = (T)(object)key.ToUpper(); // reverse2
                    bool containsUpper = list.Contains(rkey2);
                    result = rkey2.ToString();
                    // When all three tries miss and the key is neither two characters nor a
                    // five-character hyphenated code, the upper-case spelling is returned even
                    // though the list lacks it. For "abc" with no match, the result is "ABC".
                    if (!containsUpper)
                    {
                        T rkey3;
                        if (key.Length == 2)
                        {
                            // 2桁コードの場合の処理
                            // 例：No.14の品名が Posicon-mini.^^ではなく Posicon-Mini.^^となっているチップがある。そのため、取得するkeyを置き換えて取得する。
                            rkey3 = (T)(object)(key.Substring(0, 1).ToUpper() + key.Substring(1, 1).ToLower()); // reverse1
                            // For the list ["Ab"] and the key "aB", the first three tries miss and
                            // this check finds "Ab", which is returned.
                            bool containsMixed = list.Contains(rkey3);
                            result = rkey3.ToString();
                            if (!containsMixed)
                            {
                                rkey3 = (T)(object)(key.Substring(0, 1).ToLower() + key.Substring(1, 1).ToUpper());
                                if (list.Contains(rkey3))
                                {
                                    result = rkey3.ToString();
                                }
                                else
                                {
                                    // An empty string is returned only when all five spellings are
                                    // missing.
                                    result = string.Empty;
                                }
                            }
                        }
                        else if (key.Length == 5 && key.IndexOf('-') > 0)
                        {
                            // 2桁コード+型式コードの場合の処理
                            string basePre = key.Substring(0, 2); // 2桁コード
                            string basePost = key.Substring(2, 3); // 型式コード
                            rkey3 = (T)(object)(basePre.Substring(0, 1).ToUpper() + basePre.Substring(1, 1).ToLower() + basePost); // reverse1
                            // For "aB-12" against ["Ab-12"], this check matches and returns
                            // "Ab-12".
                            bool containsMixed = list.Contains(rkey3);
                            result = rkey3.ToString();
                            if (!containsMixed)
                            {
                                rkey3 = (T)(object)(basePre.Substring(0, 1).ToLower() + basePre.Substring(1, 1).ToUpper() + basePost);
                                if (list.Contains(rkey3))
                                {
                                    result = rkey3.ToString();
                                }
                                else
                                {
                                    result = string.Empty;
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
