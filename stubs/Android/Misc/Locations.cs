// Stands for android.location.LocationManager (Mono.Android): this machine gives its location through the
// network provider; there is no GPS.
namespace Android.Locations
{
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        public bool IsProviderEnabled(string provider) => provider == NetworkProvider;
    }
}
