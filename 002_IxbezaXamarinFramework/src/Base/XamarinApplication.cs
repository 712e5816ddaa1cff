/*
 * Provides an abstract Prism application base that, on first start, lets the subclass set up,
 * builds a fresh DiContener, has the subclass fill it, and passes its fragment and dialog lists to
 * the navigation and dialog managers before navigating to the startup page. Later resume and sleep
 * events are forwarded to the view model of the content shown in the current main page.
 * StartupPageType, and MasterDetailPageType if used, must be set by the subclass before navigation
 * runs.
 */
using Prism.Unity;
using Xamarin.Forms;
using Prism.Navigation;
using System;
using System.Runtime.Serialization.Json;
using Ixbeza.Xamarin.Framework.Manager;
using Ixbeza.Xamarin.Framework.Di;

namespace Ixbeza.Xamarin.Framework.Base
{
    /// <summary>
    /// Applicationのベースクラス
    /// </summary>
    public abstract class XamarinApplication : PrismApplication
    {
        #region 抽象メソッド
        /// <summary>
        /// PrismApplicatoionのOnInitializedが呼出された際の処理
        /// </summary>
        protected abstract void Initialized();

        /// <summary>
        /// DIコンテナに登録する処理
        /// </summary>
        protected abstract void RegisterDiContener();
        #endregion

        #region プロパティ
        /// <summary>
        /// マスターディテールページタイプ
        /// </summary>
        protected Type MasterDetailPageType { get; set; }

        /// <summary>
        /// スタートアップページタイプ
        /// </summary>
        protected Type StartupPageType { get; set; }

        /// <summary>
        /// DIコンテナ
        /// </summary>
        protected DiContener DiContener { get; set; }

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="initializer">IPlatformInitializer</param>
        public XamarinApplication(IPlatformInitializer initializer) : base(initializer)
        {
        }

        #endregion

        #region Prism
        /// <summary>
        /// Prism初期時（初回のみ）
        /// </summary>
        protected override async void OnInitialized()
        {
            // Runs before the container is created, so DiContener is not yet the new instance
            // here; a place to set the page type properties.
            this.Initialized();

            //コンテナ登録
            this.DiContener = new DiContener();
            // Called after the new container is assigned so the subclass can fill FragmentList and
            // DialogList, which are read just below.
            this.RegisterDiContener();

            var navag = NavigationManager.GetInstance();
            // Destroys the view models of every content the singleton navigation manager already
            // holds before it is re-initialized with the new fragment list.
            foreach(var content in navag.GetAllContent())
            {
                content.GetViewModel().Destroy();
            }
            navag.Initalize(this.DiContener.FragmentList);

            DialogManager.GetInstance().Initalize(this.DiContener.DialogList);

            // With a master-detail type the startup page is nested under it, e.g.
            // "NavigationPage/MenuPage/HomePage"; otherwise "NavigationPage/HomePage". Both paths
            // read StartupPageType.Name.
            if (this.MasterDetailPageType != null)
            {
                await NavigationService.NavigateAsync($"NavigationPage/{this.MasterDetailPageType.Name}/{this.StartupPageType.Name}");
            }
            else
            {
                await NavigationService.NavigateAsync($"NavigationPage/{this.StartupPageType.Name}");
            }
        }

        /// <summary>
        /// 型登録時
        /// </summary>
        protected override void RegisterTypes()
        {
            // Registers NavigationPage so the "NavigationPage/" prefix in the startup paths
            // resolves.
            Container.RegisterTypeForNavigation<NavigationPage>();
        }

        #endregion

        #region ポーズ・レジューム時
        /// <summary>
        /// レジューム時（再度表示時に実行）
        /// </summary>
        protected override void OnResume()
        {
            var viewmodel = this.GetMainPageViewModel();
            // If there is no main page view model, no content, or content without a view model,
            // the notification is skipped and only the base handler runs.
            if ((viewmodel != null) && (viewmodel.Content != null) && (viewmodel.Content.GetViewModel() != null))
            {
                viewmodel.Content.GetViewModel().OnResume();
            }
            base.OnResume();
        }

        /// <summary>
        /// ポーズ時（非表示時に実行）
        /// </summary>
        protected override void OnSleep()
        {
            var viewmodel = this.GetMainPageViewModel();
            if ((viewmodel != null) && (viewmodel.Content != null) && (viewmodel.Content.GetViewModel() != null))
            {
                viewmodel.Content.GetViewModel().OnSleep();
            }
            
            base.OnSleep();
        }

        /// <summary>
        /// メインページビューモデル取得
        /// </summary>
        /// <returns>MainPageViewModelBase</returns>
        protected MainPageViewModelBase GetMainPageViewModel()
        {
            // Returns null unless MainPage is a NavigationPage whose current page is a
            // MainPageBase or MasterDetailPageBase bound to a MainPageViewModelBase; for
            // master-detail pages the Detail page's binding context is used.
            var navigationPage = (this.MainPage as NavigationPage);
            var page = navigationPage?.CurrentPage;
            var mainPageBase = page as MainPageBase;
            var masterDetailPage = page as MasterDetailPageBase;

            MainPageViewModelBase viewmodel = null;
            if (mainPageBase != null)
            {
                viewmodel = mainPageBase.BindingContext as MainPageViewModelBase;
            }
            else if (masterDetailPage != null)
            {
                viewmodel = masterDetailPage.Detail.BindingContext as MainPageViewModelBase;
            }

            return (viewmodel);
        }


        #endregion



    }
}
