/*
 * Style object holding the home entry, the menu title, the home back action and the item list that
 * the flick menu view models copy from.
 */
using System;
using System.Collections.Generic;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.FlickMenu.Base
{
    public abstract class DwFlickMenuStyleBase : FlickMenuStyleBase
    {
        public string HomeIcon
        { 
            get; 
            set; 
        }
        
        public string HomeTitle
        { 
            get; 
            set; 
        }

        public Action HomeBackAction
        {
            get;
            set;
        }

        public string MenuTitle
        { 
            get; 
            set; 
        }
        
        public IList<FlickMenuItem> FlickMenus
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Drops the back action, then empties and releases the item list. The list must be
        /// non-null when this runs.
        /// </summary>
        public override void Dispose()
        {
            HomeBackAction = null;
            FlickMenus.Clear();
            FlickMenus = null;
        }
    }
}
