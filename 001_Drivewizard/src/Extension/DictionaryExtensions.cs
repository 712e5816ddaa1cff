/*
 * Adds two extension methods to IDictionary. AddRange inserts pairs one at a time. GetData looks
 * up a string key as given, then in lower case, then in upper case, and for two-character codes or
 * five-character codes with a hyphen it also tries the two mixed-case spellings of the first two
 * characters. GetData works only when TKey is string, because it casts the key through object.
 */
using System.Collections.Generic;

namespace DriveWizard.Extension
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Dictionaryの拡張メソッド
        /// Dictionary同士を結合する
        /// </summary>
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> source, IEnumerable<KeyValuePair<TKey, TValue>> addPairs)
        {
            foreach (KeyValuePair<TKey, TValue> pair in addPairs)
            {
                // Add throws on a key that already exists, and the pairs inserted before the
                // duplicate stay in the dictionary.
                source.Add(pair);
            }
        }

        /// <summary>
        /// Dictionaryの拡張メソッド
        /// 指定したkey文字列に対応する値を返す
        /// 無い場合、該当値の大文字小文字を入れ替えてもう一度取得する
        /// また、2桁コードの場合、1桁目だけ大文字と反対で取得する
        /// </summary>
        public static TValue GetData<TKey, TValue>(this IDictionary<TKey, TValue> source, string key)
        {
            TValue result;
            // The cast through object throws InvalidCastException when TKey is not string.
            TKey fkey = (TKey)(object)key; // default
            // The lookups stop at the first hit. For a dictionary holding "Ab" and the key "aB",
            // the tries are "aB", "ab", "AB", then "Ab", which matches.
            if (!source.TryGetValue(fkey, out result))
            {
                TKey rkey = (TKey)(object)key.ToLower(); // reverse1
                if (!source.TryGetValue(rkey, out result))
                {
                    TKey rkey2 = (TKey)(object)key.ToUpper(); // reverse2
                    if (!source.TryGetValue(rkey2, out result))
                    {
                        TKey rkey3;
                        // Keys of any other length, or five-character keys without a hyphen after
                        // the first character, stop after the three tries above.
                        if (key.Length == 2)
                        {
                            // 2桁コードの場合の処理
                            // 例：No.14の品名が Posicon-mini.^^ではなく Posicon-Mini.^^となっているチップがある。そのため、取得するkeyを置き換えて取得する。
                            rkey3 = (TKey)(object)(key.Substring(0, 1).ToUpper() + key.Substring(1, 1).ToLower()); // reverse1
                            if (!source.TryGetValue(rkey3, out result))
                            {
                                rkey3 = (TKey)(object)(key.Substring(0, 1).ToLower() + key.Substring(1, 1).ToUpper());
                                source.TryGetValue(rkey3, out result);
                            }
                        }
                        else if (key.Length == 5 && key.IndexOf('-') > 0)
                        {
                            // 2桁コード+型式コードの場合の処理
                            string basePre = key.Substring(0, 2); // 2桁コード
                            string basePost = key.Substring(2, 3); // 型式コード
                            rkey3 = (TKey)(object)(basePre.Substring(0, 1).ToUpper() + basePre.Substring(1, 1).ToLower() + basePost); // reverse1
                            if (!source.TryGetValue(rkey3, out result))
                            {
                                rkey3 = (TKey)(object)(basePre.Substring(0, 1).ToLower() + basePre.Substring(1, 1).ToUpper() + basePost);
                                source.TryGetValue(rkey3, out result);
                            };
                        }
                    }
                }
            }

            // When nothing matched, result holds default(TValue), which is null for reference
            // types, because a failed TryGetValue sets its out value to the default.
            return result;
        }
    }
}
