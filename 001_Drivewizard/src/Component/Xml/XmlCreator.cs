/*
 * Writes backup parameter data to an XML file in the send-backup directory through the platform
 * IXml dependency service. The file name comes from the current local time, and the path that the
 * platform implementation returns is passed back to the caller.
 */
using System;
using DriveWizard.DependencyServices;
using DriveWizard.UI.Fragment.ParameterManager;
using DriveWizard.Utils;
using Xamarin.Forms;

namespace DriveWizard.Component.Xml
{
    /// <summary>
    /// バックアップトランザクションファイル保存管理用クラス
    /// </summary>
    public class XmlCreator
    {
        // -------------------------------
        // バックアップトランザクションファイル
        // -------------------------------
        public static string CreateBackupXml(BackupParameterData backupData)
        {
            IXml xml = DependencyService.Get<IXml>();
            string backupTransactionFilePath = FileControlUtil.GetSendBackupDir();
            DateTime now = DateTime.Now;
            // The name uses year, month and day, an underscore, then hours, minutes, seconds and
            // hundredths joined by underscores, plus ".xml". Two calls in the same hundredth of a
            // second produce the same name.
            string backupFileName = String.Format(now.ToString("yyyyMMdd_HH_mm_ss_ff") + ".xml");
            var resultCreateXmlFilePath = xml.CreateBackupXml(backupData, backupTransactionFilePath, backupFileName);

            return resultCreateXmlFilePath;
        }
    }
}
