/*
 * Checks for and turns on the Bluetooth adapter through the BluetoothManager system service, as
 * the Android implementation of IBluetooth. SetBluetoothEnable shows the system enable request
 * from MainActivity. It waits until OnActivityResult sees the matching request code, then returns
 * that activity's result code.
 */
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Preferences;
using DriveWizard.DependencyServices.BluetoothLE;
using System.Diagnostics;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Utils.BluetoothUtil))]
namespace DriveWizard.Droid.Utils {
  class BluetoothUtil : IBluetooth {
    private bool waitingActivityResult = false;

    public bool IsBluetoothSupport() {
      bool result = false;
      MainActivity act = MainActivity.Instance;
      Context context = act.ApplicationContext;
      var manager = (BluetoothManager)context.GetSystemService(Context.BluetoothService);
      if (!(manager is null) && !(manager.Adapter is null)) {
        result = true;
      }
      return result;
    }

    public bool IsBluetoothEnable() {
      MainActivity act = MainActivity.Instance;
      Context context = act.ApplicationContext;
      var manager = (BluetoothManager)context.GetSystemService(Context.BluetoothService);
      // Adapter is read without a null check, so this assumes IsBluetoothSupport has already
      // returned true.
      bool isEnable = manager.Adapter.IsEnabled;
      return isEnable;
    }

    /// <summary>
    /// Holds the last result code. Only a matching result overwrites it, so the value carries over
    /// between calls.
    /// </summary>
    private int activityResult = (int)Results.Unknown;
    public async Task<int> SetBluetoothEnable() {
      MainActivity act = MainActivity.Instance;
      Context context = act.ApplicationContext;
      var manager = (BluetoothManager)context.GetSystemService(Context.BluetoothService);
      act.ActivityResult += OnActivityResult;
      var intent = new Intent(BluetoothAdapter.ActionRequestEnable);
      waitingActivityResult = true;
      act.StartActivityForResult(intent, (int)Results.BluetoothEnable);
      while (waitingActivityResult) {
        await Task.Delay(10);
      }
      act.ActivityResult -= OnActivityResult;

      return activityResult;
    }

    private void OnActivityResult(object sender, PreferenceManager.ActivityResultEventArgs args) {
      // Results with other request codes are ignored and the wait keeps running. RESULT_OK arrives
      // as -1 and RESULT_CANCELED as 0.
      if (args.RequestCode == (int)Results.BluetoothEnable) {
        Debug.WriteLine("ResultCode: {0}", args.ResultCode.ToString());
        activityResult = (int)args.ResultCode;
        waitingActivityResult = false;
      }
    }
  }
}
