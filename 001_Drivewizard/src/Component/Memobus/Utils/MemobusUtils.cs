using DriveWizard.Application;
using DriveWizard.Component.Database;
using DriveWizard.Component.Utils;
using static DriveWizard.Component.Utils.SmartOperatorUtil;
using DriveWizard.Model.Basic;
using DriveWizard.Utils;
using System.Collections.Generic;
using static DriveWizard.Component.Database.DbBackupParameterInfoModel;

namespace DriveWizard.Component.Memobus.Utils
{
    /// <summary>
    /// Parameter-number and register conversions, bit-field extraction and display-text formatting
    /// for drive values.
    /// </summary>
    public class MemobusUtils
    {
        private static readonly string Tag = typeof(MemobusUtils).Name;

        /// <summary>アズ・パラメータ 旧型 クラス 文字リスト</summary>
        private static readonly string[] ParamHeadClass = {
            "a",
            "b",
            "c",
            "d",
            "e",
            "f",
            "g",
            "h",
            "i",
            "j",
            "k",
            "l",
            "m",
            "n",
            "o",
            "p",
            "q",
            "r",
            "s",
            "t",
            "u",
            "v",
            "w",
            "x",
            "y",
            "z"
        };

        /// <summary>アズ・パラメータ 旧型 機能 文字リスト</summary>
        private static readonly string[] ParamHeadFunc = {
            "a",
            "b",
            "c",
            "d",
            "e",
            "f"
        };

#region CommandSenderクラスでも使用している
        /// <summary>アズ・パラメータのクラスの基本値 旧型クラス x 1000 + 30000</summary>
        private const int BaseClassAa00 = 1000;

        /// <summary>アズ・パラメータの機能の基本値 旧型機能 x 100 + 30000</summary>
        private const int BaseFuncAa00 = 30000;

        /// <summary>空白</summary>
        private const string SpaceStr = " ";
#endregion

