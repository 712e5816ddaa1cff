// Stand-in for Prism.Unity (Prism.Unity.Forms 6): PrismApplication, IPlatformInitializer and
// the navigation registrations on the Unity container.
using Prism.Navigation;
using Prism.Services;
using Unity;
using Xamarin.Forms;

namespace Prism.Unity
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IUnityContainer container);
    }

    public abstract class PrismApplication : Application
    {
        public IUnityContainer Container { get; }

        protected INavigationService NavigationService { get; set; }

        /// <summary>
        /// As in Prism 6: the container gets the services, then the application's and the
        /// platform's registrations, then OnInitialized runs.
        /// </summary>
        protected PrismApplication(IPlatformInitializer initializer = null)
        {
            Container = new UnityContainer();
            Container.RegisterInstance<IUnityContainer>(Container);
            Container.RegisterInstance<IPageDialogService>(new PageDialogService());
            Container.RegisterInstance<IDependencyService>(new Services.DependencyService());
            NavigationService = new PageNavigationService(Container, this);
            // A single navigation service instance is shared by all view models, unlike Prism 6,
            // which resolves each page's view model with a navigation service bound to that page.
            Container.RegisterInstance<INavigationService>(NavigationService);
            RegisterTypes();
            initializer?.RegisterTypes(Container);
            OnInitialized();
        }

        protected abstract void RegisterTypes();

        protected abstract void OnInitialized();
    }

    public static class UnityExtensions
    {
        public static IUnityContainer RegisterTypeForNavigation<TView>(this IUnityContainer container, string name = null)
            where TView : Page
        {
            ViewModelLocationProvider.Register(name ?? typeof(TView).Name, typeof(TView), null);
            return container;
        }

        public static IUnityContainer RegisterTypeForNavigation<TView, TViewModel>(this IUnityContainer container, string name = null)
            where TView : Page
            where TViewModel : class
        {
            ViewModelLocationProvider.Register(name ?? typeof(TView).Name, typeof(TView), typeof(TViewModel));
            return container;
        }
    }
}
