/*
 * Holds the shared state and command wiring for the parameter editing dialogs. Initialize takes
 * the parameter, either a ParameterLineData or a FavoriteParameterData copied into a new
 * ParameterLineData. It then computes the maximum, minimum, digit limit and decimal places and
 * fills the displayed text in decimal, hexadecimal or binary form. Keypad taps reach the virtual
 * InputAction, which is empty here and overridden by subclasses. OK runs the virtual
 * PositiveAction: it converts the text back to an integer, writes it and a minus flag into mData,
 * mirrors them into the favourite object when present, and closes with the data, while Cancel
 * closes with null. The helpers convert between display formats and measure the digit count and
 * decimal places of typed text.
 */
using System;
using System.Collections.Generic;
using Drivewizard.Application;
using Prism.Commands;
using DriveWizard.Component.Memobus.Utils;
using Ixbeza.Xamarin.Framework.Base;
using DriveWizard.Utils;
using DriveWizard.Utils.DataItem;

namespace DriveWizard.UI.Dialog
{
    public class ParameterEditorDialogViewModel : DialogViewModelBase
    {
        /// <summary>
        /// Keys read from the dictionary given to Initialize; KeyRetParameterData is the key of the
        /// edited data in the dictionary given to CloseDialog.
        /// </summary>
        public const string KeyDataOrder = "key_data_order";
        public const string KeyParameterNo = "key_parameter_no";
        public const string KeySetValue = "key_set_value";
        public const string KeyShoildValueChange = "key_should_value_change";
        public const string KeyRetParameterData = "Key_ret_parameter_data";

        /// 10進表示
        private const int NumberFormat10 = 0;

        /// 16進表示
        private const int NumberFormat16 = 1;

        /// 2進表示
        private const int NumberFormat2 = 2;

        /// <summary>　1回目フラグ　</summary>
        protected bool mFirstInput;

        /// <summary>　最大値　</summary>
        protected decimal mMaxValue;

        /// <summary>　最小値　</summary>
        protected decimal mMinValue;

        /// <summary>　最大桁数　</summary>
        protected int mMaxDigit;

        /// <summary>　小数点位置　</summary>
        protected int mNumOfDecimalPlaces;

        /// <summary>
        /// The parameter being edited; filled by SetModelValue before InitializeView reads it, and
        /// returned to the caller on OK.
        /// </summary>
        protected ParameterLineData mData;

        /// <summary>
        /// Non-null only when the dialog was opened with a FavoriteParameterData; PositiveAction
        /// then copies the result back into it.
        /// </summary>
        protected FavoriteParameterData mSaveFavoriteData;

        /// <summary>
        /// Set by InitializeView for the two password parameters; such a dialog starts from 0 and
        /// lets OK close even when the value is unchanged.
        /// </summary>
        protected bool isPassword;

        /// <summary>　ID定義リスト　</summary>
        protected string[] mKeyIdList;

        /// <summary>
        /// Bound to InputAction by the constructor; its string argument is the tapped key's label.
        /// </summary>
        public DelegateCommand<string> InputButtonCommand { get; set; }

        private string parameterNo = string.Empty;
        public string ParameterNo
        {
            get
            {
                return parameterNo;
            }

            set
            {
                SetProperty(ref parameterNo, value);
            }
        }

        private string parameterName = string.Empty;
        public string ParameterName
        {
            get
            {
                return parameterName;
            }

            set
            {
                SetProperty(ref parameterName, value);
            }
        }

        private string unitName = string.Empty;
        public string UnitName
        {
            get
            {
                return unitName;
            }

            set
            {
                SetProperty(ref unitName, value);
            }
        }

        /// <summary>
        /// The object passed under KeyDataOrder; null yields an empty ParameterLineData.
        /// </summary>
        public object DataOrder { get; set; }


        /// <summary>
        /// Defaults to true when Initialize receives no KeyShoildValueChange entry; while true, OK
        /// with an unchanged value shows a toast instead of closing.
        /// </summary>
        public bool ShoildValueChange { get; set; }