        /// <summary>パラメータNoをアズ・パラメータの値に変換する</summary>
        /// <param name="param">パラメータNo</param>
        /// <returns>[NEW]アズ・パラメータの数値</returns>
        public static int ConvertParamNo2NewRegisterNo(string param)
        {
            //初期値は-1
            int ret = -1;

            // -1 is returned for null, blank or unmatched input.
            if (!string.IsNullOrWhiteSpace(param))
            {
                //アズ・パラメータ フォーマットに一致する場合
                System.Text.RegularExpressions.Regex sbNewPattern = new System.Text.RegularExpressions.Regex("^[a-zA-Z][0-9]-\\d{2}$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // New form: a letter, a digit, a hyphen and two digits. The digits are
                // concatenated after the letter's index, for example "b1-05" gives "2"+"1"+"05" =
                // 2105, and "k1-05" gives 11105.
                if (sbNewPattern.Match(param).Success)
                {
                    string[] @params = param.Split('-');
                    string clsParam = @params[0].Substring(0, 1).ToLower();
                    string funParam = @params[0].Substring(1, 1);

                    ret = System.Convert.ToInt32((clsParam[0] - 'a' + 1).ToString() + funParam + @params[1]);
                }
                else
                {
                    // Old form with a letter a-f as the second character. For example, "b3-05"
                    // matches the first pattern, while "bc-05" gives 2*1000 + (2*100 + 30000) + 5
                    // = 32205.
                    System.Text.RegularExpressions.Regex sbOldPattern = new System.Text.RegularExpressions.Regex("^[a-zA-Z][a-fA-F]-\\d{2}$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (sbOldPattern.Match(param).Success)
                    {
                        string[] @params = param.Split('-');
                        string clsParam = @params[0].Substring(0, 1); //旧型クラス
                        clsParam = clsParam.ToLower();
                        string funParam = @params[0].Substring(1, 1).ToLower(); //旧型機能

                        int addClass = (clsParam[0] - 'a' + 1) * BaseClassAa00;
                        int addFunc = (funParam[0] - 'a') * 100 + BaseFuncAa00;

                        ret = addClass + addFunc + System.Convert.ToInt32(@params[1]);
                    }
                }
            }

            return ret;
        }

        /// <summary>アズ・パラメータの値からパラメータNoを求める</summary>
        /// <param name="param">アズ・パラメータの数値</param>
        /// <returns>パラメータNo</returns>
        public static string ConvertNewRegisterNo2ParamNo(int param)
        {
            string ret = string.Empty;
            char[] cparam = param.ToString().ToCharArray();
            // Four digits: first digit is the class index from 1, second is the function, last two
            // are the number. For example, 2105 gives "b1-05".
            if (cparam.Length == 4)
            {
                int paramClass = System.Convert.ToInt32(cparam[0].ToString());
                string className = ParamHeadClass[paramClass - 1];//新型クラス名

                string paramFunc = cparam[1].ToString(); //新型機能名

                string paramReg = (cparam[2].ToString() + cparam[3].ToString());//個別番号

                ret = className + paramFunc + "-" + paramReg;
            }
            else if (cparam.Length == 5)
            {
                // Five digits at or above 30000 reverse the old form. For example, 32205 minus
                // 30000 leaves 2205, padded to "02205", which gives class 02 "b", function 2 "c"
                // and number "05", so "bc-05".
                if (param >= BaseFuncAa00)
                { 
                    int apendParam = (param - BaseFuncAa00);

                    string apendParamStr = apendParam.ToString();
                    // The padding adds only one zero, so an offset under 1000 leaves four
                    // characters and the cparam[4] index later fails.
                    if(apendParamStr.Length < 5)
                    {
                        System.Text.StringBuilder rootStr = new System.Text.StringBuilder(apendParamStr);
                        rootStr.Insert(0, "0");
                        apendParamStr = rootStr.ToString();
                    }

                    cparam = apendParamStr.ToCharArray();
                    
                    int numStr = System.Convert.ToInt32(cparam[0].ToString() + cparam[1].ToString());
                    string className = ParamHeadClass[numStr - 1];//アズ・パラメータのヘッダの文字列(a～z)

                    numStr = System.Convert.ToInt32(cparam[2].ToString());
                    // Function digits 6-9 (e.g. 0x9001 = 36865) have no letter a-f and yield an
                    // empty string.
                    if (numStr >= ParamHeadFunc.Length)
                    {
                        LogUtil.d(Tag, "convertNewRegisterNo2ParamNo:ConvertError");
                        return ret;
                    }
                    string paramFunc = ParamHeadFunc[numStr];//アズ・パラメータのヘッダの文字列(a～f)

                    string paramReg = (cparam[3].ToString() + cparam[4].ToString());//アズ・パラメータのファンクションのパラメータ

                    ret = className + paramFunc + "-" + paramReg;
                }
                else
                {
                    //クラス
                    int paramClass = System.Convert.ToInt32((cparam[0] - '0') * 10 + cparam[1] - '0');
                    string className = ParamHeadClass[paramClass - 1];//アズ・パラメータのヘッダの文字列(a～z)

                    string paramFunc = cparam[2].ToString(); //新型機能名

                    string paramReg = (cparam[3].ToString() + cparam[4].ToString());//パラメータ番号

                    ret = className + paramFunc + "-" + paramReg;
                }
            }
            else
            {
                // Other lengths yield an empty string.
                LogUtil.d(Tag, "convertNewRegisterNo2ParamNo:ConvertError");
            }

            return ret;
        }

        /// <summary>
        /// Get a formatted string from a value stored in inverter.
        /// 
        /// e.g. Input: 1205 -> Output: 12.05
        /// </summary>
        /// <param name="freqValue"></param>
        /// <returns></returns>
        public static string MakeString(int freqValue)
        {
            //とりあえず桁数変わると死ぬので4桁固定で
            string retStr = freqValue.ToString();
            // Pads to at least 4 digits and puts the point after the first two. For example, 5
            // gives "00.05" and 12345 gives "12.345".
            while (retStr.Length < 4)
            {
                retStr = "0" + retStr;
            }

            System.Text.StringBuilder tmpBuf = new System.Text.StringBuilder(retStr);
            tmpBuf.Insert(2, ".");

            return tmpBuf.ToString();
        }

        /// <summary>
        /// Get text translated into bit and count
        /// </summary>
        /// <param name="value"></param>
        /// <param name="length"></param>
        /// <returns>value casewhite to binary</returns>
        public static string GetBits(int value, int length)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Pads with zeros to length. A longer value is not truncated; for example, GetBits(5,
            // 2) returns "101".
            string binary = System.Convert.ToString(value, 2);
            int padCount = length - binary.Length;
            for (int i = 0; i < padCount; i++)
            {
                sb.Append("0");
            }

            sb.Append(binary);

            return sb.ToString();
        }

        /// <summary>
        /// Get 10 notation from value within range stored in inverter.
        /// 
        /// e.g. This value: 00010000 -> Retun value: getBit2Value (this value, 4, 7) -> 1
        /// </summary>
        /// <param name="value">原値</param>
        /// <param name="startIndex">開始Index値</param>
        /// <param name="endIndex">終り値Index</param>
        /// <returns></returns>
        public static int GetBit2Value(string value, int startIndex, int endIndex)
        {
            // Indices count from the right (bit 0 is the last character) and endIndex is
            // inclusive. The slice is reversed back so its bits read in normal order.
            endIndex++;
            value = MemobusUtils.ReverseString(new System.Text.StringBuilder(value).ToString());

            int arrayLen = endIndex - startIndex;
            return System.Convert.ToInt32(MemobusUtils.ReverseString(new System.Text.StringBuilder(value.Substring(startIndex, arrayLen)).ToString()), 2);
        }

        /// <summary>s2の文字反転返す</summary>
        /// <param name="s">文字データ</param>
        /// <returns>s2の文字反転</returns>
        public static string ReverseString(string s)
        {
            char[] charArray = s.ToCharArray();
            System.Array.Reverse(charArray);
            return new string(charArray);
        }

        /// <summary>
        /// Get value (base value + offset) within range stored in inverter
        /// </summary>
        /// <param name="value">original value</param>
        /// <param name="offset">Offset value</param>
        /// <param name="startIndex">start index value</param>
        /// <param name="endIndex">End index</param>
        /// <returns></returns>
        public static int GetOffsetBit2Value(string value, int offset, int startIndex, int endIndex)
        {
            // Each offset step shifts the bit indices down by one byte, 8 bits.
            startIndex -= 8 * offset;
            endIndex -= 8 * offset;

            return MemobusUtils.GetBit2Value(value, startIndex, endIndex);
        }

        /// <summary>
        /// Get 16 notation from value within range stored in inverter
        ///
        /// e.g. This value: 0000110001011111 -> Return value: GetBit2ValueBase (this value, 8, 11) -> 3
        /// </summary>
        /// <param name="value">原値</param>
        /// <param name="startIndex">開始Index値</param>
        /// <param name="endIndex">終り値Index</param>
        /// <returns></returns>
        public static int GetBit2ValueBase(string value, int startIndex, int endIndex)
        {
            endIndex++;
            value = MemobusUtils.ReverseString(new System.Text.StringBuilder(value).ToString());

            int arrayLen = endIndex - startIndex;
            // Unlike GetBit2Value, the slice is not reversed back, so the bits are read least
            // significant first. For "0000110001011111" with 8..11 the slice "0011" parses as 3.
            return System.Convert.ToInt32(new System.Text.StringBuilder(value.Substring(startIndex, arrayLen)).ToString(), 2);
        }

        /// <summary>2個分グループSIZE取得する</summary>
        /// <param name="buffer">バッファ値</param>
        /// <param name="sIndex">開始Index</param>
        /// <returns>2個分グループSIZE</returns>
        public static int Get2ByteSize(byte[] buffer, int sIndex)
        {
            int retSize = 0;
            try
            {
                // Big-endian 16-bit value from two bytes, always between 0 and 65535. An index
                // past the end logs and returns 0.
                retSize = System.Math.Abs(((buffer[sIndex] & 0xFF) << 8) + (buffer[sIndex + 1] & 0xFF));
            }
            catch (System.IndexOutOfRangeException e)
            {
                LogUtil.e(Tag, "IndexOutOfRangeException", e);
            }

            return retSize;
        }

        /// <summary>
        /// 3.5.1.4.4 Determining Parameter Values Using Data Resolution[1/2]
        /// 設定データ換算機能 正方向へ換算
        ///
        /// </summary>
        /// <param name="value">値文字</param>
        /// <param name="pos">桁数</param>
        /// <returns></returns>
        public static string CorrectDigitValue(string value, int pos)
        {
            string ret = string.Empty;
            string sign = string.Empty;

            if (value != null)
            {
                // The sign is removed before inserting the point and added back at the end, so the
                // digit count ignores it.
                if (value.StartsWith("-"))
                {
                    value = value.Substring(1);
                    sign = "-";
                }

                // When there are fewer digits than decimals, zeros are added between "0." and the
                // value. For example, "5" with pos 3 gives "0.005".
                if (value.Length < pos)
                {
                    //順序が逆になる可能性があるのでSBを利用して、numberofに合わせ表示させます.eg 00324
                    int blankLen = (pos - value.Length);
                    ret += "0.";

                    for (int i = 0; i < blankLen; i++)
                    {
                        ret += "0";
                    }

                    ret += value;
                }
                else if (pos > 0)
                {
                    string l = value.Substring(0, value.Length - pos);
                    string s = value.Substring(value.Length - pos);

                    // When the digits equal the decimals, the empty integer part becomes 0. For
                    // example, "25" with pos 2 gives "0.25", and "1234" with pos 2 gives "12.34".
                    if (string.Empty.Equals(l))
                    {
                        ret = "0." + s;
                    }
                    else
                    {
                        ret = l + "." + s;
                    }
                }
                else
                {
                    // pos of 0 or less returns the digits unchanged.
                    ret = value;
                }

                ret = sign + ret;
            }
            else
            {
                ret = value;
            }

            return ret;
        }

        /// <summary>
        /// 3.5.1.4.4 Determining Parameter Values Using Data Resolution[2/2]
        /// 設定データ換算機能 逆方向へ換算
        ///
        /// </summary>
        /// <param name="value">値をジータ</param>
        /// <param name="pos">位置</param>
        /// <returns></returns>
        public static string BackCollectDigitValue(string value, int pos)
        {
            // Multiplies by 10^pos. For example, "12.34" with pos 2 gives 1234. Parsing uses the
            // en-US culture, so the point is always the decimal mark.
            string divStr = "1";
            for (int i = 0; pos > i; i++)
            {
                divStr += "0";
            }

            System.Globalization.CultureInfo culture;
            decimal d;

            culture = new System.Globalization.CultureInfo("en-us");

            d = decimal.Parse(value, culture);
            d = d * System.Convert.ToInt32(divStr);

            // decimal multiplies exactly, and "G29" drops the zeros it keeps: "2.20" with pos 2
            // gives 220. A value with more decimals than pos keeps the rest, e.g. "2.205" gives 220.5.
            return d.ToString("G29");
        }

        /// <summary>ビット(チェック)が指定したビットを調査</summary>
        /// <param name="value">値文字</param>
        /// <param name="checkbit">測定ビット</param>
        /// <returns>true 存在する false [checkbit]が属性にない場合</returns>
        public static bool CheckBit(int value, int checkbit)
        {
            bool ret = false;

            //ビット調査 与えられる値に属しているかのチェック
            if ((value & checkbit) == checkbit)
            {
                ret = true;
            }

            return ret;
        }

        /**整数 → バイト配列*/
        public static byte[] ToBytes(int a)
        {
            // Big-endian low 16 bits. For example, 0x1234 gives { 0x12, 0x34 }.
            byte[] result = { 0, unchecked((byte)(0xFF & a)) };
            result[0] = unchecked((byte)(0xFF & a >> 8));//高字节
            return result;
        }

        /**整数 → バイト配列*/
        public static byte[] ToBytesLitleEndian(int a)
        {
            byte[] result = { unchecked((byte)(0xFF & a >> 0)), unchecked((byte)(0xFF & a >> 8)) };
            return result;
        }

        /// <summary>ASCIIの範囲に収まっているかどうかを調べる</summary>
        /// <param name="a">文字</param>
        /// <returns>ASCIIの範囲にある場合、trueを返す</returns>
        public static bool IsASCII(byte a)
        {

            // Cast to sbyte so bytes 128-255 become negative and fail the range 32-126.
            sbyte c = unchecked((sbyte)a);

            return ((32 <= c && c <= 126));
        }


        /// <summary>
        ///  [EZパラメータの場合]
        ///     Q1-01, Q4-99, R1-01, R1-19
        ///           
        /// </summary>
        /// <param name="paramNo"></param>
        /// <returns></returns>
        public static bool IsEZParam(string paramNo)
        {
            if (paramNo != null)
            {
                // Only the first letter is checked, case-insensitively.
                if (paramNo.StartsWith("Q") ||
                    paramNo.StartsWith("q") ||
                    paramNo.StartsWith("R") ||
                    paramNo.StartsWith("r"))
                {
                    //EZパラメータ
                    return true;
                }
            }

            return false;
        }

        #region IsSetFrequencyParamNo / IsInitializeParamNo

        /// <summary>
        /// 設定周波数かどうか
        /// </summary>
        /// <param name="paramNo"></param>
        /// <returns></returns>
        public static bool IsSetFrequencyParamNo(string paramNo)
        {
            bool ret = false;

            // Case-sensitive match against the active parameter. IsInitializeParamNo upper-cases
            // its input first.
            if (paramNo != null && paramNo.Equals(Drivewizard.Application.InverterInformation.GetInstance().GetFixedId().GetActiveParameter()))
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// 初期化かどうか
        /// </summary>
        /// <param name="paramNo"></param>
        /// <returns></returns>
        public static bool IsInitializeParamNo(string paramNo)
        {
            bool ret = false;

            if (paramNo != null && paramNo.ToUpper().Equals(Drivewizard.Application.InverterInformation.GetInstance().GetFixedId().GetInitialization()))
            {
                ret = true;
            }

            return ret;
        }
        #endregion

        /// <summary>
        /// Value of the attribute of the device conversion processing
        /// 
        /// There is processing to be converted to signed integer.
        /// </summary>
        /// <param name="attribute">Value of the attribute of the device</param>
        /// <param name="value">value</param>
        /// <returns>Value of the property of the device that was changed to the signed integer.</returns>
        public static int SignedValue(DriveWizard.Component.Memobus.Data.AttributeData attribute, int value)
        {
            int ret;
            //チェック機能
            if (attribute.GetDisplayAttributeDetailValue(Memobus.Data.AttributeData.PrmDisplayAttrEnum.Sign) == 1)
            {
                // When the sign attribute is set, the low 16 bits are taken as two's complement.
                // For example, 65535 becomes -1.
                ret = (short)value;
            }
            else
            {
                ret = value;
            }

            return ret;
        }

        /// <summary>
        /// モニタ値の場合の符号性を確認し、負数の場合に考慮された計算を行う
        /// 
        /// 
        /// </summary>
        /// <param name="attribute"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int SignedMonitorValue(DriveWizard.Component.Memobus.Data.AttributeData attribute, int value)
        {
            int ret;
            //チェック機能
            if (attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.MonDisplayAttrEnum.Sign) == 1)
            {
                ret = (short)value;
            }
            else
            {
                ret = value;
            }

            return ret;
        }
        

        /// <summary>
        /// Get attribute According to the display value of the attribute value and compare with the prescribed.
        /// </summary>
        /// <param name="attribute">load data</param>
        /// <param name="parameterNo">Parameter No.</param>
        /// <returns>int型DialogType</returns>
        public static int GetDialogType(DriveWizard.Component.Memobus.Data.AttributeData attribute, string parameterNo)
        {
            int retType;
            //GASDAC対応
            if (1 == attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.PrmDisplayAttrEnum.ParametersOfPrefixA2))
            {
                retType = 3;
            }
            else if (1 == attribute.GetAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.PrmAttrEnum.SelectSetting))
            {
                retType = 1;
            }
            else
            {
                retType = 0;
            }

            return retType;
        }

