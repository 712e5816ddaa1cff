/*
 * Describes a footer of up to five function buttons, plus a native-style switch and a height. Each
 * slot has a label, three icon names, an enabled flag and the action to run.
 * OperationFooterViewModel copies these values in RefreshFooterStyle and wraps each action in a
 * command.
 */
using System;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Footer
{
    public class OperationFooterStyle : FooterStyleBase
    {
        /// <summary>
        /// When this is true, the view model reports a button count of 0, which selects the native
        /// button layout.
        /// </summary>
        public bool IsNativeButtonStyle { get; set; }

        public string Function1Name { get; set; }
        public string Function1NormalIcon { get; set; }
        public string Function1HighlightIcon { get; set; }
        public string Function1DisabledIcon { get; set; }
        public bool IsEnabledFunction1 { get; set; }
        /// <summary>
        /// This may stay null, because the view model's command checks for null before invoking it.
        /// </summary>
        public Action Function1Action { get; set; }

        public string Function2Name { get; set; }
        public string Function2NormalIcon { get; set; }
        public string Function2HighlightIcon { get; set; }
        public string Function2DisabledIcon { get; set; }
        public Action Function2Action { get; set; }
        public bool IsEnabledFunction2 { get; set; }

        public string Function3Name { get; set; }
        public string Function3NormalIcon { get; set; }
        public string Function3HighlightIcon { get; set; }
        public string Function3DisabledIcon { get; set; }
        public Action Function3Action { get; set; }
        public bool IsEnabledFunction3 { get; set; }

        public string Function4Name { get; set; }
        public string Function4NormalIcon { get; set; }
        public string Function4HighlightIcon { get; set; }
        public string Function4DisabledIcon { get; set; }
        public Action Function4Action { get; set; }
        public bool IsEnabledFunction4 { get; set; }

        public string Function5Name { get; set; }
        public string Function5NormalIcon { get; set; }
        public string Function5HighlightIcon { get; set; }
        public string Function5DisabledIcon { get; set; }
        public Action Function5Action { get; set; }
        public bool IsEnabledFunction5 { get; set; }

        public double FooterHeight { get; set; } = 100;

        /// <summary>
        /// Slots start enabled, so a caller only switches off the ones it wants greyed out. The Id
        /// is the same for every instance of this style.
        /// </summary>
        public OperationFooterStyle()
        {
            this.Id = "F0001";
            IsEnabledFunction1 = true;
            IsEnabledFunction2 = true;
            IsEnabledFunction3 = true;
            IsEnabledFunction4 = true;
            IsEnabledFunction5 = true;
        }
    }
}
