/*
 * Static wrappers around the platform IAppCollaboration service, which is resolved through Xamarin
 * DependencyService on every call. SendFile and ViewFile return the platform's success flag
 * unchanged. The six picker methods share one shape: they ask CanShowDocumentPicker first and
 * await the matching platform picker when allowed. Otherwise they show an error toast and return
 * an empty string. The variants differ only in which picker method they call, named for dwbkp,
 * dwdoc, dwsw, dwfw and zip files.
 */
using static DriveWizard.Application.ResourceDefine;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DriveWizard.Utils {
    class AppCollaborationUtil {
        /// <summary>
        /// ファイル送信
        /// </summary>
        public static bool SendFile(String path) {
            // The path is not checked here; it goes to the platform exactly as given.
            return DependencyService.Get<DependencyServices.IAppCollaboration>().SendFile(path);
        }

        /// <summary>
        /// 印刷＆参照
        /// </summary>
        public static bool ViewFile(String path) {
            return DependencyService.Get<DependencyServices.IAppCollaboration>().ViewFile(path);
        }

        /// <summary>
        /// ドキュメント選択の表示.
        /// </summary>
        /// <returns>プロジェクトルートのパス</returns>
        public static async Task<string> ShowDocumentPicker() {
            // Stays string.Empty when the picker cannot be shown, so callers get an empty path in
            // that case rather than an exception.
            string cacheProjPath = string.Empty;
            
            var implement = DependencyService.Get<DependencyServices.IAppCollaboration>();
            // The capability check comes first so the picker is never called on a platform that
            // reports it unavailable; the toast is the only feedback in that case.
            if (implement.CanShowDocumentPicker()) {

                // 選択したドキュメントのルートパスを取得
                cacheProjPath = await implement.ShowDocumentPicker();
            } else {

                //ドキュメント選択不可
                ToastUtil.ShowToast(Strings.toast_error_function_not_available);
            }

            return cacheProjPath;
        }

        /// <summary>
        /// ドキュメント(*.dwbkp)選択の表示.
        /// </summary>
        /// <returns>プロジェクトルートのパス</returns>
        public static async Task<string> ShowDocumentPickerDwbkp() {
            // Same flow as ShowDocumentPicker, calling ShowDocumentPickerDwbkp on the platform
            // instead.
            string cacheProjPath = string.Empty;
            
            var implement = DependencyService.Get<DependencyServices.IAppCollaboration>();
            if (implement.CanShowDocumentPicker()) {

                // 選択したドキュメントのルートパスを取得
                cacheProjPath = await implement.ShowDocumentPickerDwbkp();
            } else {

                //ドキュメント選択不可
                ToastUtil.ShowToast(Strings.toast_error_function_not_available);
            }

            return cacheProjPath;
        }

        /// <summary>
        /// ドキュメント(*.dwdoc)選択の表示.
        /// </summary>
        /// <returns>プロジェクトルートのパス</returns>
        public static async Task<string> ShowDocumentPickerDwdoc() {
            // Same empty-string and toast fallback; only the dwdoc picker call differs.
            string cacheProjPath = string.Empty;
            
            var implement = DependencyService.Get<DependencyServices.IAppCollaboration>();
            if (implement.CanShowDocumentPicker()) {

                // 選択したドキュメントのルートパスを取得
                cacheProjPath = await implement.ShowDocumentPickerDwdoc();
            } else {

                //ドキュメント選択不可
                ToastUtil.ShowToast(Strings.toast_error_function_not_available);
            }

            return cacheProjPath;
        }

        /// <summary>
        /// ドキュメント(*.dwsw)選択の表示.
        /// </summary>
        /// <returns>プロジェクトルートのパス</returns>
        public static async Task<string> ShowDocumentPickerDwsw() {
            // Same flow again, this time with the platform's dwsw picker.
            string cacheProjPath = string.Empty;
            
            var implement = DependencyService.Get<DependencyServices.IAppCollaboration>();
            if (implement.CanShowDocumentPicker()) {

                // 選択したドキュメントのルートパスを取得
                cacheProjPath = await implement.ShowDocumentPickerDwsw();
            } else {

                //ドキュメント選択不可
                ToastUtil.ShowToast(Strings.toast_error_function_not_available);
            }

            return cacheProjPath;
        }

        /// <summary>
        /// ドキュメント(*.dwfw)選択の表示.
        /// </summary>
        /// <returns>プロジェクトルートのパス</returns>
        public static async Task<string> ShowDocumentPickerDwfw() {
            // Same flow, with the platform's dwfw picker.
            string cacheProjPath = string.Empty;
            
            var implement = DependencyService.Get<DependencyServices.IAppCollaboration>();
            if (implement.CanShowDocumentPicker()) {

                // 選択したドキュメントのルートパスを取得
                cacheProjPath = await implement.ShowDocumentPickerDwfw();
            } else {

                //ドキュメント選択不可
                ToastUtil.ShowToast(Strings.toast_error_function_not_available);
            }

            return cacheProjPath;
        }

        /// <summary>
        /// ドキュメント(*.zip)選択の表示.
        /// </summary>
        /// <returns>プロジェクトルートのパス</returns>
        public static async Task<string> ShowDocumentPickerZip() {
            // Same flow, with the platform's zip picker; the empty-string result still marks the
            // unavailable case.
            string cacheProjPath = string.Empty;
            
            var implement = DependencyService.Get<DependencyServices.IAppCollaboration>();
            if (implement.CanShowDocumentPicker()) {

                // 選択したドキュメントのルートパスを取得
                cacheProjPath = await implement.ShowDocumentPickerZip();
            } else {

                //ドキュメント選択不可
                ToastUtil.ShowToast(Strings.toast_error_function_not_available);
            }

            return cacheProjPath;
        }
    }
}
