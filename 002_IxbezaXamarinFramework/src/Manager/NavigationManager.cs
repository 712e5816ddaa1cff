/*
 * Tracks screen navigation as an ordered list of NavigationItem entries, oldest first. Each entry
 * holds a screen id, its parent id, and the header, content and footer that FragmentCreator built.
 * GoNext builds a screen and can append it; the going-back methods pick a target entry, then drop
 * later or other entries through RemoveNavigationItem, which disposes their parts. Entries with an
 * empty ParentId act as top pages. NavigationManager is a lazily created shared instance, and
 * Initalize must run before DialogService is set and before the members that use the list or the
 * creator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixbeza.Xamarin.Framework.Base;
using Ixbeza.Xamarin.Framework.Di;
using Prism.Services;

namespace Ixbeza.Xamarin.Framework.Manager
{
    /// <summary>
    /// 画面遷移の情報を格納するクラス
    /// </summary>
    internal class NavigationItem
    {
        /// <summary>
        /// フラグメントID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// ヘッダー
        /// </summary>
        public HeaderBase Header { get; set; }

        /// <summary>
        /// コンテンツ
        /// </summary>
        public ContentBase Content { get; set; }

        /// <summary>
        /// フッター
        /// </summary>
        public FooterBase Footer { get; set; }

        /// <summary>
        /// 親のページID
        /// </summary>
        public string ParentId { get; set; }
    }

    /// <summary>
    /// 画面遷移の管理をするクラス<br />
    /// 本クラスはシングルトンで設計する
    /// </summary>
    internal class NavigationManager
    {
        // Instance
        private static NavigationManager instance = null;

        // Creator
        private FragmentCreator fragmentCreator;

        /// <summary>
        /// The same id can appear more than once; the lookups below take either the first or the
        /// last match, and these differ only for such duplicates.
        /// </summary>
        private List<NavigationItem> naviList;

        // ダイアログサービス
        private IPageDialogService dialogService;
        public IPageDialogService DialogService
        {
            get { return dialogService; }
            set
            {
                // Before Initalize the assignment is silently dropped, so the getter keeps
                // returning the earlier value.
                if (fragmentCreator != null)
                {
                    dialogService = value;
                    fragmentCreator.DialogService = value;
                }
            }
        }

        /// <summary>
        /// GetInstanceで取得する必要があるため、
        /// 呼び出し禁止とする
        /// </summary>
        private NavigationManager()
        {

        }

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        public static NavigationManager GetInstance()
        {
            if (instance == null)
            {
                instance = new NavigationManager();
            }

            return instance;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initalize(List<FragmentInfo> fragmentList)
        {
            // Calling this again drops the existing entries without disposing their parts.
            fragmentCreator = new FragmentCreator(fragmentList);
            naviList = new List<NavigationItem>();
        }

        /// <summary>
        /// 次に遷移する
        /// </summary>
        /// <param name="myFragmentId">自分自身のページID</param>
        /// <param name="nextFragmentId">次ページ</param>
        /// <param name="param">パラメーター</param>
        public NavigationItem GoNext(string myFragmentId, string nextFragmentId, Dictionary<string, object> param, bool isManagement)
        {
            // A creation failure throws here, before anything is added to the list.
            var fragments = fragmentCreator.Create(nextFragmentId, myFragmentId, param);

            NavigationItem item = new NavigationItem()
            {
                Id = nextFragmentId,
                ParentId = myFragmentId,
                Header = fragments["Header"] as HeaderBase,
                Content = fragments["Content"] as ContentBase,
                Footer = fragments["Footer"] as FooterBase,
            };
            // Untracked items are returned to the caller but are never disposed or found by the
            // lookups below.
            if (isManagement)
            {
                naviList.Add(item);
            }

            return item;
        }

        /// <summary>
        /// 前に戻る
        /// </summary>
        /// <param name="myPageId">自分自身のページID</param>
        public NavigationItem GoBack(string myPageId)
        {
            // Example: with [M (IsMainPage), A (parent M), B (parent A)], GoBack("B") returns A
            // and removes B. If B is not tracked or has no parent, the first main page is returned
            // instead.
            var myPageItem = naviList.LastOrDefault(x => { return x.Id == myPageId; });
            string parentId = myPageItem != null ? myPageItem.ParentId : string.Empty;

            if (string.IsNullOrWhiteSpace(parentId))
            {
                // First throws InvalidOperationException when no tracked content is marked as the
                // main page.
                var isMainPageItem = naviList.First(x => { return x.Content.GetViewModel().IsMainPage; });
                parentId = isMainPageItem.Id;
            }

            NavigationItem item = naviList.LastOrDefault(x => { return x.Id == parentId; });
            if (item != null)
            {
                // Only the newest myPageId entry is removed; entries between the parent and it
                // stay, and nothing is removed when the parent is not tracked.
                RemoveNavigationItem(myPageId);
            }

            return item;
        }

        /// <summary>
        /// 画面が存在する場合に直前の画面を削除する
        /// </summary>
        public NavigationItem RemoveLatestTargetFragment(string targetId)
        {
            // Acts only when targetId is the newest entry and its parent is tracked. Example: with
            // [A, B (parent A)], "B" removes B and returns A, while "A" returns null and changes
            // nothing.
            NavigationItem targetItem = naviList.Count > 0 ? naviList[naviList.Count - 1] : null;
            if (targetItem == null || targetItem.Id != targetId)
            {
                return null;
            }

            string parentId = targetItem != null ? targetItem.ParentId : string.Empty;
            if (string.IsNullOrWhiteSpace(parentId))
            {
                return null;
            }

            var ret = naviList.LastOrDefault(x => { return x.Id == parentId; });
            if (ret != null)
            {
                RemoveNavigationItem(targetId);
            }

            return ret;
        }

        /// <summary>
        /// 特定の前のページに戻る
        /// </summary>
        /// <param name="fragmentId">戻り先のページID</param>
        public NavigationItem GoBackToTargetFragment(string fragmentId)
        {
            // The oldest matching entry is the target. Example: with [A, B, C, D], "B" removes C
            // and D and returns B; an unknown id changes nothing and returns null.
            var retItem = naviList.FirstOrDefault(x => { return x.Id == fragmentId; });
            if (retItem != null)
            {
                var removeIds = new List<string>();
                // The ids are gathered first because RemoveNavigationItem changes the list being
                // indexed.
                for (int i = naviList.IndexOf(retItem) + 1; i < naviList.Count; i++)
                {
                    removeIds.Add(naviList[i].Id);
                }
                RemoveNavigationItem(removeIds.ToArray());
            }

            return retItem;
        }

        /// <summary>
        /// トップページまで戻る
        /// </summary>
        public NavigationItem GoBackTopPage()
        {
            // Returns null when no entry is parentless; every parentless entry, not only this one,
            // is kept.
            var topPage = naviList.FirstOrDefault(x => { return string.IsNullOrWhiteSpace(x.ParentId); });

            var pages = naviList.Where(x => { return !string.IsNullOrWhiteSpace(x.ParentId); })
                .Select(x => { return x.Id; });

            // ToArray runs the lazy query to completion before removal begins, so the list is not
            // changed while it is being enumerated.
            RemoveNavigationItem(pages.ToArray());

            return topPage;
        }

        /// <summary>
        /// カテゴリートップページまで戻る
        /// </summary>
        public NavigationItem GoBackCategoryTop()
        {
            var topPage = naviList.FirstOrDefault(x => { return string.IsNullOrWhiteSpace(x.ParentId); });
            // The category top is the first child of the top page. Example: A (top), B (parent A),
            // C (parent B) leaves A,B and returns B. Throws NullReferenceException when there is
            // no top, and returns null without changes when the top has no child.
            var categoryTopPage = naviList.FirstOrDefault(x => { return x.ParentId == topPage.Id; });
            if (categoryTopPage == null)
            {
                return null;
            }

            // Every other entry is removed, including other parentless pages and deeper children
            // of the category top.
            var pages = naviList.Where(x => { return x.Id != topPage.Id && x.Id != categoryTopPage.Id; })
                .Select(x => { return x.Id; });

            RemoveNavigationItem(pages.ToArray());

            return categoryTopPage;
        }

        /// <summary>
        /// 現在の画面のヘッダーを作成する
        /// </summary>
        public HeaderBase CreateHeader(HeaderStyleBase headerStyle, ContextMenuStyleBase menuStyle)
        {
            return fragmentCreator.CreateHeader(headerStyle, menuStyle);
        }

        /// <summary>
        /// 現在の画面のパネルを作成する
        /// </summary>
        public PanelBase CreatePanel(PanelStyleBase style)
        {
            return fragmentCreator.CreatePanel(style);
        }

        /// <summary>
        /// 現在の画面のフリックメニューを作成する
        /// </summary>
        public FlickMenuBase CreateFlickMenu(FlickMenuStyleBase style)
        {
            return fragmentCreator.CreateFlickMenu(style);
        }

        /// <summary>
        /// 遷移リストが空かチェックする
        /// </summary>
        public bool AnyNavigationMap()
        {
            return naviList.Any();
        }

        /// <summary>
        /// 存在チェック
        /// </summary>
        public bool AnyNavigationMap(string fragmentId)
        {
            return naviList.Any(x => { return x.Id == fragmentId; });
        }

        /// <summary>
        /// 遷移マップにページ登録する<br />
        /// 保護継続が必要なページ構成設計時にアプリとして定義したい場合に使用する
        /// </summary>
        public void RegisteringNavigationMap(string fragmentId, HeaderBase header, ContentBase content, FooterBase footer)
        {
            // An id that is already tracked is left as it is, so the new parts are ignored. A new
            // entry goes to the end with no parent, so it counts as a top page.
            if (!AnyNavigationMap(fragmentId))
            {
                NavigationItem item = new NavigationItem()
                {
                    Id = fragmentId,
                    ParentId = string.Empty,
                    Header = header,
                    Content = content,
                    Footer = footer
                };

                naviList.Add(item);
            }
        }

        /// <summary>
        /// ヘッダー要素を返す
        /// </summary>
        public HeaderBase GetHeader(string id)
        {
            // The header and footer come from the oldest entry for the id, while GetContent takes
            // the newest.
            var result = naviList.FirstOrDefault(x => { return x.Id == id; });

            if (result == null)
            {
                return null;
            }

            return result.Header;
        }

        public ContentBase GetContent(string id)
        {
            var result = naviList.LastOrDefault(x => { return x.Id == id; });

            if (result == null)
            {
                return null;
            }

            return result.Content;
        }

        public List<ContentBase> GetAllContent()
        {
            // Entries follow list order and may include null where an entry was built without
            // content.
            var result = new List<ContentBase>();

            // Before Initalize this returns an empty list instead of throwing.
            if (naviList != null)
            {
                foreach (var navi in naviList)
                {
                    result.Add(navi.Content);
                }
            }

            return result;
        }

        /// <summary>
        /// フッター要素を返す
        /// </summary>
        public FooterBase GetFooter(string id)
        {
            var result = naviList.FirstOrDefault(x => { return x.Id == id; });

            if (result == null)
            {
                return null;
            }

            return result.Footer;
        }

        /// <summary>
        /// 指定した画面が遷移済みか調べる
        /// </summary>
        public bool IsNavigation(string fragmentId)
        {
            return naviList.Any(x => { return x.Id == fragmentId; });
        }

        /// <summary>
        /// 指定した画面を遷移マップより削除する
        /// </summary>
        public bool RemoveNavigation(string fragmentId)
        {
            // Only the newest entry with this id is removed.
            var ret = IsNavigation(fragmentId);
            if (ret)
            {
                RemoveNavigationItem(fragmentId);
            }
            return ret;
        }

        /// <summary>
        /// 遷移一覧より削除し各インスタンスを開放する
        /// </summary>
        private void RemoveNavigationItem(params string[] pageIds)
        {
            // Only the newest entry matching each id is removed, so an id stacked twice must be
            // listed twice.
            foreach (string pageId in pageIds)
            {
                var item = naviList.LastOrDefault(x => { return x.Id == pageId; });
                if (item != null)
                {
                    int index = naviList.IndexOf(item);
                    if (item.Header != null)
                    {
                        item.Header.Dispose();
                        item.Header = null;
                    }
                    if (item.Footer != null)
                    {
                        item.Footer.Dispose();
                        item.Footer = null;
                    }
                    // Content flagged IsNoneDispose is neither disposed nor cleared from the item.
                    if (item.Content.IsNoneDispose == false)
                    {
                        item.Content.Dispose();
                        item.Content = null;
                    }
                    naviList.RemoveAt(index);
                }
            }
        }
    }
}
