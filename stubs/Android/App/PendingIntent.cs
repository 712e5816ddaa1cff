// Stands for android.app.PendingIntent (Mono.Android) as a broadcast to be sent later (GetBroadcast): what
// UsbManager.RequestPermission sends back when the permission is answered.
using Android.Content;

namespace Android.App
{
    public enum PendingIntentFlags
    {
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        private readonly Intent intent;

        private PendingIntent(Intent intent)
        {
            this.intent = intent;
        }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);

        internal void Send() => Broadcasts.Send(intent);
    }
}
