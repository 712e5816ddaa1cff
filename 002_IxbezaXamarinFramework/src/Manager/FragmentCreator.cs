/*
 * Builds screen parts from a registry of FragmentInfo entries, finding each by id plus a kind
 * flag: content, header, footer, panel or flick menu. Every builder creates the view and view
 * model types by reflection, initializes the view model with a parameter dictionary, and sets it
 * as the view's BindingContext. Create builds the content first and lets its view model's
 * HeaderStyle, ContextMenuStyle and FooterStyle decide which header and footer to add. An id with
 * no entry throws NotSupportedException, while an entry lacking a View or ViewModel type yields
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixbeza.Xamarin.Framework.Base;
using Ixbeza.Xamarin.Framework.Di;
using Prism.Services;

namespace Ixbeza.Xamarin.Framework.Manager
{
    internal class FragmentCreator : IDisposable
    {
        List<FragmentInfo> fragmentInfoList = new List<FragmentInfo>();

        /// <summary>
        /// Passed to every content view model that CreateContent builds; it must be assigned before
        /// content is created, or those view models receive null.
        /// </summary>
        internal IPageDialogService DialogService;

        public FragmentCreator(List<FragmentInfo> fragmentList)
        {
            fragmentInfoList = fragmentList;
        }

        /// <summary>
        /// Example: content "A" whose view model has a HeaderStyle but no FooterStyle yields Header
        /// and Content set and Footer null. Exceptions from the builders are not caught, so an
        /// unregistered id stops the whole call.
        /// </summary>
        public Dictionary<string, object> Create(string fragmentId, string partentId, Dictionary<string, object> param)
        {
            var content = CreateContent(fragmentId, partentId, param);
            HeaderBase header = null;
            if (content != null)
            {
                if (content.GetViewModel().HeaderStyle != null)
                {
                    header = CreateHeader(content.GetViewModel().HeaderStyle, content.GetViewModel().ContextMenuStyle);
                }
            }
            FooterBase footer = null;
            if (content != null)
            {
                if (content.GetViewModel().FooterStyle != null)
                {
                    footer = CreateFooter(content.GetViewModel().FooterStyle);
                }
            }

            // NavigationManager.GoNext reads back these three keys; any of the values may be null.
            return new Dictionary<string, object>()
            {
                { "Header", header },
                { "Content", content },
                { "Footer", footer }
            };
        }

        /// <summary>
        /// 画面要素であるコンテンツ(内部)を生成する
        /// </summary>
        public ContentBase CreateContent(string id, string partentId, Dictionary<string, object> param)
        {
            // Matching also needs IsContent, so one id can be registered separately for each kind;
            // the first matching entry wins.
            var fragmentInfo = fragmentInfoList.FirstOrDefault(x => x.Id == id && x.IsContent);
            if (fragmentInfo == null)
            {
                throw new NotSupportedException($"{id}はサポートしていません。");
            }

            ContentBase ret = null;
            if (fragmentInfo.View != null && fragmentInfo.ViewModel != null)
            {
                ret = Activator.CreateInstance(fragmentInfo.View) as ContentBase;
                var viewModel = Activator.CreateInstance(fragmentInfo.ViewModel) as ContentViewModelBase;
                // The service and ids are assigned before Initialize, so they are already
                // available while it runs.
                viewModel.DialogService = DialogService;
                viewModel.FragmentId = id;
                viewModel.ParentId = partentId;
                viewModel.Initialize(param);
                ret.BindingContext = viewModel;
                // NavigationManager reads this flag to skip disposing this content when its entry
                // is removed.
                ret.IsNoneDispose = fragmentInfo.IsNoneDispose;
            }

            return ret;
        }

        /// <summary>
        /// 画面要素であるヘッダー(外部)を生成する
        /// </summary>
        public HeaderBase CreateHeader(HeaderStyleBase headerStyle, ContextMenuStyleBase menuStyle)
        {
            // A null style means the screen has no header; only a style with an unregistered id
            // throws.
            if (headerStyle == null)
            {
                return null;
            }

            var fragmentInfo = fragmentInfoList.FirstOrDefault(x => x.Id == headerStyle.Id && x.IsHeader);
            if (fragmentInfo == null)
            {
                throw new NotSupportedException($"{headerStyle.Id}はサポートしていません。");
            }

            HeaderBase ret = null;
            if (fragmentInfo.View != null && fragmentInfo.ViewModel != null)
            {
                ret = Activator.CreateInstance(fragmentInfo.View) as HeaderBase;
                var viewModel = Activator.CreateInstance(fragmentInfo.ViewModel) as HeaderViewModelBase;
                // The header view model receives both styles, under the keys "HeaderStyle" and
                // "ContextMenuStyle"; menuStyle may be null.
                viewModel.Initialize(new Dictionary<string, object>()
                {
                    { "HeaderStyle", headerStyle },
                    { "ContextMenuStyle", menuStyle }
                });
                ret.BindingContext = viewModel;
            }

            return ret;
        }

        /// <summary>
        /// 画面要素であるフッター(外部)を生成する
        /// </summary>
        public FooterBase CreateFooter(FooterStyleBase style)
        {
            if (style == null)
            {
                return null;
            }

            var fragmentInfo = fragmentInfoList.FirstOrDefault(x => x.Id == style.Id && x.IsFooter);
            if (fragmentInfo == null)
            {
                throw new NotSupportedException($"{style.Id}はサポートしていません。");
            }

            FooterBase ret = null;
            if (fragmentInfo.View != null && fragmentInfo.ViewModel != null)
            {
                ret = Activator.CreateInstance(fragmentInfo.View) as FooterBase;
                var viewModel = Activator.CreateInstance(fragmentInfo.ViewModel) as FooterViewModelBase;
                // The footer, panel and flick menu view models all receive their style under the
                // single key "Style".
                viewModel.Initialize(new Dictionary<string, object>()
                {
                    { "Style", style }
                });
                ret.BindingContext = viewModel;
            }

            return ret;
        }

        /// <summary>
        /// 画面要素であるパネルを生成する
        /// </summary>
        public PanelBase CreatePanel(PanelStyleBase style)
        {
            if (style == null)
            {
                return null;
            }

            var fragmentInfo = fragmentInfoList.FirstOrDefault(x => x.Id == style.Id && x.IsPanel);
            if (fragmentInfo == null)
            {
                throw new NotSupportedException($"{style.Id}はサポートしていません。");
            }

            PanelBase ret = null;
            if (fragmentInfo.View != null && fragmentInfo.ViewModel != null)
            {
                ret = Activator.CreateInstance(fragmentInfo.View) as PanelBase;
                var viewModel = Activator.CreateInstance(fragmentInfo.ViewModel) as PanelViewModelBase;
                viewModel.Initialize(new Dictionary<string, object>()
                {
                    { "Style", style }
                });
                ret.BindingContext = viewModel;
            }

            return ret;
        }

        /// <summary>
        /// 画面要素であるフリックメニューを生成する
        /// </summary>
        public FlickMenuBase CreateFlickMenu(FlickMenuStyleBase style)
        {
            if (style == null)
            {
                return null;
            }

            var fragmentInfo = fragmentInfoList.FirstOrDefault(x => x.Id == style.Id && x.IsFlickMenu);
            if (fragmentInfo == null)
            {
                throw new NotSupportedException($"{style.Id}はサポートしていません。");
            }

            FlickMenuBase ret = null;
            if (fragmentInfo.View != null && fragmentInfo.ViewModel != null)
            {
                ret = Activator.CreateInstance(fragmentInfo.View) as FlickMenuBase;
                // Unlike in CreateContent, this view model takes its FragmentId from the style id
                // and receives no ParentId or DialogService.
                var viewModel = Activator.CreateInstance(fragmentInfo.ViewModel) as ContentViewModelBase;
                viewModel.FragmentId = style.Id;
                viewModel.Initialize(new Dictionary<string, object>()
                {
                    { "Style", style }
                });
                ret.BindingContext = viewModel;
            }

            return ret;
        }

        public void Dispose()
        {
            // Clears the list passed to the constructor, which the caller shares.
            fragmentInfoList.Clear();
            fragmentInfoList = null;
        }
    }
}
