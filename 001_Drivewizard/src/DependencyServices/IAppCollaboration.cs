/*
 * Platform file sharing and document picking. SendFile and ViewFile hand a file to other apps and
 * report success as a bool. Each picker variant returns a string asynchronously, and
 * CanShowDocumentPicker tells whether a picker can be shown.
 */
using System.Threading.Tasks;

namespace DriveWizard.DependencyServices
{
    /// <summary>
    /// アプリ間連携(プラットフォーム実装)
    /// </summary>
    public interface IAppCollaboration
    {
        bool SendFile(string file);
        bool ViewFile(string file);
        Task<string> ShowDocumentPicker();
        Task<string> ShowDocumentPickerDwbkp();
        Task<string> ShowDocumentPickerDwdoc();
        Task<string> ShowDocumentPickerDwsw();
        Task<string> ShowDocumentPickerZip();
        Task<string> ShowDocumentPickerDwfw();
        bool CanShowDocumentPicker();
    }
}
