/*
 * View model for a dialog that shows auto-tuning progress: a frequency, an output current, a
 * progress bar and a percentage text. Another view model pushes updates as a dictionary through
 * ReciveNotifyFronContentViewModel. Each setter goes through SetProperty, so the bound view
 * refreshes. The cancel button closes the dialog with a false result.
 */
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Utils;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Text;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// オートチューニング結果表示ダイアログのVM
    /// </summary>
    public class AutoTuningStepDialogViewModel : DialogViewModelBase
    {
        public AutoTuningStepDialogViewModel() : base()
        {
            Title = ResourceUtil.GetString(Strings.dialog_progress_inverter_auto_tuning_title);
            FreqTitle = ResourceUtil.GetString(Strings.dialog_auto_tuning_freq_title);
            OutCurrentTitle = ResourceUtil.GetString(Strings.dialog_auto_tuning_out_current_title);

            NegativeButtonText = ResourceUtil.GetString(Strings.dialog_button_cancel);

            // The bar starts empty, matching the initial "0 %" text in Rate.
            this.ProgressValue = 0.0;

            // Cancel only closes the dialog with false.
            NegativeCommand = new DelegateCommand(() =>
            {
                CloseDialog(false);
            });
        }

        public String FreqTitle { get; set; }

        public String OutCurrentTitle { get; set; }

        private String freqValue;
        public String FreqValue
        {
            get
            {
                return this.freqValue;
            }
            set
            {
                SetProperty(ref this.freqValue, value);
            }
        }

        private String outCurrentValue;
        public String OutCurrentValue
        {
            get
            {
                return this.outCurrentValue;
            }
            set
            {
                SetProperty(ref this.outCurrentValue, value);
            }
        }


        /// <summary>
        /// A fraction, not a percent: a Rate entry of 45 becomes 0.45 here.
        /// </summary>
        private double progressValue;
        public double ProgressValue
        {
            get
            {
                return this.progressValue;
            }
            set
            {
                SetProperty(ref this.progressValue, value);
            }
        }

        private String rate = "0 %";
        public String Rate
        {
            get => this.rate;
            set
            {
                SetProperty(ref this.rate, value);
            }
        }

        /// <summary>
        /// Each key is optional, and a missing key keeps its previous value. A param that is not a
        /// Dictionary&lt;string, object&gt; is ignored.
        /// </summary>
        public override void ReciveNotifyFronContentViewModel(object param)
        {
            var dic = param as Dictionary<string, object>;
            if(dic != null)
            {
                if(dic.ContainsKey("FreqValue"))
                {
                    FreqValue = dic["FreqValue"].ToString();
                }
                if (dic.ContainsKey("OutCurrentValue"))
                {
                    OutCurrentValue = dic["OutCurrentValue"].ToString();
                }
                if (dic.ContainsKey("Rate"))
                {
                    // The value must be a boxed double; a boxed int makes this cast throw
                    // InvalidCastException.
                    double percent = (double)dic["Rate"];
                    ProgressValue = percent / 100;
                    // For example, 45.5 gives a ProgressValue of 0.455 and a Rate of "45.5 %". The
                    // number is formatted with the current culture.
                    Rate = String.Format(percent.ToString() + " %");
                }
            }
        }
    }
}
