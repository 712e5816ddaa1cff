/*
 * Reports screen safe-area insets and switches screen rotation for shared code through the IScreen
 * dependency service. All three inset getters return 0, and rotation is handed to the running
 * MainActivity.
 */
using Android.Content;
using Android.OS;
using DriveWizard;
using DriveWizard.Utils;
using Ixbeza.Xamarin.Framework.DependencyServices;
using static Android.Resource;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Screen_Android))]
namespace DriveWizard.Droid
{
    /// <summary>
    /// 画面操作
    /// </summary>
    public class Screen_Android : IScreen
    {

        /// <summary>
        /// SafeAreaサイズを返す。
        /// </summary>
        /// <returns>下の高さ</returns>
        public int GetNonSafeAreaHeight()
        {
            return 0;
        }

        /// <summary>
        /// SafeAreaサイズを返す。
        /// </summary>
        /// <returns>左の幅</returns>
        public int GetNonSafeAreaLeft()
        {
            return 0;
        }

        /// <summary>
        /// SafeAreaサイズを返す。
        /// </summary>
        /// <returns>右の幅</returns>
        public int GetNonSafeAreaRight()
        {
            return 0;
        }

        /// <summary>
        /// 画面回転の設定
        /// </summary>
        /// <param name="isRotate">OFF:false</param>
        public void SetRotate(bool isRotate)
        {
            // Relies on MainActivity.Instance being set; if it is null, this line throws. The flag
            // is passed on unchanged.
            MainActivity.Instance.SetScreenRotate(isRotate);
        }
    }
}