        private string  setValue;
        /// <summary>
        /// Text shown and edited in the dialog, in the parameter's display format, so it holds
        /// hexadecimal or binary digits for those formats.
        /// </summary>
        public string SetValue
        {
            get
            {
                return setValue;
            }

            set
            {
                SetProperty(ref setValue, value);
            }
        }

        private bool isVisibleParameterNo;
        public bool IsVisibleParameterNo
        {
            get
            {
                return isVisibleParameterNo;
            }

            set
            {
                SetProperty(ref isVisibleParameterNo, value);
            }
        }

        private bool isEnabledPositiveButton;
        public bool IsEnabledPositiveButton
        {
            get
            {
                return isEnabledPositiveButton;
            }

            set
            {
                SetProperty(ref isEnabledPositiveButton, value);
            }
        }

        private bool isEnabledDecimalPointButton;
        public bool IsEnabledDecimalPointButton
        {
            get
            {
                return isEnabledDecimalPointButton;
            }

            set
            {
                SetProperty(ref isEnabledDecimalPointButton, value);
            }
        }

        public ParameterEditorDialogViewModel() : base()
        {

            // Commands call the virtual methods, so a subclass changes keypad and OK behaviour
            // only by overriding InputAction and PositiveAction; Cancel closes with a null result.
            this.PositiveButtonText = ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.dialog_button_ok);
            this.NegativeCommand = new DelegateCommand(() =>
            {
                this.CloseDialog(null);
            });

            this.PositiveCommand = new DelegateCommand(this.PositiveAction);

           this.InputButtonCommand = new DelegateCommand<string>(this.InputAction);

        }

        public override void Initialize(Dictionary<string, object> param)
        {
            this.DataOrder = param != null && param.ContainsKey(KeyDataOrder)
            ? param[KeyDataOrder]
            : null;
            // The (bool) cast throws InvalidCastException if the entry holds anything other than a
            // bool.
            this.ShoildValueChange = param != null && param.ContainsKey(KeyShoildValueChange)
                ? (bool)param[KeyShoildValueChange]
                : true;
            // Order matters: SetModelValue must fill mData before InitializeView reads it, and the
            // first-input flag is set last so the first digit replaces the initial text.
            SetModelValue();


            InitializeView();

            this.SetFirstInput(true);

        }

        private void SetModelValue()
        {
            if (this.DataOrder != null)
            {
                // A ParameterLineData is used directly as mData; any other non-null object is cast
                // to FavoriteParameterData, which throws InvalidCastException for other types.
                if (DataOrder is ParameterLineData)
                {
                    this.mData = (ParameterLineData)this.DataOrder;
                }
                else
                {
                    ConvertParameterLineDate((FavoriteParameterData)DataOrder);
                }
            }
            else
            {
                this.mData = new ParameterLineData();
            }

            // Binary and hexadecimal display have no decimal point, so the point position is
            // forced to 0 and ConvertValue and ConvertValueToDecimal work on plain integers.
            if (mData.GetNumberDisplayFormat() == NumberFormat2 || mData.GetNumberDisplayFormat() == NumberFormat16)
            {
                mData.SetDecimalPoint(0);
            }
        }

        /// <summary>　パラメータお気に入りの内容のデータ変換　</summary>
        /// <param name="data">　パラメータお気に入りの内容　。</param>
        private void ConvertParameterLineDate(FavoriteParameterData data)
        {
            // Keeping the favourite object both selects favourite mode in PositiveAction and gives
            // ConvertFavoriteParameterData a target to write the result back into.
            this.mSaveFavoriteData = data;
            this.mData = new ParameterLineData();
            mData.SetParameterNo(data.GetFavoriteParameterNo());
            mData.SetParameterValue(Convert.ToInt32(data.GetFavoriteParameterValue()));
            mData.SetParameterName(data.GetFavoriteParameterName());
            mData.SetValueMax(data.GetValueMax());
            mData.SetValueMin(data.GetValueMin());
            mData.SetValueInit(data.GetValueInit());
            mData.SetDecimalPoint(data.GetDecimalPoint());
            mData.SetUnitId(data.GetUnitId());
            mData.SetIsMinusSign(data.IsMinusSign());
            mData.SetNumberDisplayFormat(data.GetNumberDisplayFormat());
        }

