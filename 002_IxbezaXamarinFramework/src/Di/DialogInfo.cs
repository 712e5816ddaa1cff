/*
 * Registry record for a dialog: its id and the view and view model types to create, each null
 * until set.
 */
using System;
using Ixbeza.Xamarin.Framework.Base;

namespace Ixbeza.Xamarin.Framework.Di
{
    public class DialogInfo
    {
        public string Id { get; set; } = null;

        public Type Dialog { get; set; } = null;

        public Type DialogViewModel { get; set; } = null;
    }
}
