/*
 * Abstract header settings: title, navigation icon and action, and two Android back-key flags, of
 * which only IsBackKeyForAndroid defaults to true.
 */
using System;

namespace Ixbeza.Xamarin.Framework.Base
{
    public abstract class HeaderStyleBase
    {
        public string Id { get; set; }

        public string Title { get; set; }
        public string NavigationIcon { get; set; }
        public Action NavigationAction { get; set; }
        public bool IsBackKeyForAndroid { get; set; } = true;
        public bool IsBackKeyForAppFinishAndroid { get; set; }
    }
}
