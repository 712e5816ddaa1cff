/*
 * Drives a title-bar header from an ActionBarStyle. Initialize copies the style's title, icons,
 * visibility flags and callbacks into bindable properties and builds the commands.
 * RefreshHeaderStyle later copies a new style's values over them without rebuilding the commands.
 * Because the commands read the stored callback fields at the moment they run, a refresh changes
 * what the existing buttons do. Disposing clears the callbacks and the commands.
 */
using System.Collections.Generic;

using Prism.Commands;

using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Header
{
    public class ActionBarViewModel : HeaderViewModelBase
    {
        /// <summary>
        /// Bound to the title label; Initialize sets it to 14 for a single-line title and to 13
        /// when a subtitle line is present.
        /// </summary>
        private double titleFontSize;
        public double TitleFontSize
        {
            get { return this.titleFontSize; }
            set { this.SetProperty(ref this.titleFontSize, value); }
        }
        private bool isVisibleSubTitle;
        public bool IsVisibleSubTitle
        {
            get { return this.isVisibleSubTitle; }
            set { this.SetProperty(ref this.isVisibleSubTitle, value); }
        }

        /// <summary>
        /// Callbacks taken from the style. When the navigation callback is null, the navigation
        /// button falls back to a "Back" notification; when a function callback is null, its button
        /// does nothing.
        /// </summary>
        private System.Action mNavigationAction;
        private System.Action mFunction1Action;
        private System.Action mFunction2Action;

        /// <summary>
        /// Function1Command
        /// </summary>
        public DelegateCommand Function1Command { get; set; }
        /// <summary>
        /// Function2Command
        /// </summary>
        public DelegateCommand Function2Command { get; set; }
        /// <summary>
        /// MenuCommand
        /// </summary>
        public DelegateCommand MenuCommand { get; set; }

        public override void Initialize(Dictionary<string, object> param)
        {
            // The "HeaderStyle" entry must be present, since the dictionary indexer throws
            // otherwise, and it must be an ActionBarStyle; any other value leaves s null and the
            // first member access throws.
            ActionBarStyle s = param["HeaderStyle"] as ActionBarStyle;

            // The title is split on newlines. "Settings\nAccount" gives Title "Settings", SubTitle
            // "Account" and font size 13, while "Settings" alone keeps size 14 and leaves SubTitle
            // as it was. Lines after the second are ignored.
            var titles = s.Title.Split('\n');
            this.Title = titles[0];
            this.TitleFontSize = 14;
            if (1 < titles.Length)
            {
                this.TitleFontSize = 13;
                this.SubTitle = titles[1];
            }
            this.IsVisibleSubTitle = !string.IsNullOrWhiteSpace(this.SubTitle);

            this.NavigationIcon = s.NavigationIcon;
            this.Function1Icon = s.Function1Icon;
            this.IsVisibleFunction1 = s.IsVisibleFunction1;
            this.Function2Icon = s.Function2Icon;
            this.IsVisibleFunction2 = s.IsVisibleFunction2;
            this.IsBackKeyForAndroid = s.IsBackKeyForAndroid;
            this.IsBackKeyForAppFinishAndroid = s.IsBackKeyForAppFinishAndroid;
            this.mNavigationAction = s.NavigationAction;
            this.mFunction1Action = s.Function1Action;
            this.mFunction2Action = s.Function2Action;

            // The lambda reads mNavigationAction when it is invoked, not when it is built, so a
            // later RefreshHeaderStyle changes what this command calls.
            this.NavigationCommand = new DelegateCommand(
                () =>
                {
                    if (null != this.mNavigationAction)
                    {
                        this.mNavigationAction();
                    }
                    else
                    {
                        this.SendNotify("Back");
                    }
                }
            );

            this.Function1Command = new DelegateCommand(
                () =>
                {
                    if (null != this.mFunction1Action)
                    {
                        this.mFunction1Action();
                    }
                }
            );

            this.Function2Command = new DelegateCommand(
                () =>
                {
                    if (null != this.mFunction2Action)
                    {
                        this.mFunction2Action();
                    }
                }
            );

            this.MenuCommand = new DelegateCommand(
                () =>
                {
                }
            );
        }

        public override void RefreshHeaderStyle(HeaderStyleBase style)
        {
            ActionBarStyle s = style as ActionBarStyle;

            // Unlike Initialize, a single-line title here keeps the previous SubTitle, and
            // TitleFontSize and IsVisibleSubTitle are not recomputed.
            var titles = style.Title.Split('\n');
            this.Title = titles[0];
            if (1 < titles.Length)
            {
                this.SubTitle = titles[1];
            }

            this.NavigationIcon = s.NavigationIcon;
            this.Function1Icon = s.Function1Icon;
            this.IsVisibleFunction1 = s.IsVisibleFunction1;
            this.Function2Icon = s.Function2Icon;
            this.IsVisibleFunction2 = s.IsVisibleFunction2;
            this.IsBackKeyForAndroid = style.IsBackKeyForAndroid;
            this.IsBackKeyForAppFinishAndroid = style.IsBackKeyForAppFinishAndroid;
            this.mNavigationAction = s.NavigationAction;
            this.mFunction1Action = s.Function1Action;
            this.mFunction2Action = s.Function2Action;
        }

        /// <summary>
        /// Dropping the callbacks and commands releases the delegates, so the view model no longer
        /// holds whatever they capture.
        /// </summary>
        protected override void Disposing()
        {
            this.mNavigationAction = null;
            this.mFunction1Action = null;
            this.mFunction2Action = null;
            this.Function1Command = null;
            this.Function2Command = null;
            this.MenuCommand = null;
        }
    }
}
