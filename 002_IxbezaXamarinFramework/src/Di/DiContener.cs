/*
 * Registry that maps string ids to view and view model types. Header, content, footer, panel and
 * flick-menu registrations all share FragmentList, so an id must be unique across those kinds,
 * while dialogs use the separate DialogList. Each Register method rejects a duplicate id with
 * ArgumentException and then records the types. For fragments, a type argument equal to that
 * kind's base class is stored as null.
 */
using Prism.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using Ixbeza.Xamarin.Framework.Base;

namespace Ixbeza.Xamarin.Framework.Di
{
    public class DiContener
    {
        public List<FragmentInfo> FragmentList { get; set; }

        public List<DialogInfo> DialogList { get; set; }

        /// <summary>
        /// Ids whose content registrations get IsNoneDispose set. Fill this list before calling
        /// RegisterContent, because the flag is computed once, at registration.
        /// </summary>
        public List<string> NoneDisposeFragmentIdList { get; set; }

        public DiContener()
        {
            this.FragmentList = new List<FragmentInfo>();
            this.DialogList = new List<DialogInfo>();
            this.NoneDisposeFragmentIdList = new List<string>();
        }

        public void RegisterHeader<TView, TViewModel>(string id)
            where TView : HeaderBase
            where TViewModel : HeaderViewModelBase
        {
            // This check covers every fragment kind: registering header "A" and then content "A"
            // throws here, because both live in FragmentList.
            if (FragmentList.Any(x => x.Id == id))
            {
                throw new ArgumentException(string.Format("IDは既に登録されています。：" + id));
            }
            var fragmentInfo = new FragmentInfo()
            {
                Id = id,
                View = (typeof(TView) == typeof(HeaderBase)) ? null : typeof(TView),
                ViewModel = (typeof(TViewModel) == typeof(HeaderViewModelBase)) ? null : typeof(TViewModel),
                IsHeader = true
            };
            this.FragmentList.Add(fragmentInfo);
        }

        public void RegisterContent<TView, TViewModel>(string id)
            where TView : ContentBase
            where TViewModel : ContentViewModelBase
        {
            if (FragmentList.Any(x => x.Id == id))
            {
                throw new ArgumentException(string.Format("IDは既に登録されています。：" + id));
            }
            var fragmentInfo = new FragmentInfo()
            {
                Id = id,
                View = (typeof(TView) == typeof(ContentBase)) ? null : typeof(TView),
                ViewModel = (typeof(TViewModel) == typeof(ContentViewModelBase)) ? null : typeof(TViewModel),
                IsContent = true,
                IsNoneDispose = NoneDisposeFragmentIdList.Any(x => x == id)
            };
            this.FragmentList.Add(fragmentInfo);
        }

        public void RegisterFooter<TView, TViewModel>(string id)
            where TView : FooterBase
            where TViewModel : FooterViewModelBase
        {
            if (FragmentList.Any(x => x.Id == id))
            {
                throw new ArgumentException(string.Format("IDは既に登録されています。：" + id));
            }
            var fragmentInfo = new FragmentInfo()
            {
                Id = id,
                View = (typeof(TView) == typeof(FooterBase)) ? null : typeof(TView),
                ViewModel = (typeof(TViewModel) == typeof(FooterViewModelBase)) ? null : typeof(TViewModel),
                IsFooter = true
            };
            this.FragmentList.Add(fragmentInfo);
        }

        public void RegisterPanel<TView, TViewModel>(string id)
            where TView : PanelBase
            where TViewModel : PanelViewModelBase
        {
            if (FragmentList.Any(x => x.Id == id))
            {
                throw new ArgumentException(string.Format("IDは既に登録されています。：" + id));
            }
            var fragmentInfo = new FragmentInfo()
            {
                Id = id,
                View = (typeof(TView) == typeof(PanelBase)) ? null : typeof(TView),
                ViewModel = (typeof(TViewModel) == typeof(PanelViewModelBase)) ? null : typeof(TViewModel),
                IsPanel = true
            };
            this.FragmentList.Add(fragmentInfo);
        }

        /// <summary>
        /// The view model constraint is ContentViewModelBase, the same type
        /// FlickMenuBase.GetViewModel casts to.
        /// </summary>
        public void RegisterFlickMenu<TView, TViewModel>(string id)
            where TView : FlickMenuBase
            where TViewModel : ContentViewModelBase 
        {
            if (FragmentList.Any(x => x.Id == id))
            {
                throw new ArgumentException(string.Format("IDは既に登録されています。：" + id));
            }
            var fragmentInfo = new FragmentInfo()
            {
                Id = id,
                View = (typeof(TView) == typeof(FlickMenuBase)) ? null : typeof(TView),
                ViewModel = (typeof(TViewModel) == typeof(ContentViewModelBase)) ? null : typeof(TViewModel),
                IsFlickMenu= true
            };
            this.FragmentList.Add(fragmentInfo);
        }


        public void RegisterDialog<TView, TViewModel>(string id)
            where TView : DialogBase
            where TViewModel : DialogViewModelBase
        {
            // Dialog ids are checked only against DialogList, so a dialog may reuse an id already
            // used by a fragment.
            if (DialogList.Any(x => x.Id == id))
            {
                throw new ArgumentException(string.Format("IDは既に登録されています。：" + id));
            }
            // Unlike fragment registrations, the types are stored exactly as given, with no null
            // substitution for base classes.
            var dialogInfo = new DialogInfo()
            {
                Id = id,
                Dialog = typeof(TView),
                DialogViewModel = typeof(TViewModel)
            };
            this.DialogList.Add(dialogInfo);
        }

        /// <summary>
        /// Both lists are set to null after being emptied, so this instance cannot take further
        /// registrations. NoneDisposeFragmentIdList is left untouched.
        /// </summary>
        public void Clear()
        {
            FragmentList.Clear();
            FragmentList = null;

            DialogList.Clear();
            DialogList = null;
        }
    }
}
