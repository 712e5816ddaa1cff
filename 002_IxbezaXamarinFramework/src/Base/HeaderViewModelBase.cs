/*
 * Bindable header state: a title, a subtitle, a navigation icon and two function icons. Each icon
 * setter derives a matching width through a write-only helper, so a null, empty or whitespace icon
 * collapses its slot to zero while a real icon takes the default width. Visibility of the function
 * slots is set separately from their icons. Dispose runs the Disposing hook, drops the navigation
 * command and notify action, then defers to the base.
 */
using Prism.Commands;

namespace Ixbeza.Xamarin.Framework.Base
{
    public class HeaderViewModelBase : ViewModelBase
    {
        private string title;
        public string Title {
            get => title;
            set => SetProperty(ref title, value);
        }

        private string subTitle;
        public string SubTitle {
            get => subTitle;
            set => SetProperty(ref subTitle, value);
        }

        private string navigationIcon;
        public string NavigationIcon {
            get => navigationIcon;
            set {
                SetProperty(ref navigationIcon, value);
                IsNavigationIcon = !string.IsNullOrWhiteSpace(value);
            }
        }

        protected bool IsNavigationIcon
        {
            // Example: NavigationIcon "back" gives a width of 50, while null, "" or "  " gives 0.
            // Being write-only, this is reached only through the icon setter and subclasses.
            set => NavigationIconWidth = value ? DefautNavigationIconWidth : 0;
        }

        private int navigationIconWidth;
        public int NavigationIconWidth {
            get => navigationIconWidth;
            set => SetProperty(ref navigationIconWidth, value);
        }

        /// <summary>
        /// Protected and not readonly, so a subclass can change it; a new value applies only when
        /// an icon is next assigned.
        /// </summary>
        protected int DefautNavigationIconWidth = 50;

        public DelegateCommand NavigationCommand { get; set; }

        private string function1Icon;
        public string Function1Icon {
            get => function1Icon;
            set {
                SetProperty(ref function1Icon, value);
                IsFunction1Icon = !string.IsNullOrWhiteSpace(value);
            }
        }

        protected bool IsFunction1Icon
        {
            // Both function icons share DefautFunctionIconWidth, 40 by default, so Function1 and
            // Function2 get equal widths.
            set => Function1IconWidth = value ? DefautFunctionIconWidth : 0;
        }

        private int function1IconWidth;
        public int Function1IconWidth {
            get => function1IconWidth;
            set => SetProperty(ref function1IconWidth, value);
        }

        /// <summary>
        /// Independent of the icon width: setting an icon never changes this flag.
        /// </summary>
        private bool isVisibleFunction1 = false;
        public bool IsVisibleFunction1 {
            get => isVisibleFunction1;
            set => SetProperty(ref isVisibleFunction1, value);
        }

        private string function2Icon;
        public string Function2Icon {
            get => function2Icon;
            set {
                SetProperty(ref function2Icon, value);
                IsFunction2Icon = !string.IsNullOrWhiteSpace(value);
            }
        }

        protected bool IsFunction2Icon
        {
            set => Function2IconWidth = value ? DefautFunctionIconWidth : 0;
        }

        private int function2IconWidth;
        public int Function2IconWidth {
            get => function2IconWidth;
            set => SetProperty(ref function2IconWidth, value);
        }

        protected int DefautFunctionIconWidth = 40;


        private bool isVisibleFunction2 = false;
        public bool IsVisibleFunction2 {
            get => isVisibleFunction2;
            set => SetProperty(ref isVisibleFunction2, value);
        }

        protected virtual void ShowFunctionMenu() { }


        public virtual void RefreshHeaderStyle(HeaderStyleBase style) { }


        public bool IsBackKeyForAndroid { get; set; } = true;
        public bool IsBackKeyForAppFinishAndroid { get; set; } = true;

        protected override void Dispose(bool disposing) {
            if (disposing) {
                Disposing();

                // Cleared only when disposing is true, and after the subclass hook has run, so the
                // hook can still use them.
                NavigationCommand = null;
                NotifyAction = null;
            }

            base.Dispose(disposing);
        }

        protected virtual void Disposing() { }
    }
}
