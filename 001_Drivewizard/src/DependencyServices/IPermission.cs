/*
 * Declares camera, location, photos and external-storage permission calls that return plain ints,
 * so callers compare them with the PermissionReturnValue constants. Those constants are fixed at
 * compile time from ApplicationEnum.PermissionStatus, so they change whenever that enum's numbers
 * change. The Acquire calls are asynchronous. CheckLocationPermission, CheckPhotosPermission and
 * hasCameraDevice return at once.
 */
using System.Threading.Tasks;
using DriveWizard.Application;

namespace DriveWizard.DependencyServices
{
    /// <summary>
    /// 権限付与(プラットフォーム実装)
    /// 結果はApplicationEnum.PermissionStatusの値(int)
    /// </summary>
    public interface IPermission
    {
        /// <summary>
        /// 権限付与結果(呼出し元はintの結果と比較する)
        /// </summary>
        public static class PermissionReturnValue
        {
            /// <summary>
            /// 利用可能
            /// </summary>
            public const int Available = (int)ApplicationEnum.PermissionStatus.Authorized;

            /// <summary>
            /// 確認ダイアログを表示した(Android)
            /// </summary>
            public const int NecessityConfirmationRequired = (int)ApplicationEnum.PermissionStatus.Denied;

            /// <summary>
            /// 確認前(iOS)
            /// </summary>
            public const int ResolutionRequired = (int)ApplicationEnum.PermissionStatus.NotDetermined;
        }

        Task<int> AcquireCameraPermission();
        int CheckLocationPermission();
        Task<int> AcquireLocationPermission();
        Task<int> AcquireReadExternalStoragePermission();
        bool hasCameraDevice();
        int CheckPhotosPermission();
    }
}
