// Starts the app on this machine's stand-ins, prints each screen it shows, and runs its main loop until
// stopped (Ctrl+C). The app's data (preferences, database, files) lives in the folder given as the first
// argument, else in appdata/ beside the program: a fresh build or a new folder is a first start. A file given
// as the second argument is opened with the app. While it runs, a typed line answers the alert printed last
// ([Alert] ... [button]) by its button's text, or else opens the file at that path with the app. The app's own
// screens and dialogs (D0501, the tutorial, the hub, ...) are not pressed by typing: they are pressed through their
// bound commands, as tests/DriveWizard.Tests/AppHarness.cs does.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using DriveWizard.Example;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;

string folder = args.Length > 0
    ? Path.GetFullPath(args[0])
    : Path.Combine(AppContext.BaseDirectory, "appdata");
Console.WriteLine($"app data: {folder}");
Start.Run(folder, id => Console.WriteLine($"screen: {id}"), args.Length > 1 ? args[1] : null);
new Thread(() =>
{
    for (string line; (line = Console.ReadLine()) != null;)
    {
        string text = line.Trim();
        var dialog = FormsPlatform.OpenDialogs.LastOrDefault();
        if (dialog != null && dialog.Choices.Contains(text)) dialog.Answer(text);
        else if (text.Length > 0) Device.BeginInvokeOnMainThread(() => Start.Open(text));
    }
}) { IsBackground = true }.Start();
FormsPlatform.Run();
