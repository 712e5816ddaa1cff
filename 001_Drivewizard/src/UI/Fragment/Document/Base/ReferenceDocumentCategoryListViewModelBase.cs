using System;
using System.Collections.Generic;
using System.Text;
using DriveWizard.Constants;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Document;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Basic;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.Utils;
using Prism.Commands;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using DriveWizard.Base;
using DriveWizard.DependencyServices;
using Prism.Navigation;
using Ixbeza.Xamarin.Framework.Base;
using Newtonsoft.Json;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Extension;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Fragment.Document.Base
{
    /// <summary>
    /// View model of reference document category list view.
    /// </summary>
    /// <seealso cref="DriveWizard.Base.FragmentViewModelBase" />
    public class ReferenceDocumentCategoryListViewModelBase : FragmentViewModelBase
    {
        /// <summary>
        /// The menu item
        /// </summary>
        protected BasicIndexMenuItem MenuItem;
        /// <summary>
        /// The inverter item
        /// </summary>
        protected InverterItem InverterItem;

        /// <summary>
        /// Gets or sets the categories.
        /// </summary>
        /// <value>
        /// The categories.
        /// </value>
        public ObservableCollection<DocumentCategoryData> Categories { get; set; }

        /// <summary>
        /// Gets or sets the item tapped command.
        /// </summary>
        /// <value>
        /// The item tapped command.
        /// </value>
        public DelegateCommand<object> ItemTappedCommand { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReferenceDocumentCategoryListViewModelBase" /> class.
        /// </summary>
        public ReferenceDocumentCategoryListViewModelBase()
            : base()
        {
            // The collection is created once; subclasses fill it in GetDocumentCategoryList.
            Categories = new ObservableCollection<DocumentCategoryData>();

            ContextMenuStyle = new ContextMenuStyle
            {
                // Help
                new ContextMenuItem { Id = DriveWizard.Application.ApplicationDefine.MenuId.Help, Text = ResourceUtil.GetString(Strings.option_menu_help), Action = () => { ShowHelp(); } },
            };
        }

        /// <summary>
        /// Initializes the specified arguments.
        /// </summary>
        /// <param name="param">The parameter.</param>
        public override void Initialize(Dictionary<string, object> param)
        {
            // Menu item and inverter are both required; without them there is no header, list or
            // tap command.
            MenuItem = param.ContainsKey(BasicArgumentKeys.BasicIndexMenuItem) ? param[BasicArgumentKeys.BasicIndexMenuItem] as BasicIndexMenuItem : null;
            InverterItem = param.ContainsKey(BasicArgumentKeys.InverterItem) ? param[BasicArgumentKeys.InverterItem] as InverterItem : null;
            if (MenuItem == null || InverterItem == null)
            {
                return;
            }

            var headerStyle = new ActionBarStyle();
            headerStyle.NavigationIcon = "ic_menu_back.png";
            // The performance is put in brackets even when blank, unlike the parameter detail
            // title.
            headerStyle.Title = string.Format(InverterItem.Title + "(" + InverterItem.Performance + ")" + "\n" + MenuItem.Text);
            headerStyle.Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png";
            headerStyle.Function1Action = () => { ShowContextMenu(); };
            headerStyle.Function2Icon = "ic_menu_search_mtrl_alpha.png";
            headerStyle.Function2Action = () => { ChangeSearchBar(InverterItem); };

            HeaderStyle = headerStyle;

            // The virtual hook is empty here; a subclass must override it to fill Categories.
            GetDocumentCategoryList(MenuItem, InverterItem);

            // The command is created after the list is loaded; the cast throws if the parameter is
            // not ItemTappedEventArgs.
            ItemTappedCommand = new DelegateCommand<object>((p) =>
            {
                // Get selected item.
                var item = ((ItemTappedEventArgs)p).Item;
                // Taps on items that are not DocumentCategoryData are ignored.
                if (item is DocumentCategoryData selection)
                    ItemTappedAction(selection);
            });
        }

        /// <summary>
        /// Gets the document category list.
        /// </summary>
        /// <param name="menuItem">The menu item.</param>
        /// <param name="inverterItem">The inverter item.</param>
        protected virtual void GetDocumentCategoryList(BasicIndexMenuItem menuItem, InverterItem inverterItem)
        {

        }

        /// <summary>
        /// Items the tapped action.
        /// </summary>
        /// <param name="data"></param>
        protected virtual void ItemTappedAction(DocumentCategoryData data)
        {

        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose managed resources.
                Categories.Clear();
                // After disposal Categories and the command are null, so nothing may use them
                // later.
                Categories = null;
                ItemTappedCommand = null;
            }

            // Free native resources if there are any.
            base.Dispose(disposing);
        }
    }
}