        /// <summary>　パラメータお気に入りの内容のデータ変換　</summary>
        /// <param name="data">　パラメータお気に入りの内容　。</param>
        protected void ConvertFavoriteParameterData(ParameterLineData data)
        {
            // Inverse of ConvertParameterLineDate, field by field; it needs mSaveFavoriteData to
            // be non-null, which PositiveAction checks before calling it.
            this.mSaveFavoriteData.SetFavoriteParameterNo(data.GetParameterNo());
            this.mSaveFavoriteData.SetFavoriteParameterValue(Convert.ToInt32(data.GetParameterValue()));
            this.mSaveFavoriteData.SetFavoriteParameterName(data.GetParameterName());
            this.mSaveFavoriteData.SetValueMax(data.GetValueMax());
            this.mSaveFavoriteData.SetValueMin(data.GetValueMin());
            this.mSaveFavoriteData.SetValueInit(data.GetValueInit());
            this.mSaveFavoriteData.SetDecimalPoint(data.GetDecimalPoint());
            this.mSaveFavoriteData.SetUnitId(data.GetUnitId());
            this.mSaveFavoriteData.SetIsMinusSign(data.IsMinusSign());
            this.mSaveFavoriteData.SetNumberDisplayFormat(data.GetNumberDisplayFormat());
        }

        /// <summary>
        /// Viewの初期表示。
        /// </summary>
        private void InitializeView()
        {
            // The parameter number is shown only when one is set; the name is shown either way.
            if (!string.IsNullOrEmpty(mData.GetParameterNo()))
            {
                IsVisibleParameterNo = true;
                ParameterNo = mData.GetParameterNo();
                ParameterName = mData.GetParameterName();
            }
            else
            {
                IsVisibleParameterNo = false;
                ParameterName = mData.GetParameterName();
            }

            // Both bounds are scaled with MemobusUtils.CorrectDigitValue and parsed to decimals,
            // and the digit limit and allowed decimal places come from the maximum only: a maximum
            // text of "655.35" gives mMaxDigit 6, since GetPrecision counts the point, and
            // mNumOfDecimalPlaces 2.
            var reheckMaxValue = MemobusUtils.CorrectDigitValue(this.mData.GetValueMax().ToString(), this.mData.GetDecimalPoint());

            mMaxValue = ConvertStringToDecimal(reheckMaxValue);
            var recheckMinValue = MemobusUtils.CorrectDigitValue(this.mData.GetValueMin().ToString(), this.mData.GetDecimalPoint());
            mMinValue = ConvertStringToDecimal(recheckMinValue);
            mMaxDigit = GetPrecision(mMaxValue.ToString());
            mNumOfDecimalPlaces = GetScale(mMaxValue.ToString());
            var parameterValue = mData.GetParameterValue();
            var parameterNo = mData.GetParameterNo();
            // Parameters whose number matches the password or password-setting id, compared
            // case-insensitively, never show their stored value; the dialog starts from 0 instead.
            if (!string.IsNullOrWhiteSpace(parameterNo))
            {
                if (parameterNo.ToLower() == InverterInformation.GetInstance().GetFixedId().GetPassword().ToLower() || parameterNo.ToLower() == InverterInformation.GetInstance().GetFixedId().GetPasswordSetting().ToLower())
                {
                    parameterValue = 0;
                    isPassword = true;
                }
            }
            var value = MemobusUtils.CorrectDigitValue(parameterValue.ToString(), this.mData.GetDecimalPoint());
            // Decimal display keeps the scaled text, hexadecimal and binary convert the integer,
            // and a failed conversion shows "0".
            SetValue = ConvertValue(value);

            // A unit equal to the hyphen resource string, or an empty unit, hides the unit label.
            if (ResourceUtil.GetString(DriveWizard.Application.ResourceDefine.Strings.hyphen).Equals(mData.GetValueUnit()) || string.IsNullOrEmpty(mData.GetValueUnit()))
            {
                this.UnitName = string.Empty;
            }
            else
            {
                this.UnitName = mData.GetValueUnit();
            }
        }

