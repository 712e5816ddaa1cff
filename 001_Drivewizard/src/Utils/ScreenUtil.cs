using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.DependencyServices;

namespace DriveWizard.Utils
{
    /// <summary>
    /// Forwards rotation requests to the platform IScreen implementation.
    /// </summary>
    public class ScreenUtil
    {
        /// <summary>
        /// Set Screen Rotate
        /// </summary>
        /// <param name="isRotate">Screen Rotate to horizontal state</param>
        public static void SetScreenRotate(bool isRotate)
        {
            DependencyService.Get<IScreen>().SetRotate(isRotate);
        }
    }
}
