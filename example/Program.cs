// Starts the app on this machine's stand-ins, prints each screen it shows, and runs its main loop until
// stopped (Ctrl+C). The app's data (preferences, database, files) lives in the folder given as the first
// argument, else in appdata/ beside the program: a fresh build or a new folder is a first start. A file given
// as the second argument is opened with the app. While it runs, a line typed is a button pressed on the dialog
// printed last ([Alert] ... [button]), or else the path of a file opened with the app.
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
