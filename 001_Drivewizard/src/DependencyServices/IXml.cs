/*
 * Declares writing BackupParameterData as a backup XML file into a directory under a given file
 * name, returning a string.
 */
using DriveWizard.UI.Fragment.ParameterManager;

namespace DriveWizard.DependencyServices
{
    /// <summary>
    /// XML作成(プラットフォーム実装)
    /// </summary>
    public interface IXml
    {
        string CreateBackupXml(BackupParameterData backupData, string dirPath, string fileName);
    }
}
