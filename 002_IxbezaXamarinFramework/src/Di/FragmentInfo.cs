/*
 * Registry record for a fragment: its id, its view and view model types (null when the base class
 * was registered), the kind flag set by the registering method, and IsNoneDispose for content.
 */
using System;
using Ixbeza.Xamarin.Framework.Base;

namespace Ixbeza.Xamarin.Framework.Di
{
    public class FragmentInfo
    {
        public string Id { get; set; }
        public Type View { get; set; }

        public Type ViewModel { get; set; }

        public bool IsHeader { get; set; }

        public bool IsContent { get; set; }

        public bool IsFooter { get; set; }

        public bool IsPanel { get; set; }

        public bool IsFlickMenu { get; set; }

        public bool IsNoneDispose { get; set; }
    }
}
