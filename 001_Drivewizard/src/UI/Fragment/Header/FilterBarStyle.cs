/*
 * Header style with the fixed Id "G4601" for the generic filter header, carrying a filter type and
 * an optional overflow icon and callback. FilterBarViewModel reads only the NavigationAction
 * inherited from the base style.
 */
using System;

using DriveWizard.Application;

using Ixbeza.Xamarin.Framework.Base;

using static DriveWizard.Application.ApplicationEnum;

namespace DriveWizard.UI.Fragment.Header
{
    /// <summary>
    /// FilterBarStyle
    /// </summary>
    public class FilterBarStyle : HeaderStyleBase
    {
        /// <summary>
        /// FilterType
        /// </summary>
        public FilterType FilterType { get; set; }
        /// <summary>
        /// Function1Icon
        /// </summary>
        public string Function1Icon { get; set; }
        /// <summary>
        /// Function1Action
        /// </summary>
        public Action Function1Action { get; set; }

        public FilterBarStyle()
        {
            this.Id = "G4601";
        }
    }
}
