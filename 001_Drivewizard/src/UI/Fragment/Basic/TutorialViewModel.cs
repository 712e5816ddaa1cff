/*
 * Drives a three-page tutorial carousel. ItemsSource holds the page indices 0 to 2, PageSelector
 * turns each index into a page view, and Position tracks the page on screen. Setting Position
 * refreshes the previous-button visibility, the three indicator dots and the next-button icon, so
 * the commands only have to move Position. On the last page the next command finishes the tutorial
 * once: it either returns to the caller or records that the tutorial was viewed and navigates
 * onward.
 */
using DriveWizard.DependencyServices;
using Prism.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Basic
{
    public class TutorialViewModel : ContentViewModelBase
    {
        public ObservableCollection<int> ItemsSource { get; set; }
        public TutorialPageSelector PageSelector { get; set; }

        /// <summary>
        /// Set on the first finishing tap so that repeated taps on the last page do not navigate
        /// twice. It is never reset, so a given view model finishes at most once.
        /// </summary>
        private bool mIsClickedOkButton;

        public bool IsVisiblePrevButton
        {
            get
            {
                return isVisiblePrevButton;
            }
            set
            {
                SetProperty(ref isVisiblePrevButton, value);
            }
        }
        private bool isVisiblePrevButton;

        public string PrevButtonIcon
        {
            get
            {
                return prevButtonIcon;
            }
            set
            {
                SetProperty(ref prevButtonIcon, value);
            }
        }
        private string prevButtonIcon;

        public string NextButtonIcon
        {
            get
            {
                return nextButtonIcon;
            }
            set
            {
                SetProperty(ref nextButtonIcon, value);
            }
        }
        private string nextButtonIcon;

        public string Indicator1Icon
        {
            get
            {
                return indicator1Icon;
            }
            set
            {
                SetProperty(ref indicator1Icon, value);
            }
        }
        private string indicator1Icon;

        public string Indicator2Icon
        {
            get
            {
                return indicator2Icon;
            }
            set
            {
                SetProperty(ref indicator2Icon, value);
            }
        }
        private string indicator2Icon;

        public string Indicator3Icon
        {
            get
            {
                return indicator3Icon;
            }
            set
            {
                SetProperty(ref indicator3Icon, value);
            }
        }
        private string indicator3Icon;


        public int Position
        {
            get
            {
                return position;
            }
            set
            {
                SetProperty(ref position, value);

                // Values outside 0 to 2 fall through and change no buttons or dots. For example,
                // Position = 3 keeps the previous page's icons.
                switch (value)
                {
                    case 0:
                        IsVisiblePrevButton = false;
                        Indicator1Icon = "bit_on.png";
                        Indicator2Icon = "bit_off.png";
                        Indicator3Icon = "bit_off.png";
                        NextButtonIcon = "btn_tutorial_next.png";
                        break;
                    case 1:
                        IsVisiblePrevButton = true;
                        Indicator1Icon = "bit_off.png";
                        Indicator2Icon = "bit_on.png";
                        Indicator3Icon = "bit_off.png";
                        NextButtonIcon = "btn_tutorial_next.png";
                        break;
                    case 2:
                        IsVisiblePrevButton = true;
                        Indicator1Icon = "bit_off.png";
                        Indicator2Icon = "bit_off.png";
                        Indicator3Icon = "bit_on.png";
                        NextButtonIcon = "btn_tutorial_end.png";
                        break;
                }
            }
        }
        private int position;

        public DelegateCommand PrevPageCommand { get; set; }
        public DelegateCommand NextPageCommand { get; set; }


        public TutorialViewModel()
        {
            // This runs before ItemsSource exists, which is fine because the setter only touches
            // icon properties. It gives page-one icons from the start.
            Position = 0;
            ItemsSource = new ObservableCollection<int>() { 0, 1, 2 };
            PageSelector = new TutorialPageSelector();
            PrevButtonIcon = "btn_tutorial_prev.png";
            PrevPageCommand = new DelegateCommand(() =>
            {
                // Stops at the first page, so tapping back on page 0 does nothing.
                if (Position > 0)
                    Position -= 1;
            });

            NextPageCommand = new DelegateCommand(() =>
            {
                // With three items, Count - 1 is 2: positions 0 and 1 advance, and position 2
                // finishes the tutorial.
                if (Position < ItemsSource.Count - 1)
                {
                    Position += 1;
                }
                else if (Position == ItemsSource.Count - 1)
                {
                    if (mIsClickedOkButton == true)
                    {
                        return;
                    }

                    mIsClickedOkButton = true;

                    // When the parent id is G0501, finishing only goes back and leaves the
                    // preferences untouched.
                    if (ParentId == "G0501")
                    {
                        GoBack(null);
                        return;
                    }

                    // Marks the tutorial as seen before the next screen is chosen. A first login
                    // goes to G0401 and any other login goes to G0301, with an empty parameter
                    // dictionary.
                    var preference = DependencyService.Get<IPreference>();
                    preference.PutTutorialViewAlready();
                    bool firstLogin = preference.GetFirstLogin();

                    var paramDic = new Dictionary<string, object>();
                    string actionId = (firstLogin) ? "G0401" : "G0301";
                    GoNext(actionId, paramDic);
                }
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clears and then drops the collection, and releases the selector and both
                // commands, before the base dispose runs.
                ItemsSource.Clear();
                ItemsSource = null;
                PageSelector = null;
                PrevPageCommand = null;
                NextPageCommand = null;
            }

            base.Dispose(disposing);
        }
    }
}
