/*
 * Declares the file operations the app asks the platform for: the app file and database directory
 * paths, existence checks, byte and line reads, writes and appends, deletes, copies, zip and
 * unzip, CSV and XML files, and a stream over a path. Most members report their result as a bool
 * or a path string. UnzipWithPassword returns an ApplicationEnum value instead, and UnzipBackup is
 * the only asynchronous member.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using DriveWizard.Application;

namespace DriveWizard.DependencyServices
{
    /// <summary>
    /// ファイル操作(プラットフォーム実装)
    /// </summary>
    public interface IFileControl
    {
        string GetAppFileDirPath();
        string GetAppDbDirPath();
        bool Exists(string dirPath);
        bool FileExists(string filePath);
        bool CreateDirectory(string dirPath);
        bool WriteAllBytes(string path, byte[] bytes);
        byte[] ReadBinaryData(string path);
        /// <summary>
        /// Two DeleteFile overloads: this one takes the directory and the file name separately, and
        /// the next one takes a single path.
        /// </summary>
        bool DeleteFile(string filePath, string fileName);
        bool DeleteFile(string file);
        bool DeleteDirectory(string dirPath);
        bool CopyDirectory(string src, string dst);
        List<string> ReadLine(string filePath);
        bool AppendTextFile(string path, string data);
        string[] GetFiles(string path);
        string[] GetDires(string path, bool isAllDir = false);
        string CopyFile(string src, string dstParh, string dstFileName);
        string Zip(string srcDir, string zipFilePath);
        Task<string> UnzipBackup(string file, string extract);
        bool Unzip(string file, string extract);
        ApplicationEnum.UnzipWithPasswordResponse UnzipWithPassword(string file, string extract, string password);
        bool CreateCSV(string csvPath, List<List<string>> rowsList);
        string LoadXML(string filePath);
        void ProcessCancel();
        Stream GetFileStream(string path);
        bool StorageCopy();
        string IsWatingIntent();
        void DeleteWatingIntent();
        bool WatingIntentProcess();
    }
}
