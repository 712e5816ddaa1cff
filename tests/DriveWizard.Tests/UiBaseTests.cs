/*
 * Checks that ResourceUtil resolves every string key the source names, and that DiContener
 * registers content as disposable. It also declares the collection that runs app-starting tests
 * one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DriveWizard.Application;
using DriveWizard.Utils;
using Ixbeza.Xamarin.Framework.Base;
using Ixbeza.Xamarin.Framework.Di;
using Xamarin.Forms.Platform.Headless;
using Xunit;

namespace DriveWizard.Tests
{
    /// <summary>
    /// The texts of Resources/eng/strings.xml as Utils/ResourceUtil reads them at the start.
    /// </summary>
    [Collection(AppStartCollection.Name)]
    public class UiBaseTests
    {
        [Fact]
        public void ResourceUtilFindsEveryKeyTheCodeAsksFor()
        {
            FormsPlatform.Init(typeof(DriveWizard.Droid.MainActivity).Assembly);
            ResourceUtil.Init();

            // The keys of ResourceDefine.Strings that some file of the three parts names.
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "DriveWizard.sln"))) root = Path.GetDirectoryName(root);
            // Every word of each .cs and .xaml file in the three source trees goes into one set.
            // ResourceDefine.cs is left out, since it declares every key and would make all of
            // them count as used.
            var words = new[] { "001_Drivewizard/src", "002_IxbezaXamarinFramework/src", "003_DriveWizardDroid/src" }
                .SelectMany(part => Directory.EnumerateFiles(Path.Combine(root, part), "*", SearchOption.AllDirectories))
                .Where(file => (file.EndsWith(".cs") || file.EndsWith(".xaml")) && Path.GetFileName(file) != "ResourceDefine.cs")
                .SelectMany(file => Regex.Matches(File.ReadAllText(file), @"\w+").Select(m => m.Value))
                .ToHashSet();
            // Each public field of ResourceDefine.Strings holds a key. Only keys that appear in
            // the word set are kept, and a key counts as missing when GetString throws
            // ArgumentException for it.
            var missing = typeof(ResourceDefine.Strings).GetFields()
                .Select(field => (string)field.GetValue(null))
                .Where(key => words.Contains(key))
                .Where(key => { try { ResourceUtil.GetString(key); return false; } catch (ArgumentException) { return true; } });
            Assert.Empty(missing);
            // The extra argument fills the placeholder of the dialog_show text.
            Assert.Equal("Show P1-01", ResourceUtil.GetString(ResourceDefine.Strings.dialog_show, "P1-01"));
        }

        [Fact]
        public void DiContenerRegistersContentWithoutANoneDisposeList()
        {
            var container = new DiContener();
            container.RegisterContent<ContentBase, ContentViewModelBase>("G0001");
            // Single also asserts that exactly one fragment was registered.
            Assert.False(container.FragmentList.Single().IsNoneDispose);
        }
    }

    /// <summary>Tests that start Forms or the app: Forms and the framework keep static state, so they run apart.</summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class AppStartCollection
    {
        /// <summary>
        /// Both test classes pass this name to their Collection attributes.
        /// </summary>
        public const string Name = "App start";
    }
}
