// Starts the app on this machine's stand-ins, prints each screen it shows, and runs its main loop until
// stopped (Ctrl+C). The app's data (preferences, database, files) lives in the folder given as the first
// argument, else in appdata/ beside the program: a fresh build or a new folder is a first start.
using System;
using System.IO;
using DriveWizard.Example;
using Xamarin.Forms.Platform.Headless;

string folder = args.Length > 0
    ? Path.GetFullPath(args[0])
    : Path.Combine(AppContext.BaseDirectory, "appdata");
Console.WriteLine($"app data: {folder}");
Start.Run(folder, id => Console.WriteLine($"screen: {id}"));
FormsPlatform.Run();
