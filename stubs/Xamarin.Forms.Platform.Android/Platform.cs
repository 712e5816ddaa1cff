// Stand-in for the renderer creation of Xamarin.Forms.Platform.Android (IVisualElementRenderer, Platform): as
// Android's platform does when a page is set, each page gets the renderer registered for its type (Forms'
// Registrar, filled from [assembly: ExportRenderer]) made with the activity as its context, and the renderer
// is given its element. A page with no renderer registered here gets none: nothing draws.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }

        void SetElement(VisualElement element);
    }

    public static class Platform
    {
        /// <summary>The renderer registered for the element's type, made with the context and given the element; null if none is.</summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context);
            renderer?.SetElement(element);
            return renderer;
        }

        /// <summary>Renderers for the page and the pages within it (a navigation page's, a master-detail page's).</summary>
        internal static List<IVisualElementRenderer> CreateRenderers(Page page, Context context) =>
            new Element[] { page }.Concat(page.Descendants()).OfType<Page>()
                .Select(inner => CreateRendererWithContext(inner, context))
                .Where(renderer => renderer != null)
                .ToList();
    }
}
