/*
 * Builds and drives the setup-wizard HTML selection list. Loaded gathers rows on a background
 * task: one preinstalled entry from the setup XML for the connected inverter model, plus one entry
 * for each local setup directory. For each entry it picks a language in this order: the device
 * language, then "eng", then the map's first entry. If no row is found, one Empty placeholder row
 * is shown. Tapping a row goes through HtmlItemTappedCommand and TappedListView, which passes the
 * row's path to screen G4000. The constructor wires up the header, the flick menu and the context
 * menu.
 */
using DriveWizard.Application;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Component.Xml.Data;
using DriveWizard.DependencyServices;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Header;
using DriveWizard.UI.Fragment.SmartOperator.Base;
using DriveWizard.UI.FlickMenu;
using DriveWizard.Utils;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;


namespace DriveWizard.UI.Fragment.SmartOperator
{
    public class SetupWizardHtmlSelectViewModel : SmartOperatorViewModelBase
    {
        private string title;

        public string Title { get => title; set => SetProperty(ref this.title, value); }

        /// <summary>
        /// Bound rows for the list. Loaded replaces them, and Dispose empties the collection and
        /// sets it to null, so nothing may read it after Dispose.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<SetupWizrdHtmlData> HtmlDataList { get; set; }

        /// <summary>
        /// HTML選択画面のリストをタップした時の実行されるコマンド
        /// </summary>
        public DelegateCommand<object> HtmlItemTappedCommand { get; set; }

        /// <summary>
        /// Fallback language key, tried only when the device language has no entry in a setup XML.
        /// </summary>
        private const string SETUP_DEFAULT_LANGAGE = "eng";

        public SetupWizardHtmlSelectViewModel()
        {

            this.Title = ResourceUtil.GetString(Strings.title_setup_wizard);

            HtmlDataList = new System.Collections.ObjectModel.ObservableCollection<SetupWizrdHtmlData>();

            //HTML選択リストタップ時処理をセットする
            this.HtmlItemTappedCommand = new DelegateCommand<object>((p) =>
            {
                // The command gets the raw tap argument, so anything other than an
                // ItemTappedEventArgs carrying a SetupWizrdHtmlData is ignored without error.
                var arg = p as ItemTappedEventArgs;
                if (arg == null || arg.Item == null)
                {
                    return;
                }

                var item = arg.Item as SetupWizrdHtmlData;
                if (item == null)
                {
                    return;
                }

                TappedListView(item);
            });

            // The navigation icon opens the flick menu and Function1 opens the context menu built
            // below. The title stacks the two resource strings on two lines.
            HeaderStyle = new ActionBarStyle()
            {
                NavigationIcon = "ic_drawer.png",
                NavigationAction = () => { this.OpenFlickMenu(); },
                Title = string.Format($"{ResourceUtil.GetString(Strings.action_bar_title_smart_operation)}\n{ResourceUtil.GetString(Strings.title_setup_wizard)}"),
                Function1Icon = "ic_menu_moreoverflow_normal_holo_dark.png",
                Function1Action = () => { this.ShowContextMenu(); },
                IsBackKeyForAndroid = false
            };

            FlickMenuStyle = new SmartOperetorMenuStyle()
            {
                HomeBackAction = () => { this.ExecuteHomeBack(); }
            };
            // The context menu gets two entries, M0006 (inverter info) and M0004 (help), in that
            // order.
            ContextMenuStyle menu = new ContextMenuStyle();
            // インバーター情報編集
            menu.Add(new ContextMenuItem()
            {
                Id = "M0006",
                Text = ResourceUtil.GetString(Strings.option_menu_inverter_info),
                Action = async () =>
                {
                    // Shows a non-cancellable progress dialog for ApplicationDefine.DialgDelay,
                    // closes it, then opens dialog D0128 in edit mode with the current
                    // InverterModel.
                    ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data));
                    await Task.Delay(ApplicationDefine.DialgDelay);
                    this.CloseDialog();
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("Edit", true);
                    param.Add("InverterModel", InverterModel);
                    this.ShowDialog("D0128", param: param);
                }
            });
            // ヘルプ
            menu.Add(new ContextMenuItem()
            {
                Id = "M0004",
                Text = ResourceUtil.GetString(Strings.option_menu_help),
                Action = () => { this.ShowHelp(); }
            });

