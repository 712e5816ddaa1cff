/*
 * Creates every content, header, footer, panel, flick menu and dialog registered with the
 * framework's navigation and dialog managers, by calling their creators through reflection. It
 * then checks that each view's binding context has the registered view model type. Parameters
 * supplies what individual screens are handed, and the style table supplies the objects that
 * headers, footers, panels and flick menus are built from. Afterwards the headless platform is
 * pumped for about a second, the view models are disposed and the shared drive data is cleared
 * before any failures are asserted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Drivewizard.Application;
using DriveWizard.Model.Basic;
using DriveWizard.Model.Parameter;
using DriveWizard.UI.Dialog;
using DriveWizard.UI.Fragment.Basic;
using DriveWizard.UI.Fragment.Document;
using DriveWizard.UI.Fragment.ParameterManager;
using DriveWizard.Utils.DataItem;
using Ixbeza.Xamarin.Framework.Base;
using Ixbeza.Xamarin.Framework.Di;
using Xamarin.Forms;
using Xunit;

namespace DriveWizard.Tests
{
    /// <summary>Every screen id App.cs registers, created as the framework creates it, loads with its view model.</summary>
    public class ScreensLoadTests
    {
        /// <summary>What the callers hand the screens that need their navigation parameters to be created.</summary>
        private static Dictionary<string, object> Parameters(string id)
        {
            // Keyed by screen or dialog id. D0112 maps to a null dictionary, so its creator is
            // handed null instead of an empty dictionary.
            var table = new Dictionary<string, Dictionary<string, object>>
            {
                ["G2104"] = new() { ["QrInfo"] = new QrInfoData { Item = Enumerable.Repeat(new QrInfoItem(), 7).ToList(), MemberOnly = Enumerable.Repeat(new QrInfoItem(), 7).ToList() } },
                ["G3201"] = new() { ["BasicIndexMenuItem"] = new BasicIndexMenuItem(), ["InverterItem"] = new InverterItem() },
                ["G3202"] = new() { ["InverterItem"] = new InverterItem(), ["DocumentCategoryData"] = new DocumentCategoryData() },
                ["G3302"] = new() { ["InverterItem"] = new InverterItem(), ["DocumentCategoryData"] = new DocumentCategoryData() },
                ["G4602"] = new() { ["ContextMenuStyle"] = new DriveWizard.UI.Control.ContextMenuStyle() },
                ["G540101"] = new() { ["BackupParameterData"] = new BackupParameterData { BackupItemDtail = new BackupParameterItem() } },
                ["G540102"] = new() { ["BackupParameterData"] = new BackupParameterData { BackupItemDtail = new BackupParameterItem() } },
                ["G5204"] = new() { ["SubTitle"] = "", ["BackupDifferenceData"] = new List<BackupDifferenceData>() },
                ["D0112"] = null,
                ["D01061"] = new() { [ParameterEditorDialogViewModel.KeyDataOrder] = new ParameterLineData() },
                ["D01062"] = new() { [ParameterEditorDialogViewModel.KeyDataOrder] = new ParameterLineData() },
                ["D01063"] = new() { [ParameterEditorDialogViewModel.KeyDataOrder] = new ParameterLineData() },
                ["D0126"] = new() { ["Title"] = "", ["ParameterValue"] = "", ["IsBitData"] = false },
                ["D0142"] = new() { ["html"] = "help_d01_apphome.html" },
                ["D0143"] = new() { ["Title"] = "" },
                ["D0148"] = new() { ["DialogType"] = TracebackValueDialogViewModel.DialogType.TraceInterval, ["MinValue"] = 0, ["MaxValue"] = 1, ["Value"] = 0 },
            };
            // Ids that are not in the table get a fresh empty dictionary.
            return table.TryGetValue(id, out var parameters) ? parameters : new Dictionary<string, object>();
        }

        [Fact]
        public void EveryRegisteredScreenLoadsWithItsViewModel()
        {
            AppHarness.Start();
            InverterInformation.GetInstance().SetInverterDbData(new InverterDbData());    // the connected drive's data, which the value editors read
            // The managers' types are looked up by full name and their GetInstance singletons are
            // invoked by reflection.
            var framework = typeof(XamarinApplication).Assembly;
            var navigation = framework.GetType("Ixbeza.Xamarin.Framework.Manager.NavigationManager").GetMethod("GetInstance").Invoke(null, null);
            var dialogs = framework.GetType("Ixbeza.Xamarin.Framework.Manager.DialogManager").GetMethod("GetInstance").Invoke(null, null);
            // Every concrete style in the App assembly is created with its parameterless
            // constructor and keyed by its Id property. Two styles sharing an Id would make
            // ToDictionary throw before any screen is checked.
            var styles = typeof(App).Assembly.GetTypes()
                .Where(type => !type.IsAbstract && new[] { typeof(HeaderStyleBase), typeof(FooterStyleBase), typeof(PanelStyleBase), typeof(FlickMenuStyleBase) }.Any(b => b.IsAssignableFrom(type)))
                .Select(Activator.CreateInstance).ToDictionary(style => (string)style.GetType().GetProperty("Id").GetValue(style));
            foreach (var header in styles.Values.OfType<HeaderStyleBase>()) header.Title = "";    // every screen names its header
            // The registrations live in private fields, so a renamed field breaks this test at run
            // time rather than at compile time.
            var creator = Field(navigation, "fragmentCreator");
            var failed = new List<string>();
            var created = new List<object>();
            foreach (var info in (List<FragmentInfo>)Field(creator, "fragmentInfoList"))
            {
                // A throwing screen is recorded with its id and the exception that Invoke wrapped,
                // and the loop moves on to the rest.
                try
                {
                    // Contents as GoNext creates them; headers as ChangeHeader, footers as GoNext (from the content's style), panels and flick menus as the main page binds them.
                    var view = (View)(info.IsContent ? Call(creator, "CreateContent", info.Id, "G0401", Parameters(info.Id))
                        : info.IsHeader ? Call(navigation, "CreateHeader", styles[info.Id], null)
                        : Call(info.IsFooter ? creator : navigation, info.IsFooter ? "CreateFooter" : info.IsPanel ? "CreatePanel" : "CreateFlickMenu", styles[info.Id]));
                    // A null view or context yields a null type, which counts as a failure unless
                    // no view model type is registered; its null context is still added to
                    // created.
                    if (view?.BindingContext?.GetType() != info.ViewModel) failed.Add(info.Id);
                    created.Add(view?.BindingContext);
                }
                catch (Exception e) { failed.Add(info.Id + ": " + (e.InnerException ?? e)); }
            }
            // Dialogs have no try, so an exception here ends the test at once and skips the
            // pumping, disposal and clearing below.
            foreach (var info in (List<DialogInfo>)Field(Field(dialogs, "dialogCreator"), "dialogInfoList"))
            {
                var view = (View)Call(dialogs, "CreateDialog", info.Id, Parameters(info.Id), null);
                if (view?.BindingContext?.GetType() != info.DialogViewModel) failed.Add(info.Id);
                created.Add(view?.BindingContext);
            }
            // What the screens start after showing (G2104 sets its footer 200 ms later) runs here, not in a later test; without
            // a drive or the data their callers hand on it may fail, which is not what this test checks. Then they go.
            for (var until = DateTime.Now.AddSeconds(1); DateTime.Now < until;)
            {
                try { Xamarin.Forms.Platform.Headless.FormsPlatform.RunUntil(() => DateTime.Now >= until, TimeSpan.FromSeconds(1)); }
                catch (Exception) { }
            }
            // The conditional call skips null contexts and those that do not implement
            // IDisposable.
            foreach (var viewModel in created) (viewModel as IDisposable)?.Dispose();
            // Clears the singleton data set at the start. This runs before the assert, so it still
            // happens when screens failed.
            InverterInformation.GetInstance().SetInverterDbData(null);
            // On failure, the message lists each failing id, with the exception text for those
            // that threw.
            Assert.Empty(failed);
        }

        /// <summary>
        /// Reads a private instance field. GetField returns null for a missing name, so a wrong
        /// name surfaces as a NullReferenceException.
        /// </summary>
        private static object Field(object target, string name) => target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        /// <summary>
        /// Finds a public method by name and invokes it. An overloaded name makes GetMethod throw,
        /// and the method's own exceptions arrive wrapped in TargetInvocationException.
        /// </summary>
        private static object Call(object target, string name, params object[] args) => target.GetType().GetMethod(name).Invoke(target, args);
    }
}
