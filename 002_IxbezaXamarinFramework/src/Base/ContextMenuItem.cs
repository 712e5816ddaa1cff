/*
 * Bindable context-menu entry. Only IsEnabledMenu raises change notification, through SetProperty,
 * so changes to the other properties are not announced to bindings.
 */
using System;
using Prism.Mvvm;

namespace Ixbeza.Xamarin.Framework.Base
{
    public class ContextMenuItem : BindableBase
    {
        public string Id { get; set; }

        public string Text { get; set; }

        public Action Action { get; set; }

        public bool IsEnabledMenu { get => isEnabledMenu; set => SetProperty(ref isEnabledMenu, value); }
        public bool IsVisibleMenu { get; set; } = true;

        private bool isEnabledMenu = true;

    }
}
