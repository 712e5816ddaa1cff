// Stands for android.app (Mono.Android): Application (the app's one Context, set up by AndroidHost.Setup),
// Activity (starting other activities, results, permissions) and Result. Other apps and system screens do not
// exist here: StartActivity prints what would open, StartActivityForResult is answered by
// AndroidHost.ActivityResponder (else cancelled), and this process holds every permission it asks for while
// AndroidHost.PermissionsGranted is on (the default); off, every check and request is denied.
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Host;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    public class Application : Context
    {
        /// <summary>The app's context, set by AndroidHost.Setup.</summary>
        public static Context Context { get; internal set; }
    }

    public class Activity : Context
    {
        public override Context ApplicationContext => Application.Context;

        public override Java.IO.File FilesDir => Application.Context.FilesDir;

        public override Java.IO.File GetDatabasePath(string name) => Application.Context.GetDatabasePath(name);

        public Content.PM.ScreenOrientation RequestedOrientation { get; set; } = Content.PM.ScreenOrientation.Unspecified;

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Console.WriteLine("startActivityForResult: " + intent + " request " + requestCode);
            var responder = AndroidHost.ActivityResponder;
            Task.Run(() =>
            {
                var answer = responder?.Invoke(intent, requestCode) ?? (Result.Canceled, null);
                OnActivityResult(requestCode, answer.result, answer.data);
            });
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        /// <summary>Ends the app's activities; there is only this one.</summary>
        public void FinishAffinity()
        {
            Console.WriteLine("finishAffinity");
            IsFinishing = true;
        }

        public bool IsFinishing { get; private set; }

        public Permission CheckSelfPermission(string permission) => AndroidHost.PermissionsGranted ? Permission.Granted : Permission.Denied;

        public bool ShouldShowRequestPermissionRationale(string permission) => CheckSelfPermission(permission) != Permission.Granted;

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var results = Array.ConvertAll(permissions, CheckSelfPermission);
            Task.Run(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
