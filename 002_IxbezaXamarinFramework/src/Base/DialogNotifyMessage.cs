/*
 * Payload for dialog show requests: the dialog id and its parameters, plus two callbacks. One
 * callback receives the caller's result, and the other lets the content view model restore its own
 * state.
 */
using System;
using System.Collections.Generic;

namespace Ixbeza.Xamarin.Framework.Base
{
    public class DialogNotifyMessage
    {
        public string DialogId { get; set; }
        public Dictionary<string, object> Parameter { get; set; }
        public Action<object> CompletedAction { get; set; }
        public Action ContentViewModelCallbackAction { get; set; }
    }
}
