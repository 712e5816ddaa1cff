// Stand-in for Plugin.Permissions: PermissionsImplementation.Current hears the results of the activity's
// permission requests and keeps the last result of each permission. Nothing in the app requests through it.
using System.Collections.Generic;
using Android.Content.PM;

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        private readonly Dictionary<string, Permission> mResults = new Dictionary<string, Permission>();

        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>The last result heard for each permission.</summary>
        public IReadOnlyDictionary<string, Permission> Results => mResults;

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            lock (mResults)
            {
                for (int i = 0; i < permissions.Length && i < grantResults.Length; i++)
                    mResults[permissions[i]] = grantResults[i];
            }
        }
    }
}
