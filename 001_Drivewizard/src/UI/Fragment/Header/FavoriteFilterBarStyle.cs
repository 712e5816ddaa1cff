/*
 * Header style with the fixed Id "G46011". It carries the filter type, the current filter text,
 * and an optional overflow icon and callback for a favorites filter header;
 * FavoriteFilterBarViewModel reads only FilterText from it.
 */
using System;

using DriveWizard.Application;

using Ixbeza.Xamarin.Framework.Base;

using static DriveWizard.Application.ApplicationEnum;

namespace DriveWizard.UI.Fragment.Header
{
    /// <summary>
    /// FavoriteFilterBarStyle
    /// </summary>
    public class FavoriteFilterBarStyle : HeaderStyleBase
    {
        /// <summary>
        /// FilterType
        /// </summary>
        public FilterType FilterType { get; set; }
        /// <summary>
        /// FilterText
        /// </summary>
        public string FilterText { get; set; }
        /// <summary>
        /// Function1Icon
        /// </summary>
        public string Function1Icon { get; set; }
        /// <summary>
        /// Function1Action
        /// </summary>
        public Action Function1Action { get; set; }

        public FavoriteFilterBarStyle()
        {
            this.Id = "G46011";
        }
    }
}