            ContextMenuStyle = menu;
        }
        public override void Initialize(Dictionary<string, object> param)
        {
            base.Initialize(param);
        }

        #region フォロー

        /// <summary>
        /// Viewの周回後初回ロード
        /// </summary>
        public async void Loaded()
        {
            RedisplayOperationPanel();
            
           // Everything from here to CloseDialog runs on every call; HtmlDataList is cleared before
           // it is refilled, so a second call replaces the rows.
           ShowProgressDialogNoneCancel(ResourceUtil.GetString(Strings.dialog_progress_acquisition_of_data));
            List<SetupWizrdHtmlData> htmlList = new List<SetupWizrdHtmlData>();
            // Only the local htmlList is filled inside Task.Run. HtmlDataList, which is bound to
            // the view, is touched only after the await.
            await Task.Run(() =>
            {
                // The inverter ID keys both the XML lookup and the URL lookup. The model number is
                // only copied onto each row for display.
                InverterInfoData inverter = Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo();
                string deviceModel = string.Empty;
                string model = inverter.GetInverterId();
                deviceModel = inverter.GetModelNo();

                //IWebBaseUrlの実体はAndroid/iOS側にそれぞれ実装している
                string deviceLanguage = LocaleUtil.GetLanguageSetting();
                string deviceLangDefalt = SETUP_DEFAULT_LANGAGE;
                string tagertLangExt = string.Empty;

                IFileControl fileControl = DependencyService.Get<IFileControl>();

                // Fetches the preinstalled setup XML for this model through the platform
                // IWebBaseUrl service and parses it into a map from language key to SetupLangData.
                Dictionary<string, SetupLangData> langDatalist = DriveWizard.Component.Xml.XmlParser.SetupXmlParse(DependencyService.Get<IWebBaseUrl>().GetSetupWizardXml(model)).langDataList;

                //プリインセットアップ言語XMLの取得
                if (langDatalist.Count > 0)
                {
                    //端末言語がリストに含まれている場合
                    if (langDatalist.ContainsKey(deviceLanguage))
                    {
                        // Example: if the device language is missing from the map but "eng" is
                        // present, "eng" is used. If neither is present, the first entry is used.
                        tagertLangExt = deviceLanguage;
                    }
                    //デフォルト言語がリストに含まれている場合
                    else if (langDatalist.ContainsKey(deviceLangDefalt))
                    {
                        tagertLangExt = deviceLangDefalt;
                    }
                    //ファイルが存在する言語の最小IDを持つ言語ファイルを選択
                    else
                    {
                        // Takes the first entry in the dictionary's enumeration order.
                        var minAvailableData = langDatalist.First();
                        tagertLangExt = minAvailableData.Key;
                    }

                    //URL取得
                    var url = DependencyService.Get<IWebBaseUrl>().GetSetupWizardUrl(model, tagertLangExt);
                    // A blank URL means no preinstalled wizard is added for this model.
                    if (string.IsNullOrWhiteSpace(url) == false)
                    {

                        SetupLangData setupLangData = null;
                        // tagertLangExt was chosen from the map's own keys, so this lookup finds
                        // its entry.
                        if (langDatalist.ContainsKey(tagertLangExt))
                        {
                            setupLangData = langDatalist[tagertLangExt];
                        }
                        //インバーター情報リスト作成
                        if (setupLangData != null)
                        {
                            SetupWizrdHtmlData data = new SetupWizrdHtmlData();
                            data.DeviceModel = deviceModel;
                            data.HtmlName = setupLangData.name;
                            data.HtmlDetail = setupLangData.desc;
                            data.Path = url;
                            // IsPrein marks the remote entry, and TappedListView forwards it to
                            // the next screen as "Prein".
                            data.IsPrein = true;
                            data.DataType = SetupWizrdHtmlData.HtmlDataType.Html;

                            htmlList.Add(data);
                        }
                    }
                }

                //個別セットアップ言語XMLの取得
                List<String> setupExistPathList  = FileControlUtil.GetTargetInverterSetupDirPathList(model);
                // Produces at most one row per local setup directory. A directory is skipped if
                // its XML has no languages or no HTML file exists for the chosen language.
                foreach(String setupPath in setupExistPathList)
                {
                    // Reset for each directory so that the language chosen for the previous
                    // directory does not carry over.
                    tagertLangExt = string.Empty;

                    SetupWizrdHtmlData data = new SetupWizrdHtmlData();

                    string xml = DriveWizard.Utils.FileControlUtil.LoadLocalSetup(setupPath);
                    // Reuses langDatalist, which replaces the preinstalled map with this
                    // directory's map.
                    langDatalist = DriveWizard.Component.Xml.XmlParser.SetupXmlParse(xml).langDataList;
                    //セットアップ言語XMLの取得
                    if (langDatalist.Count > 0)
                    {
                        SetupLangData setupLangData = null;
                        string localHtmlPath = string.Empty;

                        //端末言語がリストに含まれている場合
                        if (langDatalist.ContainsKey(deviceLanguage))
                        {
                            tagertLangExt = deviceLanguage;
                        }
                        //デフォルト言語がリストに含まれている場合
                        else if (langDatalist.ContainsKey(deviceLangDefalt))
                        {
                            tagertLangExt = deviceLangDefalt;
                        }
                        //ファイルが存在する言語の最小IDを持つ言語ファイルを選択
                        else
                        {
                            var minAvailableData = langDatalist.First();
                            tagertLangExt = minAvailableData.Key;
                        }

                        // Resolves the chosen language's HTML file inside the directory. A blank
                        // result means no file exists, and the row is dropped.
                        localHtmlPath = FileControlUtil.GetTargetLangSetupPath(setupPath, tagertLangExt);

                        if (string.IsNullOrWhiteSpace(localHtmlPath) == false)
                        {
                            // The key came from this map's keys, so the indexer finds an entry.
                            setupLangData = langDatalist[tagertLangExt];
                            //インバーター情報リスト作成
                            data.Path = localHtmlPath;
                            data.DeviceModel = deviceModel;
                            data.HtmlName = setupLangData.name;
                            data.HtmlDetail = setupLangData.desc;
                            data.IsPrein = false;
                            data.DataType = SetupWizrdHtmlData.HtmlDataType.Html;

                            htmlList.Add(data);
                        }
                    }
                }
            });
            // Runs after the await, so the progress dialog closes once all lookups are done.
            this.CloseDialog();
            // The placeholder gives the list a message row. The template selector draws it with
            // the empty template, and TappedListView ignores taps on it.
            if (htmlList.Count == 0)
            {
                SetupWizrdHtmlData emptyData = new SetupWizrdHtmlData();
                emptyData.HtmlName = ResourceUtil.GetString(Strings.empty_setup_file_text);
                emptyData.DataType = SetupWizrdHtmlData.HtmlDataType.Empty;
                htmlList.Add(emptyData);
            }

            // The rows are applied in one pass, after the background work, and replace any earlier
            // contents.
            HtmlDataList.Clear();
            foreach (SetupWizrdHtmlData data in htmlList)
            {
                HtmlDataList.Add(data);
            }
        }

        #endregion

        #region スモールコマンド処理

        /// <summary>
        /// HTML選択画面タップ処理
        /// </summary>
        /// <param name="item">選択要素</param>
        private void TappedListView(SetupWizrdHtmlData item)
        {
            if (item != null)
            {
                // Taps on the Empty placeholder do nothing.
                if (item.DataType == SetupWizrdHtmlData.HtmlDataType.Empty) { return; }

                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("Path", item.Path);
                // "Prein" is added only for preinstalled rows, so the next screen must check
                // whether the key is present, not its value.
                if (item.IsPrein)
                {
                    param.Add("Prein", item.IsPrein);
                }
                // Navigates to G4000 with the HTML path, which is a URL for the preinstalled row
                // and a local file path otherwise.
                ChangeNext("G4000", param);
            }
        }

        /// <summary> リソース破棄 </summary>
        protected override void Dispose(bool disposing)
        {
            // Removes the rows one by one from the front before clearing the collection and
            // dropping the reference.
            var count = HtmlDataList.Count;
            for (int n = 0; n < count; n++)
            {
                HtmlDataList.RemoveAt(0);
            }
            HtmlDataList.Clear();

            HtmlDataList = null;

            base.Dispose(disposing);
        }
        #endregion
    }
}
