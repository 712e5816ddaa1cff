/*
 * Holds the state of a progress dialog. Initialize reads the message, cancel-button flag and title
 * from a parameter dictionary, then shows a zero rate. After that, the content view model pushes
 * dictionaries carrying a "Rate" percentage. Each one updates both the padded text label and the
 * 0-to-1 progress value.
 */
namespace DriveWizard.UI.Dialog
{
    using System.Collections .Generic ;

    using Ixbeza.Xamarin.Framework.Base;
    using static DriveWizard.Application.ResourceDefine;
    using DriveWizard.Utils;

    public class ProgressStepDialogViewModel : DialogViewModelBase
    {
        private double progressValue;

        public double ProgressValue
        {
            get { return this.progressValue; }
            set { this.SetProperty(ref this.progressValue, value); }
        }

        #region Rate Property
        private string rate = string.Empty;

        public string Rate
        {
            get { return rate; }
            set { this.SetProperty(ref this.rate, value); }
        }
        #endregion

        public string Message { get; set; }

        public bool IsVisibleMessage
        {
            get
            {
                return !string.IsNullOrWhiteSpace(this.Message);
            }
        }

        /// <summary>
        /// The unit suffix comes from a string resource and is appended after every formatted rate.
        /// </summary>
        private readonly string unit =ResourceUtil.GetString( Strings.dialog_progress_bar_percent);

        public bool IsVisibleNegativeButton { get; set; }

        public ProgressStepDialogViewModel()
        {
            this.ProgressValue = 0.0;
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            Dictionary<string, object> data = param;

            if (data != null)
            {
                this.Message = param.ContainsKey("Message")
                    ? param["Message"].ToString()
                    : string.Empty;

                // The button is shown only when "Cancel" is present, non-null and holds a boxed
                // bool; any other boxed type makes the cast throw.
                this.IsVisibleNegativeButton = param.ContainsKey("Cancel") &&param["Cancel"]!=null
                    ? (bool)param["Cancel"]
                    : false;

                base.Title = param.ContainsKey("Title")
                    ? data["Title"].ToString()
                    : string.Empty;
            }

            // Shows the start state even when param is null, e.g. "    0" followed by the unit.
            var str = this.CreateProgressStr(0);
            this.Rate = str;
        }
        public override void ReciveNotifyFronContentViewModel(object param)
        {
            var data = param as Dictionary<string, object>;
            if (data!=null && data.ContainsKey("Rate"))
            {
                // Rate is a percentage and must be boxed as a double, since a boxed int makes this
                // unboxing cast throw; for example, 45.0 gives a ProgressValue of 0.45.
                var value = (double)data["Rate"];
                var str = this.CreateProgressStr(value);
                this.Rate = str;
                this.ProgressValue = value / 100;
            }
        }
        private string CreateProgressStr(double value)
        {
            var rateString = value.ToString();
            // The number is right-aligned to a width of five, so 7.5 becomes "  7.5" before the
            // unit; longer strings are not cut.
            return $"{rateString,5}{unit}";
        }
    }
}
