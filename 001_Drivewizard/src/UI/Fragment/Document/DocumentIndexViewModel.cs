/*
 * Shows the document home menu for one inverter and dispatches taps on it. The constructor builds
 * the fixed five-entry menu and a help context menu. Initialize then needs an InverterItem in its
 * parameters to set the header and create ItemTappedCommand; the tap handler and TransManual
 * capture that inverter by closure. A tapped entry goes to GoNext with its StringOption as the
 * page key, except the manual entry, which TransManual first resolves to a URL. Dispose empties
 * and drops the menu and the command.
 */
using System.Collections.Generic;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Component.Database;
using DriveWizard.Model.Basic;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Basic;
using DriveWizard.Utils;
using Prism.Commands;
using Xamarin.Forms;
using DriveWizard.Base;
using DriveWizard.UI.Fragment.Header;
using System.Collections.ObjectModel;
using DriveWizard.Application;
using System;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Document
{
    public class DocumentIndexViewModel : FragmentViewModelBase
    {
        public ObservableCollection<BasicIndexMenuItem> Documents { get; set; }

        public DelegateCommand<object> ItemTappedCommand { get; set; }

        public DocumentIndexViewModel(): base()
        {
            // The first three entries set Option, which is handed onward as the document type. The
            // last two leave it unset and are told apart by StringOption alone.
            Documents = new ObservableCollection<BasicIndexMenuItem>()
            {
                new BasicIndexMenuItem()
                {
                    Image = "ic_alarm.png",
                    Text = ResourceUtil.GetString(Strings.apphome_alarm),
                    Option = 1,
                    StringOption = "G3201"
                },
                new BasicIndexMenuItem()
                {
                    Image = "ic_parameter.png",
                    Text = ResourceUtil.GetString(Strings.apphome_parameter),
                    Option = 2,
                    StringOption = "G3301"
                },
                new BasicIndexMenuItem()
                {
                    Image = "ic_status.png",
                    Text = ResourceUtil.GetString(Strings.apphome_status),
                    Option = 3,
                    StringOption = "G3401"
                },
                new BasicIndexMenuItem()
                {
                    Image = "ic_dochistory.png",
                    Text = ResourceUtil.GetString(Strings.apphome_dochistory),
                    StringOption = "G3501"
                },
                new BasicIndexMenuItem()
                {
                    Image = "ic_manual.png",
                    Text = ResourceUtil.GetString(Strings.apphome_manual),
                    StringOption = "G0601"
                }
            };

            // A single context-menu entry, which opens help through ShowHelp.
            ContextMenuStyle = new ContextMenuStyle()
            {
                new ContextMenuItem()
                {
                    Id = "M0004",
                    Text = ResourceUtil.GetString(Strings.option_menu_help),
                    Action = ShowHelp
                }
            };
        }

        public override void Initialize(Dictionary<string, object> param)
        {
            InverterItem inverterItem = param.ContainsKey("InverterItem") ? param["InverterItem"] as InverterItem : null;

            // Without an InverterItem the method stops before setting HeaderStyle or
            // ItemTappedCommand, so the page has no header and the command stays unset.
            if (inverterItem == null)
            {
                return;
            }

            // The title takes two lines, for example "Title(Performance)" above the localized
            // document index heading. The search action is tied to this inverter.
            HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_menu_back.png",
                Title = $"{inverterItem.Title}({inverterItem.Performance})\n" +
                        $"{ResourceUtil.GetString(Strings.title_document_index)}",
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => { ShowContextMenu(); },
                Function2Icon = "ic_menu_search_mtrl_alpha.png",
                Function2Action = () => { ChangeSearchBar(inverterItem); }
            };

            // The handler expects an ItemTappedEventArgs whose Item is a BasicIndexMenuItem, and
            // the null check ignores any other item type.
            ItemTappedCommand = new DelegateCommand<object>((p) =>
            {
                var e = p as ItemTappedEventArgs;

                var itemData = e.Item as BasicIndexMenuItem;

                if (itemData != null)
                {
                    // The manual entry is routed through TransManual, which builds its parameters
                    // from the inverter's product model instead of passing the menu item.
                    if ("G0601".Equals(itemData.StringOption))
                    {
                        TransManual(itemData, inverterItem);
                    }
                    else
                    {
                        GoNext(itemData.StringOption, new Dictionary<string, object>()
                        {
                            {"BasicIndexMenuItem", itemData},
                            {"InverterItem", inverterItem}
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Goes on to the manual only when the inverter has a non-blank Manual; otherwise an error
        /// dialog is shown and nothing else happens. For UserRegion "Y001", the URL lookup and
        /// GoNext run as the callback of AutoLoginAsync. Other regions do them at once with the
        /// same parameters.
        /// </summary>
        private async void TransManual(BasicIndexMenuItem item, InverterItem inverterItem)
        {
            if (!string.IsNullOrWhiteSpace(inverterItem.Manual))
            {
                if ("Y001".Equals(inverterItem.UserRegion))
                {
                    await AutoLoginAsync(() =>
                    {
                        var url = DbUtil.HasProductManualUrl(inverterItem.ProductModel);

                        GoNext(item.StringOption, new Dictionary<string, object>()
                        {
                            { "Kind", ApplicationEnum.WebAccessKind.Manual },
                            { "Url", url }
                        });
                    });
                }
                else
                {
                    var url = DbUtil.HasProductManualUrl(inverterItem.ProductModel);

                    GoNext(item.StringOption, new Dictionary<string, object>()
                    {
                        { "Kind", ApplicationEnum.WebAccessKind.Manual },
                        { "Url", url }
                    });
                }
            }
            else
            {
                await ShowErrorDialogAsync(Strings.dialog_error_no_manual);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The collection is cleared before the reference is dropped, so anything still
                // bound to it sees it empty.
                Documents.Clear();
                Documents = null;

                ItemTappedCommand = null;
            }

            // Base disposal runs last, whether or not managed state was released.
            base.Dispose(disposing);
        }
    }
}
