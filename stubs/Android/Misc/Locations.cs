// Stands for android.location.LocationManager (Mono.Android): this machine gives its location through the
// network provider while the device's location setting (AndroidHost.LocationEnabled) is on; there is no GPS.
using Android.Host;

namespace Android.Locations
{
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        public bool IsProviderEnabled(string provider) => AndroidHost.LocationEnabled && provider == NetworkProvider;
    }
}