        /// <summary>
        /// Value of the attribute Display function.
        /// </summary>
        /// <param name="item">Data of the Cloud attribute(item)</param>
        /// <param name="inverterId">Inverter ID</param>
        /// <returns></returns>
        public static string ConvertDisplayValueByCloudAttribute(DbBackupParameterInfoModel.Item item, string inverterId)
        {
            int dialogType = item.selectSetting;
            string retStr = string.Empty;

            // Types 0 and 4 show the raw value with its unit; any other unlisted type yields
            // empty.
            if (dialogType == 0 || dialogType == 4)
            {
                //NORMAL Multi-char Single-Choice
                retStr = GetValueText(item.parameterValue, item.unitsName);
            }
            else if (dialogType == 1)
            {
                //SELICT DIALOG
                retStr = DbPagerParameterSetting.GetParameterDivisionConstName(inverterId.TrimEnd(), item.parameterNo, item.parameterValue);
            }
            else if (dialogType == 2)
            {
                //桁数が足りない場合に0で埋める
                char c = '0';
                // Pads to at least 4 characters; longer values are kept whole.
                retStr = item.parameterValue.PadLeft(4, c);

            }
            else if (dialogType == 3)//use parameter number name.
            {
                retStr = GetParameterNoText(System.Convert.ToInt32(System.Convert.ToInt32(item.parameterValue)));
            }

            //Text that displays the front operation of panel negative are blank.
            if (StringUtils.IsEmpty(retStr))
            {
                retStr = string.Empty;
            }

            return retStr;
        }

