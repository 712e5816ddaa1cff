/*
 * Exposes an OperationFooterStyle to a Prism-bound footer view. Initialize takes the style from
 * the "Style" entry of its parameters and copies its labels, icons and enabled flags through
 * RefreshFooterStyle. It also records the native-button switch and wraps each slot's action in a
 * DelegateCommand. ButtonCount derives the layout from which slots have icons, and the footer
 * converter turns that count into a view. Disposing drops the commands before the base cleanup.
 */
using System.Collections.Generic;
using Prism.Commands;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Footer
{
    public class OperationFooterViewModel : FooterViewModelBase
    {
        /// <summary>
        /// This is set only in Initialize, because RefreshFooterStyle does not update it. A
        /// refreshed style therefore cannot switch between the native and numbered layouts.
        /// </summary>
        private bool mNaviveButtonStyle;

        public string Function1Name { get; set; }
        public string Function1NormalIcon { get; set; }
        public string Function1HighlightIcon { get; set; }
        public string Function1DisableIcon { get; set; }
        /// <summary>
        /// A slot counts as visible once its normal icon is non-blank; the name is not checked
        /// here.
        /// </summary>
        public bool IsVisibleFunction1 { get { return !string.IsNullOrWhiteSpace(Function1NormalIcon); } }
        private bool isEnabledFunction1 = true;
        public bool IsEnabledFunction1
        {
            get { return isEnabledFunction1; }
            // This goes through SetProperty with the property name, unlike the name and icon
            // auto-properties. Only the enabled flags raise change notifications from this class.
            set { SetProperty(ref isEnabledFunction1, value, "IsEnabledFunction1"); }
        }

        public string Function2Name { get; set; }
        public string Function2NormalIcon { get; set; }
        public string Function2HighlightIcon { get; set; }
        public string Function2DisableIcon { get; set; }
        public bool IsVisibleFunction2 { get { return !string.IsNullOrWhiteSpace(Function2NormalIcon); } }
        private bool isEnabledFunction2 = true;
        public bool IsEnabledFunction2
        {
            get { return isEnabledFunction2; }
            set { SetProperty(ref isEnabledFunction2, value, "IsEnabledFunction2"); }
        }

        public string Function3Name { get; set; }
        public string Function3NormalIcon { get; set; }
        public string Function3HighlightIcon { get; set; }
        public string Function3DisableIcon { get; set; }
        public bool IsVisibleFunction3 { get { return !string.IsNullOrWhiteSpace(Function3NormalIcon); } }
        private bool isEnabledFunction3 = true;
        public bool IsEnabledFunction3
        {
            get { return isEnabledFunction3; }
            set { SetProperty(ref isEnabledFunction3, value, "IsEnabledFunction3"); }
        }

        public string Function4Name { get; set; }
        public string Function4NormalIcon { get; set; }
        public string Function4HighlightIcon { get; set; }
        public string Function4DisableIcon { get; set; }
        public bool IsVisibleFunction4 { get { return !string.IsNullOrWhiteSpace(Function4NormalIcon); } }
        private bool isEnabledFunction4 = true;
        public bool IsEnabledFunction4
        {
            get { return isEnabledFunction4; }
            set { SetProperty(ref isEnabledFunction4, value, "IsEnabledFunction4"); }
        }

        public string Function5Name { get; set; }
        public string Function5NormalIcon { get; set; }
        public string Function5HighlightIcon { get; set; }
        public string Function5DisableIcon { get; set; }
        /// <summary>
        /// Unlike the other slots, slot five also needs a non-blank name to be visible.
        /// </summary>
        public bool IsVisibleFunction5 { get { return !string.IsNullOrWhiteSpace(Function5Name) && !string.IsNullOrWhiteSpace(Function5NormalIcon); } }
        private bool isEnabledFunction5 = true;
        public bool IsEnabledFunction5
        {
            get { return isEnabledFunction5; }
            set { SetProperty(ref isEnabledFunction5, value, "IsEnabledFunction5"); }
        }

        /// <summary>
        /// Returns the highest visible slot, not a count of visible slots. With icons only in slots
        /// 1 and 3 it returns 3, and with no icons at all it still returns 1. Native style gives 0
        /// whatever the icons are. The value is computed on each read and raises no change
        /// notification.
        /// </summary>
        public int ButtonCount
        {
            get
            {
                if (mNaviveButtonStyle)
                {
                    return 0;
                }
                else if (IsVisibleFunction5)
                {
                    return 5;
                }
                else if (IsVisibleFunction4)
                {
                    return 4;
                }
                else if (IsVisibleFunction3)
                {
                    return 3;
                }
                else if (IsVisibleFunction2)
                {
                    return 2;
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// This is null until Initialize runs, and null again after Disposing.
        /// </summary>
        public DelegateCommand Function1Command { get; set; }

        public DelegateCommand Function2Command { get; set; }

        public DelegateCommand Function3Command { get; set; }

        public DelegateCommand Function4Command { get; set; }

        public DelegateCommand Function5Command { get; set; }

        public OperationFooterViewModel()
        {
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            // Throws if the parameters lack a "Style" key. A value of another type becomes null
            // and fails on the first read in RefreshFooterStyle.
            var style = param["Style"] as OperationFooterStyle;
            RefreshFooterStyle(style);
            mNaviveButtonStyle = style.IsNativeButtonStyle;

            // Each lambda captures this style object, so reassigning its action property later
            // changes what the command runs. A later RefreshFooterStyle with a different style
            // object leaves the commands bound to the first one.
            Function1Command = new DelegateCommand(() =>
            {
                if (style.Function1Action != null)
                    style.Function1Action();
            });

            Function2Command = new DelegateCommand(() =>
            {
                if (style.Function2Action != null)
                    style.Function2Action();
            });

            Function3Command = new DelegateCommand(() =>
            {
                if (style.Function3Action != null)
                    style.Function3Action();
            });

            Function4Command = new DelegateCommand(() =>
            {
                if (style.Function4Action != null)
                    style.Function4Action();
            });

            Function5Command = new DelegateCommand(() =>
            {
                if (style.Function5Action != null)
                    style.Function5Action();
            });
        }

        /// <summary>
        /// Copies all five slots field by field, mapping the style's DisabledIcon names onto this
        /// class's DisableIcon properties. A style that is not an OperationFooterStyle makes
        /// localStyle null, and the first read throws.
        /// </summary>
        public override void RefreshFooterStyle(FooterStyleBase style)
        {
            OperationFooterStyle localStyle = style as OperationFooterStyle;
            this.Function1Name = localStyle.Function1Name;
            this.Function1NormalIcon = localStyle.Function1NormalIcon;
            this.Function1HighlightIcon = localStyle.Function1HighlightIcon;
            this.Function1DisableIcon = localStyle.Function1DisabledIcon;
            // Assigning through the property raises a notification only when the value actually
            // changes.
            this.IsEnabledFunction1 = localStyle.IsEnabledFunction1;

            this.Function2Name = localStyle.Function2Name;
            this.Function2NormalIcon = localStyle.Function2NormalIcon;
            this.Function2HighlightIcon = localStyle.Function2HighlightIcon;
            this.Function2DisableIcon = localStyle.Function2DisabledIcon;
            this.IsEnabledFunction2 = localStyle.IsEnabledFunction2;

            this.Function3Name = localStyle.Function3Name;
            this.Function3NormalIcon = localStyle.Function3NormalIcon;
            this.Function3HighlightIcon = localStyle.Function3HighlightIcon;
            this.Function3DisableIcon = localStyle.Function3DisabledIcon;
            this.IsEnabledFunction3 = localStyle.IsEnabledFunction3;

            this.Function4Name = localStyle.Function4Name;
            this.Function4NormalIcon = localStyle.Function4NormalIcon;
            this.Function4HighlightIcon = localStyle.Function4HighlightIcon;
            this.Function4DisableIcon = localStyle.Function4DisabledIcon;
            this.IsEnabledFunction4 = localStyle.IsEnabledFunction4;

            this.Function5Name = localStyle.Function5Name;
            this.Function5NormalIcon = localStyle.Function5NormalIcon;
            this.Function5HighlightIcon = localStyle.Function5HighlightIcon;
            this.Function5DisableIcon = localStyle.Function5DisabledIcon;
            this.IsEnabledFunction5 = localStyle.IsEnabledFunction5;
        }

        protected override void Disposing()
        {
            // The commands are cleared before base.Disposing, so this view model no longer holds
            // the captured style through them.
            Function1Command = null;
            Function2Command = null;
            Function3Command = null;
            Function4Command = null;
            Function5Command = null;
            base.Disposing();
        }
    }
}