        /// <summary>
        /// InputAction overrides read this flag: while it is true, the next digit replaces the text
        /// instead of being appended.
        /// </summary>
        protected void SetFirstInput(bool value)
        {
            this.mFirstInput = value;
        }

        protected bool GetFirstInput()
        {
            return this.mFirstInput;
        }

        /// <summary>
        /// ポジティブボタンタップ時の処理
        /// </summary>
        protected virtual void PositiveAction()
        {
            var newSetValue = SetValue;
            // This first conversion is used only to detect an unchanged value; the stored number
            // is derived separately below.
            newSetValue = this.ConvertValueToDecimal(newSetValue);

            newSetValue = MemobusUtils.BackCollectDigitValue(newSetValue, this.mData.GetDecimalPoint());
            int parameterInputValue = Convert.ToInt32(newSetValue);
            if (!isPassword && ShoildValueChange && parameterInputValue == this.mData.GetParameterValue())
            {
                DriveWizard.Utils.ToastUtil.ShowToast(DriveWizard.Application.ResourceDefine.Strings.toast_error_parameter_not_chenged);
                return;
            }

            var dic = new Dictionary<string, object>();
            // The stored value is the magnitude with the point removed: "-12.5" becomes "125", and
            // the sign is kept only through SetIsMinusSign below.
            var newValue = SetValue.Replace(".", "");
            newValue = newValue.Replace("-", "");

            var number = 0;

            newValue = ConvertValueToDecimal(newValue);

            // If parsing fails, number is left at 0 by TryParse, and 0 is then written as the
            // parameter value.
            int.TryParse(newValue, out number);


            mData.SetParameterValue(number);

            var isMinusSign = false;
            if (0 <= SetValue.IndexOf('-'))
            {
                isMinusSign = true;
            }

            mData.SetIsMinusSign(isMinusSign);
            // A favourite source gets the new value copied back before closing; either way the
            // caller receives mData.
            if (mSaveFavoriteData != null)
            {
                this.ConvertFavoriteParameterData(mData);
                dic.Add(KeyRetParameterData, mData);
            }
            else
            {
                dic.Add(KeyRetParameterData, mData);
            }

            this.CloseDialog(dic);
        }

        /// <summary>
        /// テンキーボタンタップ時の処理
        /// </summary>
        /// <param name="inputValue">tap時、key入力ID</param>
        protected virtual void InputAction(string inputValue)
        {
        }

        /// <summary>
        /// 入力文字の桁数取得
        /// </summary>
        /// <param name="value">パラメータ値</param>
        /// <returns>入力文字の桁数</returns>
        protected int GetPrecision(string value)
        {
            // Counts the characters of the absolute value, point included and sign excluded, with
            // trailing fractional zeros dropped by the format. "-12.50" formats as "12.5" and
            // gives 4, "-300" gives 3, and unparseable text counts as "0" and gives 1.
            decimal localValue = new decimal();
            int countDigit = 0;
            if (decimal.TryParse(value, out localValue))
            {
                localValue = Math.Abs(localValue);
            }

            int index = localValue.ToString().IndexOf('.');

            if (0 <= index)
            {
                countDigit = localValue.ToString("#0.0##########").Length;
            }
            else
            {
                countDigit = localValue.ToString().Length;
            }

            return countDigit;
        }

        /// <summary>
        /// 小数表示桁数データ取得
        /// </summary>
        /// <param name="value">パラメータ値</param>
        /// <returns>小数表示桁数</returns>
        protected int GetScale(string value)
        {
            // Counts the characters after the point as decimal.ToString prints the absolute value,
            // so trailing zeros count, unlike in GetPrecision: "12.50" gives 2, while "-7" and
            // unparseable text give 0.
            decimal localValue = new decimal();
            int scale = 0;
            if (decimal.TryParse(value, out localValue))
            {
                localValue = Math.Abs(localValue);
            }

            int index = localValue.ToString().IndexOf('.');

            if (0 <= index)
            {
                scale = localValue.ToString().Substring(index + 1).Length;
            }
            else
            {
                scale = 0;
            }

            return scale;
        }

