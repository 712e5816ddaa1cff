using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DriveWizard.Example;
using DriveWizard.UI.Fragment.Basic;
using Xamarin.Forms.Platform.Headless;
using Xamarin.Forms.Xaml;
using Xunit;

namespace DriveWizard.Tests
{
    /// <summary>
    /// The app started as example/ starts it (Start.Run: MyApplication, then MainActivity from the launcher,
    /// as Android starts them), from a fresh app data folder: a first start.
    /// </summary>
    [Collection(AppStartCollection.Name)]
    public class StartTests
    {
        /// <summary>Job 1: terms, tutorial, then (going on without signing in) the home hub.</summary>
        [Fact]
        public void FirstStartShowsTheTermsThenTheTutorialThenTheHomeHub()
        {
            var app = AppHarness.StartAtHome();
            Assert.Equal(new[] { "D0501", "G0201", "G0301", "G0401" }, app.Shown.Distinct());
        }

        [Fact]
        public void EveryXamlOfTheMainPageMenusAndControlsLoads()
        {
            AppHarness.Start();    // App.xaml's resources, which the views look up
            var folders = new[] { "src/UI/MainPage", "src/UI/DwMasterDetailPage", "src/UI/FlickMenuPage", "src/UI/FlickMenu/", "src/UI/Control/" };
            var views = typeof(App).Assembly.GetTypes()
                .Where(type => type.GetCustomAttribute<XamlFilePathAttribute>() is XamlFilePathAttribute xaml
                    && folders.Any(folder => xaml.FilePath.Replace('\\', '/').StartsWith(folder)))
                .ToList();
            Assert.Equal(11, views.Count);
            foreach (var view in views) Activator.CreateInstance(view);
        }
    }
}
