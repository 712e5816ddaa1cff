// Stand-in for Prism.Navigation (Prism.Forms 6): the navigation parameters, the aware interfaces
// and a navigation service that builds the pages of a "A/B/C" path.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Unity;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public class NavigationParameters : Dictionary<string, object>
    {
    }

    public interface INavigationAware
    {
        void OnNavigatedFrom(NavigationParameters parameters);
        void OnNavigatedTo(NavigationParameters parameters);
        void OnNavigatingTo(NavigationParameters parameters);
    }

    public interface IDestructible
    {
        void Destroy();
    }

    public interface INavigationService
    {
        Task NavigateAsync(string name, NavigationParameters parameters = null);
    }

    /// <summary>
    /// Navigates an absolute path: the first segment becomes the application's main page, each
    /// further segment is pushed onto a NavigationPage or set as a MasterDetailPage's Detail.
    /// Each page gets its registered view model, resolved from the container, as BindingContext.
    /// </summary>
    public class PageNavigationService : INavigationService
    {
        private readonly IUnityContainer container;
        private readonly Application application;

        public PageNavigationService(IUnityContainer container, Application application)
        {
            this.container = container;
            this.application = application;
        }

        public async Task NavigateAsync(string name, NavigationParameters parameters = null)
        {
            parameters = parameters ?? new NavigationParameters();
            var pages = new List<Page>();
            foreach (var segment in name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var page = CreatePage(segment);
                Notify(page, aware => aware.OnNavigatingTo(parameters));
                pages.Add(page);
            }
            // As Prism 6 does, the path is put together from its end: a page has its own child (a
            // MasterDetailPage its Detail) before it goes into its parent.
            for (int i = pages.Count - 1; i > 0; i--)
            {
                var page = pages[i];
                var parent = pages[i - 1];
                if (parent is NavigationPage navigationPage)
                {
                    await navigationPage.PushAsync(page, false);
                }
                else if (parent is MasterDetailPage masterDetailPage)
                {
                    masterDetailPage.Detail = page;
                }
                else
                {
                    throw new InvalidOperationException($"'{page.GetType().Name}' can not be shown inside {parent.GetType().Name}");
                }
            }
            application.MainPage = pages.First();
            foreach (var page in pages)
            {
                Notify(page, aware => aware.OnNavigatedTo(parameters));
            }
        }

        private Page CreatePage(string segment)
        {
            var registration = ViewModelLocationProvider.Find(segment)
                ?? throw new InvalidOperationException($"no page registered for navigation under '{segment}'");
            var page = (Page)container.Resolve(registration.View);
            if (registration.ViewModel != null)
            {
                page.BindingContext = container.Resolve(registration.ViewModel);
            }
            return page;
        }

        private static void Notify(Page page, Action<INavigationAware> action)
        {
            if (page is INavigationAware awarePage) action(awarePage);
            if (page.BindingContext is INavigationAware awareViewModel && !ReferenceEquals(page, awareViewModel)) action(awareViewModel);
        }
    }

    /// <summary>The name, view and view model registered for navigation.</summary>
    internal static class ViewModelLocationProvider
    {
        internal class Registration
        {
            public Type View;
            public Type ViewModel;
        }

        private static readonly Dictionary<string, Registration> registrations = new Dictionary<string, Registration>();

        internal static void Register(string name, Type view, Type viewModel)
        {
            lock (registrations)
            {
                registrations[name] = new Registration { View = view, ViewModel = viewModel };
            }
        }

        internal static Registration Find(string name)
        {
            lock (registrations)
            {
                return registrations.TryGetValue(name, out var registration) ? registration : null;
            }
        }
    }
}