        /// <summary>
        /// String型整数を10進Decimal型に変換する
        /// </summary>
        /// <param name="value">パラメータ値</param>
        /// <returns>10進Decimal値</returns>
        protected decimal ConvertStringToDecimal(string value)
        {
            decimal localValue = new decimal();

            // 文字列をDecimal型に変換
            if (!decimal.TryParse(value, out localValue))
            {
                // Unparseable text saturates by its leading sign, so a range check treats, for
                // example, a digit string too long for decimal as beyond the maximum.
                if (value.StartsWith("-"))
                {// 負の値は、Decimalの範囲の最大値の負の値を返す
                    localValue = decimal.MinValue;
                }
                else
                {// 正の値は、Decimalの範囲の最大値を返す
                    localValue = decimal.MaxValue;
                }
            }
            return localValue;
        }

        /// <summary>　表示フォーマット10、16、２に対して表示値取得　</summary>
        /// <param name="value">　パラメータ値　。</param>
        /// <returns> string </returns>
        private string ConvertValue(string value)
        {
            // "0" is returned when the format is unknown or a conversion throws; hexadecimal turns
            // "255" into "FF", and every result is upper-cased.
            string setValue = "0";
            try
            {
                var numberDisplayFormat = this.mData.GetNumberDisplayFormat();
                switch (numberDisplayFormat)
                {
                    // 2進表示
                    case NumberFormat2:
                        setValue = BinaryValue(value);
                        break;

                    // 10進表示
                    case NumberFormat10:
                        setValue = value;
                        break;

                    // 16進表示
                    case NumberFormat16:
                        numberDisplayFormat = Convert.ToInt32(value);
                        setValue = numberDisplayFormat.ToString("X");
                        break;

                    default:
                        // 何もしない
                        break;
                }
            }
            catch (Exception)
            {
                return setValue;
            }

            return setValue.ToUpper();
        }

        /// <summary>
        ///  Covert value to Decimal format
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>Decimal</returns>
        protected string ConvertValueToDecimal(string value)
        {
            // Inverse of ConvertValue: binary or hexadecimal digits are parsed in base 2 or 16 and
            // returned as decimal text, e.g. "FF" gives "255"; decimal text passes through, and an
            // unknown format or parse failure yields "0".
            var setValue = "0";
            try
            {
                var number = this.mData.GetNumberDisplayFormat();
                switch (number)
                {
                    // 2進表示
                    case NumberFormat2:
                        number = Convert.ToInt32(value, 2);
                        setValue = number.ToString();
                        break;

                    // 10進表示
                    case NumberFormat10:
                        setValue = value;
                        break;

                    // 16進表示
                    case NumberFormat16:
                        number = Convert.ToInt32(value, 16);
                        setValue = number.ToString();
                        break;

                    default:
                        // 何もしない
                        break;
                }
            }
            catch (Exception)
            {
                return setValue;
            }

            return setValue.ToUpper();
        }


        protected string BinaryValue(string value)
        {
            // The width passed to MemobusUtils.GetBits comes from the binary digit count: 5
            // ("101", 3 digits) gives 8, 255 (8 digits) takes the first branch and gives 8, and
            // 300 (9 digits) gives 8 + 1 * 8 = 16.
            var bitsLen = Convert.ToString(Convert.ToInt32(value), 2).Length / 8;
            var bitsLen2 = Convert.ToString(Convert.ToInt32(value), 2).Length % 8;

            if (bitsLen == 1 && bitsLen2 == 0)
            {
                return MemobusUtils.GetBits(Convert.ToInt32(value), 8);
            }

            return MemobusUtils.GetBits(Convert.ToInt32(value), 8 + bitsLen * 8);
        }
    }
}
