/*
 * Shows one monitored value in a dialog and, for bit-type data, up to eight on/off bit indicators,
 * each with a description. Initialize and ReciveNotifyFronContentViewModel both hand a
 * string-keyed dictionary to UpdateMonitorData, so the same instance can be refilled with new
 * readings while the dialog stays open. UpdateMonitorData always reads Title, ParameterValue and
 * IsBitData. Only when IsBitData is true does it walk bits 0 through 7, showing a bit only if its
 * IsBitN key exists. The dialog's single button closes it with false as the result.
 */
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Utils;
using Prism.Commands;
using System.Collections.Generic;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// モニタ詳細ダイアログVM
    /// </summary>
    public class MonitorDetailDialogViewModel : DialogViewModelBase
    {
        /// <summary>
        /// Image file names assigned to BitImage0 through BitImage7: a true IsBitN entry selects
        /// BitOnImage and a false one selects BitOffImage.
        /// </summary>
        private const string BitOnImage = "bit_on.png";
        private const string BitOffImage = "bit_off.png";

        /// <summary>
        /// 値
        /// </summary>
        private string parameterValue;

        /// <summary>
        /// Bit0のビジビリティ
        /// </summary>
        public bool IsVisibleBit0 { get; set; }

        /// <summary>
        /// Bit1のビジビリティ
        /// </summary>
        public bool IsVisibleBit1 { get; set; }

        /// <summary>
        /// Bit2のビジビリティ
        /// </summary>
        public bool IsVisibleBit2 { get; set; }

        /// <summary>
        /// Bit3のビジビリティ
        /// </summary>
        public bool IsVisibleBit3 { get; set; }

        /// <summary>
        /// Bit4のビジビリティ
        /// </summary>
        public bool IsVisibleBit4 { get; set; }

        /// <summary>
        /// Bit5のビジビリティ
        /// </summary>
        public bool IsVisibleBit5 { get; set; }

        /// <summary>
        /// Bit6のビジビリティ
        /// </summary>
        public bool IsVisibleBit6 { get; set; }

        /// <summary>
        /// Bit7のビジビリティ
        /// </summary>
        public bool IsVisibleBit7 { get; set; }

        /// <summary>
        /// 値
        /// </summary>
        public string ParameterValue
        {
            get { return parameterValue; }
            set { SetProperty(ref parameterValue, value); }
        }

        /// <summary>
        /// Bit情報Gridの表示有無
        /// </summary>
        public bool IsVisibleBitInfoGrid { get; set; }

        /// <summary>
        /// Backing field for BitImage0; it stays null until an update with bit data contains an
        /// IsBit0 key, and the same holds for the other bitImage fields.
        /// </summary>
        private string bitImage0;
        /// <summary>
        /// Bit0のイメージ
        /// </summary>
        public string BitImage0
        {
            get { return bitImage0; }
            set { SetProperty(ref bitImage0, value); }
        }

        /// <summary>
        /// Bit0
        /// </summary>
        public string BitDescription0 { get; set; }

        private string bitImage1;
        /// <summary>
        /// Bit1のイメージ
        /// </summary>
        public string BitImage1
        {
            get { return bitImage1; }
            set { SetProperty(ref bitImage1, value); }
        }

        /// <summary>
        /// Bit1
        /// </summary>
        public string BitDescription1 { get; set; }

        private string bitImage2;
        /// <summary>
        /// Bit2のイメージ
        /// </summary>
        public string BitImage2
        {
            get { return bitImage2; }
            set { SetProperty(ref bitImage2, value); }
        }

        /// <summary>
        /// Bit2
        /// </summary>
        public string BitDescription2 { get; set; }

        private string bitImage3;
        /// <summary>
        /// Bit3のイメージ
        /// </summary>
        public string BitImage3
        {
            get { return bitImage3; }
            set { SetProperty(ref bitImage3, value); }
        }

        /// <summary>
        /// Bit3
        /// </summary>
        public string BitDescription3 { get; set; }

        private string bitImage4;
        /// <summary>
        /// Bit4のイメージ
        /// </summary>
        public string BitImage4
        {
            get { return bitImage4; }
            set { SetProperty(ref bitImage4, value); }
        }

        /// <summary>
        /// Bit4
        /// </summary>
        public string BitDescription4 { get; set; }

        private string bitImage5;
        /// <summary>
        /// Bit5のイメージ
        /// </summary>
        public string BitImage5
        {
            get { return bitImage5; }
            set { SetProperty(ref bitImage5, value); }
        }

        /// <summary>
        /// Bit5
        /// </summary>
        public string BitDescription5 { get; set; }

        private string bitImage6;
        /// <summary>
        /// Bit6のイメージ
        /// </summary>
        public string BitImage6
        {
            get { return bitImage6; }
            set {SetProperty(ref bitImage6, value); }
        }

        /// <summary>
        /// Bit6
        /// </summary>
        public string BitDescription6 { get; set; }

        private string bitImage7;
        /// <summary>
        /// Bit7のイメージ
        /// </summary>
        public string BitImage7
        {
            get { return bitImage7; }
            set { SetProperty(ref bitImage7, value); }
        }

        /// <summary>
        /// Bit7
        /// </summary>
        public string BitDescription7 { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MonitorDetailDialogViewModel()
        {
            // ボタン テキスト、クリックイベント
            NegativeButtonText = ResourceUtil.GetString(Strings.dialog_button_ok);
            // Only the negative button gets text and a command here, and it closes the dialog
            // passing false.
            NegativeCommand = new DelegateCommand(() =>
            {
                CloseDialog(false);
            });
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="param">[引数]情報</param>
        public override void Initialize(Dictionary<string, object> param)
        {
            // With a null dictionary nothing is set, so every bit stays hidden and every BitImage
            // stays null.
            if (param != null)
            {
                // 情報を更新
                UpdateMonitorData(param);
            }
        }

        /// <summary>
        /// Contentからの通知を受け取る
        /// </summary>
        /// <param name="param">[引数]情報</param>
        public override void ReciveNotifyFronContentViewModel(object param)
        {
            // The as-cast turns any payload that is not a Dictionary<string, object> into null, so
            // such notifications are dropped without an update.
            var dic = param as Dictionary<string, object>;
            if (dic != null)
            {
                // 情報を更新
                UpdateMonitorData(dic);
            }
        }

        /// <summary>
        /// モニタ情報を更新
        /// </summary>
        /// <param name="data">[引数]情報</param>
        private void UpdateMonitorData(Dictionary<string, object> data)
        {
            // Title, ParameterValue and IsBitData must all be present with non-null values; the
            // dictionary indexer throws KeyNotFoundException on a missing key, and ToString on a
            // null value throws.
            Title = data["Title"].ToString();
            ParameterValue = data["ParameterValue"].ToString();
            // The unboxing cast needs a boxed bool and throws InvalidCastException for any other
            // type. When the value is false the bit block is skipped, so IsVisibleBitN, BitImageN
            // and BitDescriptionN keep whatever an earlier update left in them.
            IsVisibleBitInfoGrid = (bool)data["IsBitData"];

            // Bit情報Gridの表示対象であるなら
            if (IsVisibleBitInfoGrid)
            {
                // Bit0
                IsVisibleBit0 = data.ContainsKey("IsBit0");
                // Visibility depends only on whether the key exists, not on its value, so a bit
                // whose state is false is still shown, with the off image.
                if (IsVisibleBit0)
                {
                    // Example: for IsBit0 = true, IsBit3 = false and no other IsBit keys, bit 0
                    // shows bit_on.png, bit 3 shows bit_off.png, and bits 1, 2 and 4 to 7 are
                    // hidden.
                    BitImage0 = (bool)data["IsBit0"] ? BitOnImage : BitOffImage;
                    // Whenever IsBitN is present, BitDescriptionN must also be present and
                    // non-null, or the update throws partway through and leaves the later bits
                    // unchanged.
                    BitDescription0 = data["BitDescription0"].ToString();
                }

                // Bit1
                IsVisibleBit1 = data.ContainsKey("IsBit1");
                // Bits 1 to 7 follow the same steps as bit 0, each with its own IsBitN and
                // BitDescriptionN keys.
                if (IsVisibleBit1)
                {
                    BitImage1 = (bool)data["IsBit1"] ? BitOnImage : BitOffImage;
                    BitDescription1 = data["BitDescription1"].ToString();
                }

                // Bit2
                IsVisibleBit2 = data.ContainsKey("IsBit2");
                if (IsVisibleBit2)
                {
                    BitImage2 = (bool)data["IsBit2"] ? BitOnImage : BitOffImage;
                    BitDescription2 = data["BitDescription2"].ToString();
                }

                // Bit3
                IsVisibleBit3 = data.ContainsKey("IsBit3");
                if (IsVisibleBit3)
                {
                    BitImage3 = (bool)data["IsBit3"] ? BitOnImage : BitOffImage;
                    BitDescription3 = data["BitDescription3"].ToString();
                }

                // Bit4
                IsVisibleBit4 = data.ContainsKey("IsBit4");
                if (IsVisibleBit4)
                {
                    BitImage4 = (bool)data["IsBit4"] ? BitOnImage : BitOffImage;
                    BitDescription4 = data["BitDescription4"].ToString();
                }

                // Bit5
                IsVisibleBit5 = data.ContainsKey("IsBit5");
                if (IsVisibleBit5)
                {
                    BitImage5 = (bool)data["IsBit5"] ? BitOnImage : BitOffImage;
                    BitDescription5 = data["BitDescription5"].ToString();
                }

                // Bit6
                IsVisibleBit6 = data.ContainsKey("IsBit6");
                if (IsVisibleBit6)
                {
                    BitImage6 = (bool)data["IsBit6"] ? BitOnImage : BitOffImage;
                    BitDescription6 = data["BitDescription6"].ToString();
                }

                // Bit7
                IsVisibleBit7 = data.ContainsKey("IsBit7");
                if (IsVisibleBit7)
                {
                    // Bit 7 is the last key checked, so entries such as IsBit8 are never read and
                    // at most eight bits can be shown.
                    BitImage7 = (bool)data["IsBit7"] ? BitOnImage : BitOffImage;
                    BitDescription7 = data["BitDescription7"].ToString();
                }
            }
        }
    }
}
