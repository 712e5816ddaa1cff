// Stands for android.content.Context (Mono.Android): the app's folders under AndroidHost.AppDataFolder
// (files/, databases/, shared_prefs/, cache/), its assets and resources, its package, the system services
// 003 asks for, registering broadcast receivers, and starting activities.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content.PM;
using Android.Content.Res;
using Android.Host;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string BluetoothService = "bluetooth";
        public const string ConnectivityService = "connectivity";
        public const string LocationService = "location";
        public const string CameraService = "camera";
        public const string UsbService = "usb";

        private static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
        private static readonly Dictionary<string, SharedPreferences> preferences = new Dictionary<string, SharedPreferences>();

        public virtual Context ApplicationContext => this;

        /// <summary>
        /// Android creates the files folder on first use; here the folder is only named and may not
        /// exist yet.
        /// </summary>
        public virtual Java.IO.File FilesDir => new Java.IO.File(AndroidHost.AppDataFolder, "files");

        public virtual Java.IO.File GetDatabasePath(string name)
        {
            string dir = Path.Combine(AndroidHost.AppDataFolder, "databases");
            Directory.CreateDirectory(dir);
            return new Java.IO.File(dir, name);
        }

        public string PackageName => AndroidHost.PackageName;

        public PackageManager PackageManager { get; } = new PackageManager();

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public Resources Resources { get; } = new Resources();

        public AssetManager Assets => Resources.Assets;

        public string GetString(int resId) => Resources.GetString(resId);

        /// <summary>Key-value file shared_prefs/name.xml; one instance per name, as Android keeps it.</summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            lock (preferences)
            {
                string path = Path.Combine(AndroidHost.AppDataFolder, "shared_prefs", name + ".xml");
                if (!preferences.TryGetValue(path, out var prefs))
                {
                    prefs = new SharedPreferences(path);
                    preferences.Add(path, prefs);
                }
                return prefs;
            }
        }

        public Java.Lang.Object GetSystemService(string name)
        {
            lock (services)
            {
                if (!services.TryGetValue(name, out var service))
                {
                    switch (name)
                    {
                        case BluetoothService: service = new Bluetooth.BluetoothManager(); break;
                        case ConnectivityService: service = new Net.ConnectivityManager(); break;
                        case LocationService: service = new Locations.LocationManager(); break;
                        case CameraService: service = new Hardware.Camera2.CameraManager(); break;
                        case UsbService: service = new Hardware.Usb.UsbManager(); break;
                        default: return null;
                    }
                    services.Add(name, service);
                }
                return service;
            }
        }

        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => Broadcasts.Register(receiver, filter);

        public void UnregisterReceiver(BroadcastReceiver receiver) => Broadcasts.Unregister(receiver);

        /// <summary>No other app exists here: what would open is printed and kept in AndroidHost.StartedActivities.</summary>
        public void StartActivity(Intent intent)
        {
            // Never throws here, while Android raises ActivityNotFoundException when no activity
            // handles the intent.
            Console.WriteLine("startActivity: " + intent);
            Host.AndroidHost.StartedActivities.Add(intent);
        }
    }
}
