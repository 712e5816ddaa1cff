/*
 * Static helpers for the inverter screens: picking bits out of register values, string checks and
 * padding, formatting numbers by radix, building monitor-number labels and looking up alarm
 * messages. Several helpers read the InverterInformation singleton's database data (the monitor
 * map, the alarm maps and the rated current), so their results depend on what has been loaded
 * there. The formatting helpers share the type codes 0 to 3 defined in NumericalUtils. The
 * list-entry builders all end with the localized colon text followed by eight asterisks. Most
 * failures are absorbed: lookups fall back to empty strings, asterisks or the input unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Component.Database;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Utils;
using Drivewizard.Application;

namespace DriveWizard.Component.Utils
{
    public class SmartOperatorUtil
    {
        static readonly string logTag = typeof(SmartOperatorUtil).Name;

        /// <summary>
        /// Placeholder mark, repeated eight times to fill a name that could not be resolved.
        /// </summary>
        public const string NoDataStringSign = "*";
        /// <summary>
        /// Value text that IsVoidData treats as not set. It is compared exactly, without trimming.
        /// </summary>
        public const string ParameterHyphen = "----";

        /// <summary>
        /// 【未使用】の文字列取得・界値判定用
        /// </summary>
        private const int ConvertUxParamValueMin = 100;

        /// <summary>
        /// Inclusive bounds, 100 to 1599, checked by ConvertUparam. Inside them a monitor name is
        /// looked up; outside them the localized unused text is shown.
        /// </summary>
        private const int ConvertUxParamValueMax = 1599;

        /// <summary>
        /// Custom DateTime format strings suitable for DateUtils.GetFormatDate.
        /// </summary>
        public class DateFormatConstants
        {
            public const string DateFormatYyyymmddhhmmss = "yyyy-MM-dd HH:mm:ss";
            public const string DateFormatYyyymmdd = "yyyyMMdd";
        }

        public class BitUtils
        {
            /// <summary>
            /// ビット値の生成を行う。
            /// </summary>
            /// <returns> ビット値 </returns>
            public static string CreateBitValue(int val, string bitValue)
            {
                // Keeps only the requested bits of the string MemobusUtils.GetBits returns.
                // bitValue lists positions as comma-separated hex numbers counted on the reversed
                // string, so "A" selects index 10 and "10" selects index 16. For example,
                // positions "0,2" pick characters 0 and 2 of the reversed string, and the final
                // reverse puts position 2 first and position 0 last. A position past the end of
                // the string makes Substring throw.
                string result = MemobusUtils.GetBits(val, 16);
                StringBuilder sb = new StringBuilder();
                String[] bitposition = bitValue.Split(',');

                // 逆順にしてから指定位置を取ってこないとbit位置出ない
                char[] cc = result.ToCharArray();
                System.Array.Reverse(cc);
                result = new string(cc);

                if (StringUtils.IsNotEmpty(bitValue))
                {
                    foreach (String position in bitposition)
                    {
                        int posLong = Convert.ToInt32(position, 16);
                        sb.Append(result.Substring(posLong, 1));
                    }
                }
                else
                {
                    // An empty bitValue takes the first eight characters of the reversed string
                    // instead of chosen positions.
                    sb.Append(result.Substring(0, 8));
                }

                // 再度逆順にしないと16進リトルエンディアンでdec変換できない
                char[] array = sb.ToString().ToCharArray();
                System.Array.Reverse(array);
                result = new string(array);

                return result;
            }

            /// <summary>
            /// ビットの位置を分割して、文字列を作成する。
            /// </summary>
            /// <param name="bitList"> ビット情報リスト </param>
            /// <returns> ビットの文字列 </returns>
            public static string CreateParameterBitInfo(ref List<DbPagerParameterModel.Category.SubCategory.Item.BitInfo> bitList)
            {
                // Joins each item's bitPosition with commas in list order, which is the same
                // comma-separated form CreateBitValue splits. A null list yields "0" and an empty
                // list yields an empty string. Values are appended as they stand, without checking
                // or conversion, and the list itself is not changed.
                StringBuilder sb = new StringBuilder();

                if (bitList != null)
                {
                    for (int i = 0; i < bitList.Count; i++)
                    {
                        if (i == 0)
                        {
                            sb.Append(bitList[i].bitPosition);
                        }
                        else
                        {
                            sb.Append(",").Append(bitList[i].bitPosition);
                        }
                    }
                }
                else
                {
                    sb.Append(0);
                }

                return sb.ToString();
            }
        }

        public class StringUtils
        {
            /// <summary>
            ///文字列が空であるかを判断する。
            /// </summary>
            public static bool IsEmpty(string value)
            {
                // Only null and the empty string count as empty. A string of spaces does not.
                bool result = false;
                if (value == null || "".Equals(value))
                {
                    result = true;
                }
                return result;
            }

            /// <summary>
            /// 文字列が空であるかを判断する。</summary>
            /// <param name="value"> 文字列 </param>
            /// <returns> 判定結果。true:文字列が有効 false:文字列が無効 </returns>
            public static bool IsNotEmpty(string value)
            {
                return !IsEmpty(value);
            }

            /// <summary>
            /// 指定した回数だけ文字を繰り返し、新しい文字列を作成する。
            /// </summary>
            /// <returns> 文字を繰り返した文字列 </returns>
            public static string Repeat(string val, int idx)
            {
                StringBuilder sb = new StringBuilder();

                // A count of zero or less never enters the loop and returns an empty string. For
                // example, Repeat("*", 8) gives eight asterisks.
                for (int i = 0; i < idx; i++)
                {
                    sb.Append(val);
                }

                return sb.ToString();
            }

            /// <summary>
            /// 指定した文字列をint型に変換する。
            /// </summary>
            /// <param name="str"> 数値の文字列表現 </param>
            /// <returns>指定した整数値。変換に失敗した場合は-1 </returns>
            public static int ParseInt(string str)
            {
                // Returns -1 for null and for text Convert.ToInt32 cannot read as a decimal
                // number. Only FormatException is caught, so any other exception from the
                // conversion reaches the caller.
                int value = -1;
                if (str != null)
                {
                    try
                    {
                        value = Convert.ToInt32(str);
                    }
                    catch (System.FormatException)
                    {
                        // 何もしない。値を使用者に正確に分からすため
                    }
                }

                return value;
            }

            /// <summary>
            /// Maps empty or whitespace-only text to null and returns any other string unchanged,
            /// without trimming.
            /// </summary>
            public static string ParseNullString(string str)
            {
                string result = null;
                if (!string.IsNullOrWhiteSpace(str))
                {
                    result = str;
                }

                return result;
            }
        }

        /// <summary>
        /// パラメータ情報から算出されるパラメータ情報を返却するクラス
        /// </summary>
        public class ParameterUtils
        {
            /// <summary>
            ///  int値をbooleanに変換する。
            /// </summary>
            public static bool ConvertInt2Boolean(int value)
            {
                // Only zero maps to false. Any other value, negative ones included, maps to true.
                bool result = true;
                if (value == 0)
                {
                    result = false;
                }

                return result;
            }

            /// <summary>
            /// 不設定（設定すべきではないパラメータ）であるかを判定する。
            /// </summary>
            /// <param name="value"> 判定対象の値 </param>
            /// <returns> 判定結果。true:不設定値 false:設定値 </returns>
            public static bool IsVoidData(string value)
            {
                bool result = false;

                // Null, empty and whitespace-only text count as void, and so does the exact hyphen
                // marker. The marker with spaces around it, such as " ---- ", does not.
                if (string.IsNullOrWhiteSpace(value) || value.Trim().Length == 0 || value.Equals(ParameterHyphen))
                {
                    result = true;
                }

                return result;
            }

            /// <summary>
            /// 未選択のリストに渡されるデータを取得する。
            /// </summary>
            public static string NoSelectionData(int @base, int receive)
            {
                // Formats receive using the NumericalUtils type code given in @base, then adds the
                // localized colon and eight asterisks. For example, @base 1 with receive 255 gives
                // "FF", then the colon, then "********". An unknown type code leaves the number
                // part empty.
                return SmartOperatorUtil.NumericalUtils.GetParameterValueFormat(@base, receive) + ResourceUtil.GetString(Strings.colon) + SmartOperatorUtil.StringUtils.Repeat(SmartOperatorUtil.NoDataStringSign, 8);
            }

            /// <summary>
            /// 未選択のリストに渡されるデータを取得する。
            /// </summary>
            public static string NoSelectionData(string receive)
            {
                // Same colon-and-asterisks suffix as the other overloads, with receive used as the
                // text unchanged.
                return receive + ResourceUtil.GetString(Strings.colon) + SmartOperatorUtil.StringUtils.Repeat(SmartOperatorUtil.NoDataStringSign, 8);
            }

            /// <summary>
            /// 未選択のリストに渡されるデータを取得する。
            /// </summary>
            /// <param name="receive"> 表示内容 </param>
            /// <param name="isZeroPadding"> ゼロサプレスの有無 </param>
            /// <param name="digit"> ゼロサプレスの桁数指定 </param>
            /// <returns></returns>
            public static string NoSelectionData(string receive, bool isZeroPadding, int digit)
            {
                string value;
                // PadLeft only widens the text. With digit 3, "7" becomes "007" while "1234" stays
                // as it is. A negative digit makes PadLeft throw.
                if (isZeroPadding)
                {
                    // ゼロサプレス
                    value = receive.PadLeft(digit, '0');
                }
                else
                {
                    value = receive;
                }

                return value + ResourceUtil.GetString(Strings.colon) + SmartOperatorUtil.StringUtils.Repeat(SmartOperatorUtil.NoDataStringSign, 8);
            }
        }

        public class DateUtils
        {
            /// <summary>
            /// 現在日時を取得する。
            /// </summary>
            /// <returns> 現在日時 </returns>
            public static System.DateTime GetCurrentDate()
            {
                // Local time, not UTC.
                return System.DateTime.Now;
            }

            /// <summary>
            /// 現在日時を指定フォーマットで文字列を取得する。
            /// </summary>
            /// <param name="format"> フォーマット(例:yyyyMMdd) </param>
            /// <returns> 文字列 </returns>
            public static string GetFormatDate(string format)
            {
                // format follows the DateTime.ToString standard and custom format rules. Text it
                // cannot use makes ToString throw FormatException.
                return System.DateTime.Now.ToString(format);
            }
        }

    /// <summary>
    /// インバータ数値算出用ユーティリティクラス
    /// </summary>
        public class NumericalUtils
        {
            // 10進数
            private const int memobus_decimal = 0;

            // 16進数
            private const int memobus_hexDecimal = 1;

            // 2進数
            private const int memobus_binaryNumber = 2;

            // 16進数2桁掛ける10進数2桁
            private const int memobus_originalHexDecimal = 3;

            /// <summary>
            /// 指定された数字に該当する文字列を取得する。
            /// 
            /// 数制へ変換できない場合(2進数、10進数、16進数以外)の場合は、空白を返す。
            /// </summary>
            /// <param name="number">２，１０，１６の数値</param>
            /// <returns> 変換された文字列、空白 </returns>
            public static string GetParameterValue(int number, int value)
            {
                // Translates a radix (2, 16 or 10) into the type code GetParameterValueFormat
                // uses. Any other radix keeps -1, which that method answers with an empty string.
                // For example, (16, 255) gives "FF" and (8, 255) gives "".
                int type = -1;

                switch (number)
                {
                    case 2:
                        type = memobus_binaryNumber;
                        break;
                    case 16:
                        type = memobus_hexDecimal;
                        break;
                    case 10:
                        type = memobus_decimal;
                        break;
                    default:
                        break;
                }

                return GetParameterValueFormat(type, value);
            }

            /// <summary>
            /// 指定した値のフォーマットを行う。
            /// </summary>
            /// <param name="type"> フォーマットタイプ </param>
            /// <param name="value"> 対象の値 </param>
            /// <returns> フォーマットされた文字列 </returns>
            public static string GetParameterValueFormat(int type, int value)
            {
                // Stays empty for any type code outside 0 to 3.
                string result = string.Empty;

                switch (type)
                {
                    case memobus_binaryNumber:
                        // For negative values the binary form is the 32-bit two's complement, so
                        // -1 gives thirty-two ones.
                        result = Convert.ToString(value, 2);
                        break;
                    case memobus_decimal:
                        result = value.ToString();
                        break;
                    case memobus_hexDecimal:
                        // {0:X} already yields upper case. Negative values come out as eight hex
                        // digits of two's complement.
                        result = string.Format("{0:X}", value).ToUpper();
                        break;
                    case memobus_originalHexDecimal:
                        // 値を16進4桁にし、上位2桁は16進のまま、下位2桁は10進2桁に変換して
                        // ハイフンで連結したものを表示する
                        string strValue = string.Format("{0:X4}", value);
                        // X4 pads to at least four digits, so the length is exactly 4 only for
                        // values from 0 to 0xFFFF; negative and larger values fall back to
                        // "00-00". For example, 0x0A1F gives "0A1F". The high part "0A" is kept,
                        // the low part 0x1F is read as 31, and the result is "0A-31".
                        if (strValue.Length == 4)
                        {
                            string a = strValue.Substring(0, 2);
                            string c = string.Format("{0:D2}",Convert.ToInt64(strValue.Substring(2, 2), 16));
                            result = a  + "-" + c;
                        }
                        else
                        {
                            result = "00-00";
                        }

                        break;
                    default:
                        break;
                }

                return result;
            }

            /// <summary>
            /// 指定された内容から該当する値を返却する。
            /// </summary>
            /// <param name="type"> 値の種別(2進数、10進数、16進数、32) </param>
            /// <returns> 該当する値 </returns>
            public static int GetParameterValueFormatType(int type)
            {
                // Inverse of GetParameterValue: maps a type code back to its radix. Code 3 also
                // reports 16, because its high part is shown in hex. Unknown codes give -1.
                int result = -1;

                int binaryNumber = 2;
                int hexDecimal = 16;
                int decimalNumber = 10;

                switch (type)
                {
                    case memobus_binaryNumber:
                        result = binaryNumber;
                        break;
                    case memobus_decimal:
                        result = decimalNumber;
                        break;
                    case memobus_hexDecimal:
                    case memobus_originalHexDecimal:
                        result = hexDecimal;
                        break;
                    default:
                        break;
                }

                return result;
            }

            /// <summary>
            /// 未使用定義();
            /// </summary>
            public static string ConvertUparam(string value)
            {
                // モニター名
                string name = StringUtils.Repeat(NoDataStringSign, 8);

                // name表示との間のコロン
                string colon = ResourceUtil.GetString(Strings.colon);

                // Any exception from parsing or lookup, including a null or non-numeric value, is
                // logged and leaves name as eight asterisks. The result is still value, colon and
                // name.
                try
                {
                    int val = int.Parse(value);
                    //「未使用定義値」時モニター名を「未使用」にする
                    if (ConvertUxParamValueMin <= val && ConvertUxParamValueMax >= val)
                    {
                        // Builds a monitor number from the four-digit form: the first two decimal
                        // digits become one hex digit, and the last two stay decimal. For example,
                        // "1205" gives 12 → "C" and "05", so "UC-05"; "305" pads to "0305" and
                        // gives "U3-05". Within 100..1599 the first two digits are at most 15, so
                        // one hex digit is enough.
                        string zeroPaddingValue = value.PadLeft(4, '0');
                        int frontInt = int.Parse(zeroPaddingValue.Substring(0, 2));
                        string behindHex = frontInt.ToString("X1");
                        string behindTen = zeroPaddingValue.Substring(2, 2);
                        string drgtInfo = String.Format("U{0}-{1}", behindHex, behindTen);

                        Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> monitorMap = InverterInformation.GetInstance().GetInverterDbData().GetMonitorParameterMap();
                        DbPagerParameterModel.Category.SubCategory.Item item = null;
                        // The lower-case key is tried before the upper-case one. If neither is
                        // present, the asterisks remain as the name.
                        if (monitorMap.ContainsKey(drgtInfo.ToLower()))
                        {
                            item = monitorMap[drgtInfo.ToLower()];
                        }
                        else if(monitorMap.ContainsKey(drgtInfo.ToUpper()))
                        {
                            item = monitorMap[drgtInfo.ToUpper()];
                        }

                        if (item != null)
                        {
                            name = item.parameterName;
                        }
                    }
                    else
                    {
                        // Numbers outside the 100..1599 range, negatives included, get the
                        // localized unused text instead of a lookup.
                        name = ResourceUtil.GetString(Strings.unused);
                    }
                }
                catch (Exception e)
                {
                    LogUtil.e(logTag, "ConvertUparam() Exception:" + e);
                }

                return string.Format("{0}{1}{2}", value, colon, name);
            }

            public static int GetNormCurrentValue(int targetValue)
            {
                // Scales by the rated current over 8192 using integer arithmetic. The
                // multiplication comes first so small values keep precision, and the quotient
                // truncates toward zero. For example, 4096 with a rated current of 20 gives 81920
                // / 8192 = 10.
                return targetValue * InverterInformation.GetInstance().GetRatedCurrent() / 8192;
            }

            /// <summary>
            /// 設定値の表示文字列を取得する。
            /// </summary>
            /// <param name="value"> 設定値の文字列 </param>
            /// <returns> 設定値の表示文字列 </returns>
            public static string GetParameterDisplayValue(string value, bool isZeroPadding, int digits)
            {
                string arg = value;
                // Padding applies only when it is requested and digits is positive. Otherwise
                // value is returned exactly as given.
                if (isZeroPadding == true && digits > 0)
                {
                    try
                    {
                        arg = value.PadLeft(digits, '0');
                    }
                    catch (Exception e)
                    {
                        // A null value makes PadLeft throw. The error is logged and the null value
                        // is returned unchanged.
                        LogUtil.e(logTag, "GetParameterDisplayValue() Exception:", e);
                    }
                }

                return arg;
            }
        }

        public class MessageAlarmInfoUtil
        {
            /// <summary>
            /// MSGファイルに該当する説明分を返却する
            /// </summary>
            /// <param name="val">ID定義に記載された16進値 　「35」</param>
            /// <returns>該当する説明文  ex「 CUER ソフトウェア非互換」 </returns>
            /// 説明：本メソッドで、対象モニターを逆引きし、分類を判定する
            ///       分類に従い逆引用マップから該当する説明分を取り出す
            public static string GetAlarmMessage(string val)
            {
                // Tries the fault tables first, and the alarm tables only when GetAlarmCode
                // returns nothing. A found code is returned with its text after a space. A fault
                // code without text is returned on its own, while an alarm code without text falls
                // back to val itself. If neither table knows val, val is returned unchanged. An
                // empty or null val gives an empty string.
                string result = string.Empty;
                if (StringUtils.IsNotEmpty(val))
                {

                    string fomat = GetAlarmCode(val);

                    if (StringUtils.IsNotEmpty(fomat))
                    {
                        // Texts are keyed by the code string that GetAlarmCode returned, not by
                        // val.
                        Dictionary<string, string> map = InverterInformation.GetInstance().GetInverterDbData().GetAlarmTextMap()["fault"];

                        string fomat2 = fomat; //FAULT XXX

                        if (map.ContainsKey(fomat))
                        {
                            fomat2 = fomat + " " + map[fomat];
                        }

                        if (StringUtils.IsNotEmpty(fomat2))
                        {
                            result = fomat2;
                        }
                        else
                        {
                            if (Convert.ToInt32(val) == 0)
                            {
                                result = string.Empty;
                            }
                            else
                            {
                                result = val;
                            }
                        }
                    }
                    else
                    {
                        fomat = GetAlarmCodeForMinorFailure(val);
                        if (StringUtils.IsNotEmpty(fomat))
                        {
                            Dictionary<string, string> map =InverterInformation.GetInstance().GetInverterDbData().GetAlarmTextMap()["alarm"];

                            string fomat2 = string.Empty;

                            if (map.ContainsKey(fomat))
                            {
                                fomat2 = fomat + " " + map[fomat];
                            }

                            if (StringUtils.IsNotEmpty(fomat2))
                            {
                                result = fomat2;
                            }
                            else
                            {
                                result = val;
                            }
                        }
                        else
                        {
                            result = val;
                        }
                    }
                }
                return result;
            }

            /// <summary>
            /// アラームコードを取得する。</summary>
            /// <param name="val"> ID定義に記載されている16進値 </param>
            /// <returns> アラームコード。「FAULT」→失敗(フォルト)　「ALARM」→軽故障(アラーム)  EX.BUS OV BUS オーバーボルテージ </returns>
            public static string GetAlarmCode(string val)
            {
                int value;
                try
                {
                    // Convert.ToInt32 reads val as base 10. Text it cannot parse is looked up as
                    // 0. Any failure of the lookup itself returns an empty string, which
                    // GetAlarmMessage reads as "not a fault".
                    value = Convert.ToInt32(val);
                }
                catch(System.FormatException)
                {
                    value = 0;
                }

                try
                {
                    return InverterInformation.GetInstance().GetInverterDbData().GetAlarmInfoMap("fault")[value];
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }

            public static string GetAlarmCodeForMinorFailure(string val)
            {
                try
                {
                    // Unlike GetAlarmCode, any failure here, a parse error included, returns an
                    // empty string.
                    return InverterInformation.GetInstance().GetInverterDbData().GetAlarmInfoMap("alarm")[Convert.ToInt32(val)];
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }
    }
}
