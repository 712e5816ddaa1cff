using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DriveWizard.Example;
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

        [Fact]
        public void FirstStartShowsTheTermsAndAgreeingShowsTheTutorial()
        {
            var shown = new List<string>();
            var app = StartFresh(shown);
            Assert.Equal("D0501", shown.Last());

            Start.MainPageViewModel(app).Dialog.GetViewModel().PositiveCommand.Execute();
            Assert.True(FormsPlatform.RunUntil(() => shown.Last() == "G0201", Timeout), string.Join(" ", shown));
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