        /// <summary>
        /// Value of the attribute Display function.
        /// </summary>
        /// <param name="attribute">Attribute data</param>
        /// <param name="parameterNo">Parameter No.</param>
        /// <param name="parameterValue">value</param>
        /// <param name="isTenHour">Is the 10-fold display</param>
        /// <returns></returns>
        public static string ConvertDisplayValueByAttribute(DriveWizard.Component.Memobus.Data.AttributeData attribute, string parameterNo, string parameterValue, bool isTenHour = false)
        {
            int decimalNum = attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.PrmDisplayAttrEnum.DecimalPoint);
            int unitId = attribute.GetUnitId();
            int numberDigits = attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.PrmDisplayAttrEnum.NumberOfDigits);
            bool zeropadd = (attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.PrmDisplayAttrEnum.ZeroPadding) == 1);
            int dialogType = GetDialogType(attribute, parameterNo); //Type of dialog need to be show

            if (dialogType == 3)
            {
                // Assigned but not used after this point, since only type 0 formats decimals.
                decimalNum = 0; // typeParamNo then no need to convert to -> decimal.
            }

            string retStr = string.Empty;
            if (dialogType == 0)
            {
                int h = attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.PrmDisplayAttrEnum.Base);
                // Base 0 is decimal with sign, decimals and unit; any other base is formatted by
                // NumericalUtils.
                if (h == 0)
                {
                    //Set the sign indication(ex : -, +) add unit string (ex : Hz, V, A)
                    retStr = GetValueText(SignedValue(attribute, System.Convert.ToInt32(parameterValue)).ToString(), GetValueUnit(unitId), decimalNum, zeropadd, numberDigits, isTenHour);
                }
                else
                {
                    retStr = NumericalUtils.GetParameterValueFormat(h, System.Convert.ToInt32(parameterValue));
                }
            }
            else if (dialogType == 1)
            {
                int h = attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.PrmDisplayAttrEnum.Base);
                string formatedStr = NumericalUtils.GetParameterValueFormat(h, System.Convert.ToInt32(parameterValue));
                // Padding is applied to the code shown before the colon; map lookups use the
                // unpadded format.
                if (zeropadd && numberDigits > 0)
                {
                    formatedStr = formatedStr.PadLeft(numberDigits, '0');
                }
                if (IsConvertUxParameter(parameterNo))
                {
                    retStr = NumericalUtils.ConvertUparam(formatedStr);
                }
                else
                {
                    //typeSelected
                    string splitStr = ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.colon);

                    // Eight asterisks stand in when no description exists for this parameter or
                    // value.
                    string descStr = StringUtils.Repeat("*", 8);

                    // Map keys are lower-case parameter numbers.
                    if (ApplicationInformation.GetInstance().GetParameterDivisionValueMap().ContainsKey(parameterNo.ToLower())
                            && ApplicationInformation.GetInstance().GetParameterDivisionValueMap()[parameterNo.ToLower()] != null)
                    {
                        Dictionary<string, string> valueDiveMap = ApplicationInformation.GetInstance().GetParameterDivisionValueMap()[parameterNo.ToLower()];
                        string formated = NumericalUtils.GetParameterValueFormat(h, System.Convert.ToInt32(parameterValue));
                        if (valueDiveMap.ContainsKey(formated) && valueDiveMap[NumericalUtils.GetParameterValueFormat(h, System.Convert.ToInt32(parameterValue))] != null)
                        {
                            descStr = valueDiveMap[NumericalUtils.GetParameterValueFormat(h, System.Convert.ToInt32(parameterValue))];
                        }
                    }

                    retStr = formatedStr + splitStr + descStr;

                }
            }
            else if (dialogType == 3)
            {
                retStr = GetParameterNoText(System.Convert.ToInt32(parameterValue));
            }

            //Text that displays the front operation of panel negative are blank.
            if (StringUtils.IsEmpty(retStr))
            {
                retStr = string.Empty;
            }

            return retStr;
        }

        /// <summary>
        ///  Set value, display text conversion function
        /// 
        /// </summary>
        /// <param name="attribute">Attribute data</param>
        /// <param name="parameterNo">Parameter No.</param>
        /// <param name="parameterValue">value</param>
        /// <param name="isTenHour">Is the 10-fold display</param>
        /// <returns></returns>
        public static string ConvertDisplayValueByAttributeValueOnly(DriveWizard.Component.Memobus.Data.AttributeData attribute, string parameterNo, string parameterValue, bool isTenHour = false)
        {
            string retStr = string.Empty;

            //Conversion processing current and the display value of the prescribed
            //Judging of moving source
            if (attribute.GetType() == DriveWizard.Component.Memobus.Data.AttributeData.ParameterType.Parameter)
            {
                int decimalNum = attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.PrmDisplayAttrEnum.DecimalPoint);
                int numberDigits = attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.PrmDisplayAttrEnum.NumberOfDigits);
                bool zeropadd = (attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.PrmDisplayAttrEnum.ZeroPadding) == 1);

                int dialogType = GetDialogType(attribute, parameterNo); //Type of dialog need to be show

                if (dialogType == 3)
                {
                    decimalNum = 0; // typeParamNo then no need to convert to -> decimal.
                }


                if (dialogType == 0)
                {
                    int h = attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.PrmDisplayAttrEnum.Base);
                    //typeNormal
                    if (h == 0)
                    {
                        retStr = GetValueText(SignedValue(attribute, System.Convert.ToInt32(parameterValue)).ToString(), string.Empty, decimalNum, zeropadd, numberDigits, isTenHour);
                    }
                    else
                    {
                        //16進数で表示が分岐する箇所に入る
                        retStr = NumericalUtils.GetParameterValueFormat(h, System.Convert.ToInt32(parameterValue));
                    }
                }
                else if (dialogType == 1)
                {
                    int h = attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.PrmDisplayAttrEnum.Base);

                    string formatedStr = NumericalUtils.GetParameterValueFormat(h, System.Convert.ToInt32(parameterValue));
                    if (zeropadd && numberDigits > 0)
                    {
                        formatedStr = formatedStr.PadLeft(numberDigits, '0');
                    }

                    string splitStr = ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.colon);

                    string descStr = StringUtils.Repeat("*", 8);

                    if (ApplicationInformation.GetInstance().GetParameterDivisionValueMap().ContainsKey(parameterNo.ToLower())
                            && ApplicationInformation.GetInstance().GetParameterDivisionValueMap()[parameterNo.ToLower()] != null)
                    {
                        Dictionary<string, string> valueDiveMap = ApplicationInformation.GetInstance().GetParameterDivisionValueMap()[parameterNo.ToLower()];
                        string formated = NumericalUtils.GetParameterValueFormat(h, System.Convert.ToInt32(parameterValue));
                        if (valueDiveMap.ContainsKey(formated) && valueDiveMap[NumericalUtils.GetParameterValueFormat(h, System.Convert.ToInt32(parameterValue))] != null)
                        {
                            descStr = valueDiveMap[NumericalUtils.GetParameterValueFormat(h, System.Convert.ToInt32(parameterValue))];
                        }
                    }

                    retStr = formatedStr + splitStr + descStr;
                }
                else if (dialogType == 3)
                {
                    retStr = GetParameterNoText(System.Convert.ToInt32(parameterValue));
                }

                //Text that displays the front operation of panel negative are blank.
                if (StringUtils.IsEmpty(retStr))
                {
                    retStr = string.Empty;
                }
            }
            else
            {
                //Panel or field Units are monitoring if it is set to addition.Also, there is conversion based on the attribute values of the device.
                //Extract the attribute value
                int decimalNum = attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.MonDisplayAttrEnum.DecimalPoint);
                int unitId = attribute.GetUnitId();
                int numberDigits = attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.MonDisplayAttrEnum.NumberOfDigits);
                bool zeropadd = (attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.MonDisplayAttrEnum.ZeroPadding) == 1);
                int h = attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.MonDisplayAttrEnum.Base);

                // For the LED-check monitor, a value of 0 shows "----" instead of a number.
                if (parameterNo.ToLower().Equals(Drivewizard.Application.InverterInformation.GetInstance().GetFixedId().GetLedCheck().ToString().ToLower()) && parameterValue.Equals("0"))
                {
                    retStr = "----";
                }
                else if (h == 0)
                {
                    //decimal
                    //Set the sign symbol and set the unit and decimal(DECIMAL)
                    retStr = GetValueText(SignedMonitorValue(attribute, System.Convert.ToInt32(parameterValue)).ToString(), string.Empty, decimalNum, zeropadd, numberDigits, isTenHour);
                }
                else
                {
                    //hex
                    retStr = NumericalUtils.GetParameterValueFormat(h, System.Convert.ToInt32(parameterValue));
                }

                //Text that displays the front operation of panel negative are blank.
                if (StringUtils.IsEmpty(retStr))
                {
                    retStr = string.Empty;
                }
            }

            return retStr;
        }

        /// <summary>
        /// Vaue display property
        ///  1. Conversion magnification
        ///  2. Attribute decimal, hexadecimal and 10 decimal display
        ///  3. The unit is added (used when set the value to be defined by the parameters of the unit at the time of display unit that corresponds)
        ///  4. Sign Display Settings (negative positive +). Negative in front is the addition of the - code
        /// </summary>
        /// <param name="attribute">Attribute data</param>
        /// <param name="parameterNo">Parameter No.</param>
        /// <param name="parameterValue">value</param>
        /// <param name="isTenHour">Is the 10-fold display</param>
        /// <returns></returns>
        public static string ConvertDisplayValueByAttributeMonitor(DriveWizard.Component.Memobus.Data.AttributeData attribute, string parameterNo, string parameterValue, bool isTenHour = false)
        {
            int decimalNum = attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.MonDisplayAttrEnum.DecimalPoint);
            int unitId = attribute.GetUnitId();
            int numberDigits = attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.MonDisplayAttrEnum.NumberOfDigits);
            bool zeropadd = (attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.MonDisplayAttrEnum.ZeroPadding) == 1);

            int h = attribute.GetDisplayAttributeDetailValue(DriveWizard.Component.Memobus.Data.AttributeData.MonDisplayAttrEnum.Base);

            string retStr = null;
            if (parameterNo.ToLower().Equals(Drivewizard.Application.InverterInformation.GetInstance().GetFixedId().GetLedCheck().ToString().ToLower()) && parameterValue.Equals("0"))
            {
                retStr = "----";
            }
            else if (h == 0)
            {
                //10進(DECIMAL)
                //Set the sign symbol and set the unit and decimal(DECIMAL)
                retStr = GetValueText(SignedMonitorValue(attribute, System.Convert.ToInt32(parameterValue)).ToString(), GetValueUnit(unitId), decimalNum, zeropadd, numberDigits, isTenHour);
            }
            else
            {
                //16進(HEX)
                retStr = NumericalUtils.GetParameterValueFormat(h, System.Convert.ToInt32(parameterValue));
            }

            //Text that displays the front operation of panel negative are blank.
            if (StringUtils.IsEmpty(retStr))
            {
                retStr = string.Empty;
            }

            return retStr;
        }

        /// <summary>
        ///     Value of the attribute based on processing unit processing
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="unit">Unit</param>
        /// <param name="decimalPoint">Decimal position</param>
        /// <param name="isZeroPadding">isZeroPadding</param>
        /// <param name="numberOfDigits">Number of digits</param>
        /// <param name="isTenHour">10倍表示かどうか</param>
        /// <returns></returns>
        private static string GetValueText(string value, string unit, int decimalPoint, bool isZeroPadding, int numberOfDigits, bool isTenHour = false)
        {
            string retVal = string.Empty;
            string retStr;

            // D-format zero padding works only on integers. A non-numeric value is logged and kept
            // as is, and a negative value keeps its sign in front of the padding.
            if (isZeroPadding && numberOfDigits != 0)
            {
                //ZeroPadding
                try
                {
                    value = string.Format("{0:D" + numberOfDigits + "}", System.Convert.ToInt32(value));
                }
                catch (System.Exception e)
                {
                    LogUtil.d("GetValueText", e.ToString());
                }
            }

            // A decimal point of -1 leaves retVal empty, so only the unit part, if any, is
            // returned.
            if (decimalPoint != -1)
            {
                retVal = CorrectDigitValue(value, decimalPoint);
            }

            retStr = string.Empty;

            if (isTenHour)
            {
                retStr = ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.magnification_10);
            }

            if (!string.IsNullOrWhiteSpace(unit))
            {
                // The ×10 marker is added only when a unit is present, placed between the space
                // and the unit.
                retVal = retVal + MemobusUtils.SpaceStr + retStr + unit;
            }

            return retVal;
        }

        /// <summary>
        /// Value of the attribute based on processing unit processing
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="unit">Unit</param>
        /// <returns></returns>
        public static string GetValueText(string value, string unit)
        {
            string retVal = value;
            if (!string.IsNullOrWhiteSpace(unit))
            {
                retVal = retVal + MemobusUtils.SpaceStr + unit;
            }

            return retVal;
        }
        
        /// <summary>
        /// The unit string to get the attribute value
        /// </summary>
        /// <param name="unitId">Unit ID </param>
        /// <returns></returns>
        public static string GetValueUnit(int unitId)
        {
            string ret = string.Empty;

            Dictionary<int, string> unitsNameMap = Drivewizard.Application.InverterInformation.GetInstance().GetInverterDbData().GetUnitsMap();

            if (unitsNameMap != null && unitId != -1)
            {
                ret = unitsNameMap.ContainsKey(unitId) ? unitsNameMap[unitId] : null;

                if (ret == null)
                {
                    ret = string.Empty;
                }
            }

            return ret;
        }

        /// <summary>
        /// Convert the contents of the attribute to -----
        /// </summary>
        /// <param name="value">value</param>
        /// <returns></returns>
        public static string GetParameterNoText(int value)
        {
            string retStr = string.Empty;

            // 0 means no parameter. Unknown values show as 4-digit upper-case hex, for example
            // 0x2105 becomes "2105".
            if (value == 0)
            {
                //The parameter corresponding to the value does not exist
                retStr = "----";
            }
            else if (Drivewizard.Application.InverterInformation.GetInstance().GetInverterDbData().GetFavoritParameter().ContainsKey(value))
            {
                retStr = Drivewizard.Application.InverterInformation.GetInstance().GetInverterDbData().GetFavoritParameter()[value];
            }
            else
            {
                retStr = string.Format("{0:X4}", value);
            }

            return retStr;
        }

        /// <summary>
        /// 	[Monitor Parameters]
        ///   U1-01, U4-40 ...
        ///  </summary>
        /// <param name="paramNo"></param>
        /// <returns></returns>
        public static bool IsMonitorParam(string paramNo)
        {
            if (paramNo != null)
            {
                if (paramNo.StartsWith("U") || paramNo.StartsWith("u"))
                {
                    //モニタパラメータ
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Parameter to confirm Cxxx,Uxxx,xxxxU ... etc
        /// 
        /// Return can format parameter
        /// </summary>
        /// <param name="parameterNo">Parameter</param>
        /// <returns>is convert</returns>
        public static bool IsConvertUxParameter(string parameterNo)
        {
            bool ret = false;

            InverterDbData inverterData = Drivewizard.Application.InverterInformation.GetInstance().GetInverterDbData();

            if (inverterData != null)
            {
                Dictionary<string, DbPagerParameterModel.Category.SubCategory.Item> itemMap =
                        inverterData.GetParameterParameterMap();

                // The lookup key is lower-case and a missing key gives false. parameterNo must not
                // be null.
                if (itemMap.ContainsKey(parameterNo.ToLower()))
                {
                    ret = (itemMap[parameterNo.ToLower()].convertUx == 1) ? true : false;
                }
            }

            return ret;
        }
    }
}
