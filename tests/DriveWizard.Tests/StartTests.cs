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
    /// The app started as example/ starts it (Start.Run), from a fresh app data folder: a first start.
    /// </summary>
    [Collection(AppStartCollection.Name)]
    public class StartTests
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

        private static App StartFresh(List<string> shown) =>
            Start.Run(Path.Combine(Path.GetTempPath(), "dw-start-" + Guid.NewGuid().ToString("N")), shown.Add);

        /// <summary>Job 1: terms, tutorial, then (going on without signing in) the home hub.</summary>
        [Fact]
        public void FirstStartShowsTheTermsThenTheTutorialThenTheHomeHub()
        {
            var shown = new List<string>();
            var main = Start.MainPageViewModel(StartFresh(shown));
            Assert.Equal("D0501", shown.Last());

            main.Dialog.GetViewModel().PositiveCommand.Execute();    // closes with "1": agreed
            Assert.True(FormsPlatform.RunUntil(() => shown.Last() == "G0201", Timeout), string.Join(" ", shown));

            var tutorial = (TutorialViewModel)main.Content.GetViewModel();
            for (int page = 0; page < tutorial.ItemsSource.Count; page++) tutorial.NextPageCommand.Execute();
            Assert.True(FormsPlatform.RunUntil(() => shown.Last() == "G0301", Timeout), string.Join(" ", shown));

            ((LoginViewModel)main.Content.GetViewModel()).NonLoginCommand.Execute();
            Assert.True(FormsPlatform.RunUntil(() => shown.Last() == "G0401", Timeout), string.Join(" ", shown));
        }

        [Fact]
        public void EveryXamlOfTheMainPageMenusAndControlsLoads()
        {
            StartFresh(new List<string>());    // App.xaml's resources, which the views look up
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
