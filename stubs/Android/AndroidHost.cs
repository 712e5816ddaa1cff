// Not an Android API: the set-up of the Android stand-in on this machine. The start calls
// AndroidHost.Setup(appDataFolder, assetsFolder) once, as Android does when it creates the app's process:
// it makes the one Application (Application.Context) whose files, databases, shared preferences and cache
// live under appDataFolder, and whose AssetManager reads assetsFolder (003_DriveWizardDroid/Assets, copied
// beside the build output). Activities started with StartActivityForResult are answered by ActivityResponder;
// those started without a result are kept in StartedActivities. LocationEnabled, BluetoothEnabled and
// PermissionsGranted are the device's location and Bluetooth settings and the user's answer to the app's permissions.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;

namespace Android.Host
{
    public static class AndroidHost
    {
        /// <summary>The app's folder: files/, databases/, shared_prefs/, cache/ below it.</summary>
        public static string AppDataFolder { get; private set; }

        /// <summary>The folder the AssetManager reads.</summary>
        public static string AssetsFolder { get; private set; }

        /// <summary>What the manifest would say.</summary>
        public static string PackageName { get; set; } = "jp.drivewizard.droid";
        public static int VersionCode { get; set; } = 1;
        public static string VersionName { get; set; } = "1.0";

        /// <summary>
        /// Answers an activity started for a result (the other app or system screen): gets the intent and
        /// the request code, returns the result code and data. Without one, the activity is cancelled.
        /// </summary>
        public static Func<Intent, int, (Result result, Intent data)> ActivityResponder { get; set; }

        /// <summary>Activities started without a result (what another app would be handed), in order.</summary>
        public static List<Intent> StartedActivities { get; } = new List<Intent>();

        /// <summary>The device's location setting (on by default); off, no location provider is enabled.</summary>
        public static bool LocationEnabled { get; set; } = true;

        /// <summary>The user's answer to the app's permissions (granted by default); off, every permission is denied.</summary>
        public static bool PermissionsGranted { get; set; } = true;

        /// <summary>The device's Bluetooth setting (on by default); off, the adapter has no LE scanner.</summary>
        public static bool BluetoothEnabled { get; set; } = true;

        /// <summary>Sets up the app's process. assetsFolder defaults to "Assets" beside the running program.</summary>
        public static void Setup(string appDataFolder, string assetsFolder = null)
        {
            AppDataFolder = Path.GetFullPath(appDataFolder);
            AssetsFolder = Path.GetFullPath(assetsFolder ?? Path.Combine(AppContext.BaseDirectory, "Assets"));
            Directory.CreateDirectory(AppDataFolder);
            var app = new Application();
            Directory.CreateDirectory(app.FilesDir.Path);
            // On Android the app's Personal (MyDocuments) folder is its files folder: the process's home
            // and its documents folder (XDG user-dirs, as .NET reads it on Linux) point there.
            string config = Path.Combine(AppDataFolder, "config");
            Directory.CreateDirectory(config);
            File.WriteAllText(Path.Combine(config, "user-dirs.dirs"), "XDG_DOCUMENTS_DIR=\"" + app.FilesDir.Path + "\"\n");
            System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            System.Environment.SetEnvironmentVariable("HOME", app.FilesDir.Path);
            Application.Context = app;
        }
    }
}
