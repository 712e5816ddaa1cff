/*
 * A context menu style is simply a list of ContextMenuItem entries.
 */
using System.Collections.Generic;

namespace Ixbeza.Xamarin.Framework.Base
{
    public class ContextMenuStyleBase : List<ContextMenuItem> { }
}
