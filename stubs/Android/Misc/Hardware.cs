// Stands for android.hardware (Mono.Android): the cameras this app sees are the camera stand-in (image files
// read by the ZXing / media stand-ins): one back camera "0", no flash.
namespace Android.Hardware
{
    public static class Camera
    {
        public static int NumberOfCameras => Camera2.CameraManager.CameraIds.Length;
    }
}

namespace Android.Hardware.Camera2
{
    public class CameraAccessException : System.Exception
    {
    }

    public class CameraManager : Java.Lang.Object
    {
        internal static readonly string[] CameraIds = { "0" };

        public string[] GetCameraIdList() => (string[])CameraIds.Clone();
    }
}
