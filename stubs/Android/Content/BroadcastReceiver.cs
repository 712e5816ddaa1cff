// Stands for android.content.BroadcastReceiver and IntentFilter (Mono.Android), and the delivery of broadcasts
// to receivers registered with Context.RegisterReceiver: each broadcast reaches the receivers whose filter has
// its action, one broadcast after another on a worker thread, after the call that sent it has returned.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Android.Content
{
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> actions = new List<string>();

        public IntentFilter(string action)
        {
            actions.Add(action);
        }

        public void AddAction(string action) => actions.Add(action);

        internal bool HasAction(string action) => actions.Contains(action);
    }

    internal static class Broadcasts
    {
        private static readonly Dictionary<BroadcastReceiver, IntentFilter> receivers = new Dictionary<BroadcastReceiver, IntentFilter>();
        private static Task delivery = Task.CompletedTask;

        internal static void Register(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers) receivers[receiver] = filter;
        }

        internal static void Unregister(BroadcastReceiver receiver)
        {
            lock (receivers) receivers.Remove(receiver);
        }

        internal static void Send(Intent intent)
        {
            lock (receivers)
            {
                delivery = delivery.ContinueWith(_ =>
                {
                    List<BroadcastReceiver> targets;
                    lock (receivers) targets = receivers.Where(x => x.Value.HasAction(intent.Action)).Select(x => x.Key).ToList();
                    foreach (BroadcastReceiver receiver in targets) receiver.OnReceive(App.Application.Context, intent);
                }, TaskScheduler.Default);
            }
        }
    }
}
