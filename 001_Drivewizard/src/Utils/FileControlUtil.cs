/*
 * Most methods here resolve the platform's IFileControl through the Xamarin.Forms
 * DependencyService on every call, build a path from fixed folder names, and pass the work on; the
 * class holds no state of its own. Most paths hang off GetAppFileDirPath, and temporary work goes
 * under its Caches subfolder, in backup_tmp, common_tmp, zip and backup_send_dir. Several flows
 * need a set call order. A backup import copies the file into backup_tmp, runs UnzipBackup, reads
 * the extract with GetUnzipDwbkpFilePath and CopyDwbkpAttachedFiles, then runs DeleteTmpDwbkp.
 * Troubleshooting images are saved to new, copied per inverter, then the temp folder is cleared.
 */
using System;
using DriveWizard.Application;
using DriveWizard.DependencyServices;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
using System.Linq;
using static DriveWizard.Application.ApplicationEnum;

namespace DriveWizard.Utils
{
    /// <summary>
    /// FileControl(ファイル操作)に関するユーティリティ
    /// </summary>
    public sealed class FileControlUtil
    {
        #region 定数
        /// <summary>ログで使用するTAG名</summary>
        private const string LogTag = "FileControlUtil";
        
        // DB
        /// <summary>DB名(iOS用)</summary>
        private const string DbNameiOS = "dwm.db";
        /// <summary>DB名(Android用)</summary>
        private const string DbNameAndroid = "driveTouch.db";
        
        /// <summary>画像ディレクトリ</summary>
        private const string ImgDir = "Troubleshoot/img";
        /// <summary>DBディレクトリ</summary>
        public const string DbDir = "Database";
        /// <summary>ヒストリーディレクトリ</summary>
        public const string HistoryDir = "History";
        /// <summary>バックアップディレクトリ</summary>
        public const string BackupDir = "backup";
        /// <summary>添付ディレクトリ</summary>
        public const string AttachedDir = "BackupParameter/attached";
        /// <summary>テンポラリーディレクトリ</summary>
        public const string AttachedTempDir = "attached";
        /// <summary>新規画像一時保存ディレクトリ</summary>
        private const string NewDir = "new";
        /// <summary>バックアップテンポラリーディレクトリ</summary>
        private const string ExternalTmpDir = "/external_tmp";
        /// <summary>バックアップテンポラリーディレクトリ</summary>
        public const string BackupTmpDir = "backup_tmp";
        /// <summary>ドキュメントテンポラリーディレクトリ</summary>
        public const string CommonTmpDir = "common_tmp";
        /// <summary>Inboxディレクトリ</summary>
        private const string InboxDir = "Inbox";
        /// <summary>解凍先ディレクトリ</summary>
        private const string ExtractDir = "extract";
        /// <summary>解凍先ディレクトリ(インポートTroubleshooting)</summary>
        public const string ImportTroubleshootExtractDir = "import_troubleshoot_extract";
        /// <summary>解凍先ディレクトリ(インポートSetupwizard)</summary>
        public const string ZipExtractDir = "zip_extract";
        /// <summary>Zipディレクトリ</summary>
        private const string ZipDir = "zip";
        /// <summary>送信ディレクトリ</summary>
        private const string BackupSendDir = "backup_send_dir";

        /// <summary>Cachesディレクトリ</summary>
        private const string AppChachesDir = "Caches";
        /// <summary>デバックログディレクトリ</summary>
        private const string DebugLogDir = "DebugLog";

        /// <summary>トレースデータディレクトリ</summary>
        private const string TraceExportDir = "TraceExport";
        /// <summary>バッファ</summary>
        private const int Buffer = 1024;
        /// <summary>バックアップ添付ファイル最大数</summary>
        private const int BackupAttachedMaxNum = 3;

        /// <summary>modelListファイル名</summary>
        private const string FileNameModelList = "modelList.xml";
        /// <summary>troubleshootファイル名</summary>
        private const string FileNameTroubleshoot = "list.xml";
        /// <summary>troubleshootディレクトリ</summary>
        private const string TroubleshootDir = "troubleshootings";
        /// <summary>troubleshoot imgディレクトリ</summary>
        private const string TroubleshootImgDir = "img";

        // Setup --->
        /// <summary>setupファイルディレクトリ</summary>
        public const string SetupDir = "setupwizard";
        /// <summary>拡張子</summary>
        private const string ExtensionDwbkp = "dwbkp";
        /// <summary>拡張子</summary>
        private const string ExtensionDwdoc = "dwdoc";
        /// <summary>拡張子</summary>
        private const string ExtensionDwsw = "dwsw";
        /// <summary>拡張子</summary>
        private const string ExtensionDwfw = "dwfw";
        /// <summary>intent/setupwizard解凍ディレクトリ</summary>
        public const string ImportSetupfileExtractDir = "import_setupwizard_extract";
        /// <summary>ファイル名(setupファイル一覧)</summary>
        private const string FileNameSetup = "setup.xml";
        #endregion

        #region DependencyService
        /// <summary>
        /// ファイル単位の削除
        /// </summary>
        public static bool DeleteFile(string path)
        {
            // The platform result is returned unchanged; the if/else only turns it into a literal
            // true or false.
            if (DependencyService.Get<IFileControl>().DeleteFile(path))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// フォルダ直下の単位の削除
        /// </summary>
        public static bool DeleteFileAll(string dirPath)
        {
            // Starts as true so that a null or empty listing counts as success.
            bool isRet = true;
            IFileControl dependency = DependencyService.Get<IFileControl>();

            // A null listing is tolerated. The loop stops at the first failed delete, so later
            // files in the listing stay in place, earlier deletions are not undone, and false is
            // returned.
            string[] files = dependency.GetFiles(dirPath);
            if (files != null)
            {
                foreach (string path in files)
                {
                    isRet = dependency.DeleteFile(path);
                    if (!isRet)
                    {
                        // 失敗時終了
                        break;
                    }
                }
            }
            return isRet;
        }

        /// <summary>
        /// ディレクトリ単位の削除
        /// </summary>
        public static bool DeleteDirectory(string dirPath)
        {
            // Passes the platform's answer through unchanged, just as DeleteFile does.
            if (DependencyService.Get<IFileControl>().DeleteDirectory(dirPath))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 複製
        /// </summary>
        public static string Copy(string srcPath, string dstPath, string newName = "")
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            string appFilesDir = dependency.GetAppFileDirPath();

            string nextName = newName;
            // A null, empty or blank newName keeps the source file name, so "/a/b/img.png" is
            // copied as "img.png". The string that CopyFile returns is handed back as is;
            // CopyLocalTroubleshootImage treats a blank result as a failed copy.
            if (string.IsNullOrWhiteSpace(newName))
            {
                // ファイル名の取得
                nextName = Path.GetFileName(srcPath);
            }
            
            return dependency.CopyFile(srcPath, dstPath, nextName);
        }

        /// <summary>
        /// フォルダの複製
        /// </summary>
        /// <param name="isSrcDelete">srcファイルは削除フラグ(true:削除する,false:削除しない デフォルト:false)</param>
        public static bool CopyDir(string srcPath, string dstPath, bool isSrcDelete = false)
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            dependency.GetAppFileDirPath();

            // The source folder is deleted only when the copy reported success and isSrcDelete is
            // true. The outcome of that delete is ignored, so the return value reflects the copy
            // alone.
            bool ret = dependency.CopyDirectory(srcPath, dstPath);
            if (ret && isSrcDelete)
            {
                dependency.DeleteDirectory(srcPath);
            }
            return ret;
        }

        /// <summary>
        /// Getデータベースのフォルダパス
        /// </summary>
        public static string GetDatabasePath()
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // The database folder comes from its own platform call, not from GetAppFileDirPath. It
            // is created on first use, and the file name inside it is chosen by GetDatabaseName.
            string dbDir = dependency.GetAppDbDirPath();
            if (!dependency.Exists(dbDir))
            {
                dependency.CreateDirectory(dbDir);
            }
            return dbDir;
        }

        /// <summary>
        /// Get操作履歴のフォルダパス
        /// </summary>
        public static string GetHistoryPath()
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // History folder under the app file folder. It is created if missing, so the save,
            // delete and read helpers for operation history can assume it exists.
            string fileDirPath = Path.Combine(dependency.GetAppFileDirPath(), HistoryDir);
            if (!dependency.Exists(fileDirPath))
            {
                dependency.CreateDirectory(fileDirPath);
            }
            return fileDirPath;
        }

        /// <summary>
        /// Getデバックログのフォルダパス
        /// </summary>
        public static string GetDebugLogPath()
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // Debug log folder, created on demand in the same way as the history folder; SaveLog
            // relies on this.
            string fileDirPath = Path.Combine(dependency.GetAppFileDirPath(), DebugLogDir);
            if (!dependency.Exists(fileDirPath))
            {
                dependency.CreateDirectory(fileDirPath);
            }
            return fileDirPath;
        }

        /// <summary>
        /// Saveトラブル診断画像(new/フォルダに保存)
        /// </summary>
        public static bool SaveTroubleShootImage(string fileName, Stream stream)
        {
            // Writes to the temporary "new" folder, not to the per-inverter folder.
            // CopyTempImagePathToImagePath later moves the images to
            // Troubleshoot/img/<inverterId>, and DeleteTroubleShootTmpDir clears this folder.
            return SaveImage(Path.Combine(DependencyService.Get<IFileControl>().GetAppFileDirPath(), NewDir), fileName, stream);
        }
        /// <summary>
        /// Delete単体トラブル診断画像
        /// </summary>
        internal static bool DeleteTroubleShootImage(string filename, string inverterId)
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // Images are kept per inverter, in Troubleshoot/img/<inverterId>, and this removes one
            // file by folder and name.
            string fileDirPath = Path.Combine(dependency.GetAppFileDirPath(), ImgDir, inverterId);
            // ファイルを削除
            return dependency.DeleteFile(fileDirPath, filename);
        }

        /// <summary>
        /// Deleteトラブル診断画像フォルダ(本画像)
        /// </summary>
        internal static bool DeleteTroubleShootImageDir(string inverterId)
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // Removes the whole image folder of one inverter, not just one file.
            string img = Path.Combine(dependency.GetAppFileDirPath(), ImgDir, inverterId);
            return dependency.DeleteDirectory(img);
        }
        /// <summary>Delete所有している全トラブル診断画像</summary>
        internal static bool DeleteTroubleShootAllImage()
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // Removes the Troubleshoot/img root, so the images of every inverter go at once.
            string fileDirPath = Path.Combine(dependency.GetAppFileDirPath(), ImgDir);
            return dependency.DeleteDirectory(fileDirPath);
        }
        /// <summary>トラブル診断画像フォルダ(一時保存フォルダ)</summary>
        internal static bool DeleteTroubleShootTmpDir()
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // Clears the staging folder that SaveTroubleShootImage fills.
            string img = Path.Combine(dependency.GetAppFileDirPath(), NewDir);
            return dependency.DeleteDirectory(img);
        }
        /// <summary>トラブル診断画像フォルダ(本画像フォルダ)定期インポート用(一時ファイル保管 → 本ファイル)</summary>
        internal static bool CopyTempImagePathToImagePath(string inverterId)
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // ユーザフォルダパス
            string userPath = dependency.GetAppFileDirPath();
            string tmpImg = Path.Combine(userPath, NewDir);
            string img = Path.Combine(userPath, ImgDir, inverterId);

            // Copies the whole staging folder into the inverter's folder but leaves the staging
            // folder in place; the caller must still call DeleteTroubleShootTmpDir or the next
            // import will also carry these files.
            return dependency.CopyDirectory(tmpImg, img);
        }

        /// <summary>
        /// 画像の保存
        /// </summary>
        private static bool SaveImage(string path, string fileName, Stream stream)
        {
            // ret stays false unless the folder exists or is created and the write succeeds; any
            // exception is logged and also gives false.
            bool ret = false;
            try
            {
                string fullpath = Path.Combine(path, fileName);
                IFileControl dependency = DependencyService.Get<IFileControl>();

                bool result = true;
                // Creates the target folder first, because the write needs it; if creation fails,
                // no write is attempted.
                if (!dependency.Exists(path))
                {
                    result = dependency.CreateDirectory(path);
                }
                if (result)
                {
                    // バイト配列に変換
                    byte[] bytes = ReadBinaryData(stream);
                    result = dependency.WriteAllBytes(fullpath, bytes);
                }

                if (result)
                {
                    ret = true;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "SaveImage() error:" + e.Message);
            }
            return ret;
        }

        /// <summary>
        /// 操作履歴フォルダに操作履歴ファイルがあるかを確認
        /// </summary>
        public static bool IsOperationHistoryFile()
        {
            // Walks the listing of the history folder. GetHistoryPath creates that folder first.
            bool result = false;

            IFileControl dependency = DependencyService.Get<IFileControl>();
            string fileDirPath = GetHistoryPath();
            foreach (string fileName in dependency.GetFiles(fileDirPath))
            {
                // Any file whose name ends with "OperationHistory.log" makes the result true. The
                // loop does not stop early, so the rest of the listing is still scanned.
                if (fileName != null && fileName.EndsWith("OperationHistory.log"))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// 操作履歴ログの保存
        /// </summary>
        public static bool SaveOperationHistoryLog(string fileName, string data)
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // Appends rather than overwrites, so repeated calls with the same fileName add to one
            // log.
            string path = Path.Combine(GetHistoryPath(), fileName);
            return dependency.AppendTextFile(path, data);
        }

        /// <summary>
        /// 操作履歴ログのデリート
        /// </summary>
        public static bool DeleteOperationHistoryLog(string fileName)
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            string filePath = GetHistoryPath();
            Path.Combine(filePath);
            // Deletes through the platform call that takes folder and file name separately.
            return dependency.DeleteFile(filePath, fileName);
        }

        /// <summary>
        /// 操作履歴を読み込み
        /// </summary>
        public static byte[] ReadOperationHistoryLogBinary(string fileName)
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // Uses the path overload of ReadBinaryData, which reads through the platform service
            // and not through the stream loop below.
            return ReadBinaryData(Path.Combine(GetHistoryPath(), fileName));
        }

        /// <summary>
        /// ストリームからのデータ取得
        /// </summary>
        private static byte[] ReadBinaryData(Stream st)
        {
            // Reads in 32768-byte chunks until Read returns 0 or less. A 70000-byte stream that
            // fills each chunk is read as 32768, 32768 and 4464 bytes, then ends on 0. Read may
            // return fewer bytes per call, which the loop handles, since it only writes the count
            // returned.
            byte[] data = new byte[32768];
            using (var ms = new MemoryStream())
            {
                while (true)
                {
                    int size = st.Read(data, 0, data.Length);
                    if (size <= 0)
                    {
                        break;
                    }
                    ms.Write(data, 0, size);
                }
                return ms.ToArray();
            }
        }
        /// <summary>
        /// ファイルパスからのデータ取得
        /// </summary>
        public static byte[] ReadBinaryData(string path)
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // Thin pass-through; the platform decides how the file is read and what happens when
            // it is missing.
            return dependency.ReadBinaryData(path);
        }

        /// <summary>
        /// 添付ファイルコピー
        /// </summary>
        public static string CopyAttachedDocument(string path, string newFileName)
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // The destination is <appFileDir>/BackupParameter/attached. The string returned by
            // CopyFile goes back to the caller, and CopyDwbkpAttachedFiles treats a blank value as
            // a failed copy.
            string dstPath = Path.Combine(dependency.GetAppFileDirPath(), AttachedDir);
            // 添付フォルダにコピー
            return dependency.CopyFile(path, dstPath, newFileName);
        }

        /// <summary>
        /// 単体添付ファイルのデリート
        /// </summary>
        public static bool DeleteAttachedDocument(string filePath, string fileName)
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // Takes folder and file name separately, unlike the list overload, which takes full
            // paths.
            return dependency.DeleteFile(filePath, fileName);
        }

        /// <summary>
        /// Fileリストのデリート
        /// </summary>
        public static bool DeleteAttachedDocument(List<string> files)
        {
            // Unlike DeleteFileAll, this keeps going after a failure, so every path is attempted.
            // It returns false if any single delete failed. A null list throws.
            bool ret = true;
            IFileControl dependency = DependencyService.Get<IFileControl>();
            foreach (string file in files)
            {
                if (!dependency.DeleteFile(file))
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// バックアップ一時(backup_tmp)フォルダのdwbkpファイルがあるかを確認
        /// </summary>
        public static bool IsBackupTmpFile()
        {
            bool ret;

            IFileControl dependency = DependencyService.Get<IFileControl>();
            // Any file in Caches/backup_tmp gives true; the extension is not checked.
            string dirPath = Path.Combine(GetChachesDirPath(), BackupTmpDir);
            string[] paths = dependency.GetFiles(dirPath);
            if (paths != null && paths.Length > 0)
            {
                ret = true;
            }
            else
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// バックアップ一時(backup_tmp)フォルダをDelete
        /// </summary>
        public static bool DeleteBackupTmpDir()
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            string dirPath = Path.Combine(GetChachesDirPath(), BackupTmpDir);
            // Deletes backup_tmp together with its extract subfolder.
            return dependency.DeleteDirectory(dirPath);
        }

        /// <summary>
        /// tmpフォルダのファイルがあるかを確認
        /// </summary>
        public static bool IsDocTmpFile()
        {
            bool ret = false;

            IFileControl dependency = DependencyService.Get<IFileControl>();
            // Only the first entry of the common_tmp listing is checked, so the order of GetFiles
            // decides the result. If "a.dwsw" comes first, this returns false even when a .dwdoc
            // file is also present.
            string dirPath = Path.Combine(GetChachesDirPath(), CommonTmpDir);
            string[] paths = dependency.GetFiles(dirPath);
            if (paths != null && paths.Length > 0)
            {
                // The suffix is matched without a dot and case-sensitively, so "x.DWDOC" does not
                // match.
                if (paths[0].EndsWith(ExtensionDwdoc))
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// tmpフォルダのファイルがあるかを確認
        /// </summary>
        public static bool IsSetupTmpFile()
        {
            bool ret = false;

            IFileControl dependency = DependencyService.Get<IFileControl>();
            // This check reads the same common_tmp listing as IsDocTmpFile and IsDwfwTmpFile. All
            // three look only at its first entry, so at most one of them can be true for a given
            // listing.
            string dirPath = Path.Combine(GetChachesDirPath(), CommonTmpDir);
            string[] paths = dependency.GetFiles(dirPath);
            if (paths != null && paths.Length > 0)
            {
                if (paths[0].EndsWith(ExtensionDwsw))
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Dwfwの存在チェック
        /// </summary>
        public static bool IsDwfwTmpFile()
        {
            bool ret = false;

            IFileControl dependency = DependencyService.Get<IFileControl>();
            string dirPath = Path.Combine(GetChachesDirPath(), CommonTmpDir);
            string[] paths = dependency.GetFiles(dirPath);
            // Same first-entry rule, testing for the dwfw suffix.
            if (paths != null && paths.Length > 0)
            {
                if (paths[0].EndsWith(ExtensionDwfw))
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// setupファイルパスの取得
        /// </summary>
        public static string GetSetupTmpFile()
        {
            string setupTmpFile = string.Empty;

            IFileControl dependency = DependencyService.Get<IFileControl>();
            string dirPath = Path.Combine(GetChachesDirPath(), CommonTmpDir);
            // Returns the first entry's full path only when it ends with dwsw; otherwise it
            // returns an empty string, which callers must test for.
            string[] paths = dependency.GetFiles(dirPath);
            if (paths != null && paths.Length > 0)
            {
                if (paths[0].EndsWith(ExtensionDwsw))
                {
                    setupTmpFile = paths[0];
                }
            }

            return setupTmpFile;
        }

        /// <summary>
        /// Dwfwファイルパスの取得
        /// </summary>
        public static string GetDwfwTmpFile()
        {
            string dwfwTmpFile = string.Empty;

            IFileControl dependency = DependencyService.Get<IFileControl>();
            string dirPath = Path.Combine(GetChachesDirPath(), CommonTmpDir);
            // Same first-entry rule as GetSetupTmpFile, for dwfw files.
            string[] paths = dependency.GetFiles(dirPath);
            if (paths != null && paths.Length > 0)
            {
                if (paths[0].EndsWith(ExtensionDwfw))
                {
                    dwfwTmpFile = paths[0];
                }
            }

            return dwfwTmpFile;
        }

        /// <summary>
        /// インポートした拡張子dwdocフォルダを削除
        /// </summary>
        public static bool DeleteTmpDwdoc()
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            string dirPath = Path.Combine(GetChachesDirPath(), CommonTmpDir);
            // Deletes the whole common_tmp folder. This also removes any .dwsw or .dwfw file and
            // the troubleshoot or zip extract folders held there, not only .dwdoc content.
            return dependency.DeleteDirectory(dirPath);
        }

        /// <summary>
        /// バックアップの添付ディレクトリパスの取得
        /// </summary>
        public static string GetAttachedPath()
        {
            // Unlike CopyAttachedDocument, which roots the path at GetAppFileDirPath, this builds
            // a relative path with a fixed "../Library" prefix and returns that relative string.
            // The folder is created on demand.
            var path = Path.Combine("../Library", AttachedDir);

            // IFileControlをDependencyServiceから取得する
            DriveWizard.DependencyServices.IFileControl dependency = DependencyService.Get<IFileControl>();

            // ディレクトリが無ければディレクトリを作成する。
            if (!dependency.Exists(path))
            {
                dependency.CreateDirectory(path);
            }
            
            return path;
        }

        /// <summary>
        /// 添付ディレクトリ名の取得
        /// </summary>
        public static string GetAttachedDirName()
        {
            // Returns the relative folder name only, not a full path.
            return AttachedDir;
        }
        /// <summary>
        /// Zip圧縮
        /// </summary>
        public static string ZipBackup()
        {
            string outputFile = string.Empty;
            try
            {
                IFileControl dependency = DependencyService.Get<IFileControl>();

                // フルパスを取得する
                string src = GetSendBackupDir();
                // アップロードデータ一時フォルダ
                string dir = GetZipDir();
                DateTime now = DateTime.Now;
                // The name uses local time with no braces, so string.Format returns it unchanged.
                // A call at 14:05:09 gives a name ending in "_14_05_09.dwbkp", and two calls in
                // the same second give the same name.
                string outputFileName =
                    string.Format(now.ToString("yyyyMMdd_HH_mm_ss") + ".dwbkp");
                string dst = Path.Combine(dir, outputFileName);

                // ディレクトリが無ければディレクトリを作成する。
                if (!dependency.Exists(dir))
                {
                    dependency.CreateDirectory(dir);
                }
                // Returns whatever the platform Zip call reports, or an empty string if an
                // exception was logged. DeleteSendBackupDir later removes both the source and zip
                // folders.
                outputFile = dependency.Zip(src, dst);
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "ZipBackup() Exception:", e);
            }

            return outputFile;
        }

        /// <summary>
        /// tmpフォルダ > dwbkpファイル → 同名フォルダとして解凍
        /// extractフォルダ/backup/backup/
        /// </summary>
        public async static Task<string> UnzipBackup()
        {
            string xmlPath = string.Empty;

            try
            {
                IFileControl dependency = DependencyService.Get<IFileControl>();

                // フルパスを取得する
                string src = Path.Combine(
                    GetChachesDirPath(), BackupTmpDir);

                // tmpファイルからdwbkpファイルのパスを取得する
                string[] paths = dependency.GetFiles(src);
                // Only a null listing is guarded. An empty listing throws on paths[0]; the catch
                // logs it and the empty string is returned.
                if (paths != null)
                {
                    string file = paths[0];
                    // Extraction goes into backup_tmp/extract, inside the folder that was listed.
                    // Only the first listed file is unzipped.
                    string extractPath = Path.Combine(
                        src, ExtractDir);

                    xmlPath = await dependency.UnzipBackup(file, extractPath);
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "UnzipBackup() Exception:", e);
            }

            return xmlPath;
        }

        /// <summary>
        /// 解凍完了したdwbkpのファイルパスの取得
        /// extractフォルダ/backup/backup/xxxxx_xxxxx.dwbkp
        /// </summary>
        public static string GetUnzipDwbkpFilePath()
        {
            string dwbkpPath = string.Empty;

            try
            {
                IFileControl dependency = DependencyService.Get<IFileControl>();

                // フルパスを取得する
                string dst = Path.Combine(
                    GetChachesDirPath(),
                    BackupTmpDir,
                    ExtractDir,
                    BackupDir);

                // extractフォルダからbackupフォルダのパスを取得する
                string[] dwbkpPaths = dependency.GetFiles(dst);
                if (dwbkpPaths != null)
                {
                    // Returns the first file found in backup_tmp/extract/backup. An empty listing
                    // throws here, is logged, and gives an empty string.
                    dwbkpPath = dwbkpPaths[0];
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetUnzipDwbkpFilePath() Exception:", e);
            }

            return dwbkpPath;
        }

        /// <summary>
        /// bkp_tmpフォルダを削除する
        /// </summary>
        public static void DeleteTmpDwbkp()
        {
            // Same target as DeleteBackupTmpDir, but the platform result is discarded.
            IFileControl dependency = DependencyService.Get<IFileControl>();

            // backup_tmpフォルダのパスを取得する
            string dir = Path.Combine(
                GetChachesDirPath(),
                BackupTmpDir);

            // フォルダを削除する
            dependency.DeleteDirectory(dir);
        }

        /// <summary>
        /// common_tmpフォルダを削除する
        /// </summary>
        public static void DeleteCommonTmp()
        {
            // Same target as DeleteTmpDwdoc, with the result discarded.
            IFileControl dependency = DependencyService.Get<IFileControl>();

            // common_tmpフォルダのパスを取得する
            string dir = Path.Combine(
                GetChachesDirPath(),
                CommonTmpDir);

            // フォルダを削除する
            dependency.DeleteDirectory(dir);
        }

        /// <summary>
        /// dwbkpファイルの添付ファイルをstring形式で取得する
        /// </summary>
        public static List<string> CopyDwbkpAttachedFiles()
        {
            List<string> list = new List<string>();
            IFileControl dependency = DependencyService.Get<IFileControl>();

            // backup_tmpフォルダのパスを取得する
            string cachePath = GetChachesDirPath();
            // Reads the attached subfolder of an extracted backup, so UnzipBackup must have run
            // first.
            string dir = Path.Combine(
                cachePath,
                BackupTmpDir,
                ExtractDir,
                BackupDir,
                AttachedTempDir);

            // フォルダ内の各添付ファイルのパスを取得する
            string[] paths = dependency.GetFiles(dir);
            if (paths != null)
            {
                const char SEPARATOR = '/';
                string fileName = string.Empty;
                foreach (string path in paths)
                {
                    LogUtil.d(LogTag, "CopyDwbkpAttachedFiles() file:" + path);
                    // The name is the text after the last '/'; ".../attached/photo1.jpg" gives
                    // "photo1.jpg". Backslash separators are not split.
                    string[] sploitFileNames = path.Split(SEPARATOR);
                    int size = sploitFileNames.Length;
                    fileName = sploitFileNames[size - 1];

                    // 添付ファイルフォルダにコピーする
                    string attachedFile = CopyAttachedDocument(
                        path, fileName);

                    // 取得できた場合はリストに添付ファイル名を詰める
                    if (!string.IsNullOrWhiteSpace(attachedFile))
                    {
                        list.Add(attachedFile);
                        // 3個取得したら添付ファイルを終了する
                        if (list.Count >= BackupAttachedMaxNum)
                        {
                            break;
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// 送信バックアップディレクトリのパスの取得
        /// </summary>
        public static string GetSendBackupDir()
        {
            // Builds Caches/backup_send_dir but does not create it, unlike GetCommonTmpDir and
            // GetBackupTmpDir.
            string path = string.Empty;

            // フルパスを取得する
            path = Path.Combine(
                GetChachesDirPath(), BackupSendDir);

            return path;
        }

        /// <summary>
        /// zipディレクトリのパスの取得
        /// </summary>
        public static string GetZipDir()
        {
            // Builds Caches/zip without creating it; ZipBackup creates it itself before writing.
            string path = string.Empty;

            // フルパスを取得する
            path = Path.Combine(
                GetChachesDirPath(), ZipDir);

            return path;
        }

        /// <summary>
        /// 共通一時ディレクトリのパスの取得
        /// </summary>
        public static string GetCommonTmpDir()
        {
            string backupPath = string.Empty;

            // フルパスを取得する
            backupPath = Path.Combine(
                GetChachesDirPath(), CommonTmpDir);

            IFileControl dependency = DependencyService.Get<IFileControl>();
            // ディレクトリが無ければディレクトリを作成する。
            if (!dependency.Exists(backupPath))
            {
                dependency.CreateDirectory(backupPath);
            }

            return backupPath;
        }

        /// <summary>
        /// バックアップディレクトリのパスの取得
        /// </summary>
        public static string GetBackupTmpDir()
        {
            // フルパスを取得する
            string backupPath = Path.Combine(
                GetChachesDirPath(), BackupTmpDir);

            IFileControl dependency = DependencyService.Get<IFileControl>();
            // ディレクトリが無ければディレクトリを作成する。
            if (!dependency.Exists(backupPath))
            {
                dependency.CreateDirectory(backupPath);
            }

            return backupPath;
        }

        /// <summary>
        /// 送信バックアップディレクトリの削除
        /// </summary>
        public static bool DeleteSendBackupDir()
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            bool retBackup = true;
            bool retZip = true;
            // 送信バックアップ用ディレクトリの削除
            string dstPath = GetSendBackupDir();
            // Both deletions run before the results are combined, so the zip folder is still
            // deleted when deleting the send folder failed. The method returns true only if both
            // succeed.
            retBackup = dependency.DeleteDirectory(dstPath);
            dstPath = GetZipDir();
            retZip = dependency.DeleteDirectory(dstPath);

            return retBackup && retZip;
        }

        /// <summary>
        /// バックアップ一時(backup_tmp)フォルダにINBOXからコピー
        /// bkp_tmpフォルダにdocファイルをコピー(ファイル名修正)
        /// </summary>
        public static bool CopyInboxToBackupTmp(string srcPath)
        {
            string dstPath = Path.Combine(
            GetChachesDirPath(), BackupTmpDir);

            const char SEPARATOR = '/';
            // The file name is the text after the last '/'; "/x/Inbox/b.dwbkp" is copied into
            // backup_tmp as "b.dwbkp".
            string[] sploitFileNames = srcPath.Split(SEPARATOR);
            int size = sploitFileNames.Length;
            // ファイル名の取得
            string fileName = sploitFileNames[size - 1];

            // 複製(すでに一時ファイルが存在すれば上書きコピー、該当フォルダがなければ作成する)
            IFileControl dependency = DependencyService.Get<IFileControl>();
            dependency.CopyFile(srcPath, dstPath, fileName);
            // The CopyFile result is not checked, so this returns true whatever the copy did.
            return true;
        }

        /// <summary>
        /// Troubleshootingを解凍
        /// </summary>
        public static bool UnzipTroubleshoot(string dirPath)
        {
            bool ret = false;
            try
            {
                IFileControl dependency = DependencyService.Get<IFileControl>();
                string cachePath = GetChachesDirPath();
                // Only the first listed file in dirPath is extracted. It goes to
                // Caches/common_tmp/import_troubleshoot_extract, the folder that
                // LoadLocalModelList, LoadLocalTroubleshoot and CopyLocalTroubleshootImage read.
                // An empty listing throws, is logged, and returns false.
                string[] files = dependency.GetFiles(dirPath);
                if (files != null)
                {
                    string file = files[0];
                    string output = Path.Combine(
                        cachePath, CommonTmpDir, ImportTroubleshootExtractDir);
                    // 解凍
                    ret = dependency.Unzip(file, output);
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "UnzipTroubleshoot() Exception:", e);
            }
            return ret;
        }

        /// <summary>
        /// 解凍
        /// </summary>
        public static bool Unzip(string file, string extractPath)
        {
            bool ret = false;
            try
            {
                // A null file returns false without calling the platform.
                if (file != null)
                {
                    IFileControl dependency = DependencyService.Get<IFileControl>();
                    // 解凍
                    ret = dependency.Unzip(file, extractPath);
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "Unzip() Exception:", e);
            }
            return ret;
        }

        /// <summary>
        /// パスワード付き解凍
        /// </summary>
        /// <returns> UnzipWithPasswordResponse </returns>
        public static UnzipWithPasswordResponse UnzipWithPassword(string file, string extractPath, string password)
        {
            // Error is the default, returned for a null file or a logged exception.
            var ret = UnzipWithPasswordResponse.Error;

            // パスワードを暗号化
            password = AesUtil.EncryptString(password);

            try
            {
                if (file != null)
                {
                    IFileControl dependency = DependencyService.Get<IFileControl>();
                    // 解凍
                    ret = dependency.UnzipWithPassword(file, extractPath, password);
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "UnzipWithPassword() Exception:", e);
            }

            return ret;
        }

        /// <summary>
        /// INBOXからTMPへコピー(コピー先のパスを返す)
        /// </summary>
        public static string CopyInboxToTmp(string srcPath)
        {
            string tmpPath = string.Empty;
            try
            {
                string dstPath = Path.Combine(
                GetChachesDirPath(), CommonTmpDir);

                const char SEPARATOR = '/';
                // The file name is the text after the last '/', so "/x/Inbox/a.dwdoc" is copied
                // into common_tmp as "a.dwdoc".
                string[] sploitFileNames = srcPath.Split(SEPARATOR);
                int size = sploitFileNames.Length;
                // ファイル名の取得
                string fileName = sploitFileNames[size - 1];

                // 複製(すでに一時ファイルが存在すれば上書きコピー、該当フォルダがなければ作成する)
                IFileControl dependency = DependencyService.Get<IFileControl>();
                dependency.CopyFile(srcPath, dstPath, fileName);

                // Returns the destination folder, not the copied file's path. The CopyFile result
                // is ignored, and only an exception gives an empty string.
                tmpPath = dstPath;
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "CopyInboxToTmp() Exception:\n", e);
            }
            return tmpPath;
        }

        /// <summary>
        /// 画像形式か確認する
        /// </summary>
        public static bool IsBitmap(string path)
        {
            bool isBitmap = false;
            if (!string.IsNullOrWhiteSpace(path))
            {
                // Upper-casing makes the test case-insensitive, so "photo.Jpeg" matches. There is
                // no dot check, so a name ending in "xpng" matches as well. Null or blank paths
                // give false.
                string newPath = path.ToUpper();
                if (newPath.EndsWith("JPG") || newPath.EndsWith("JPEG") ||
                    newPath.EndsWith("PNG") || newPath.EndsWith("GIF"))
                {
                    isBitmap = true;
                }
            }

            return isBitmap;
        }

        /// <summary>
        /// ファイルパスの取得(Library)
        /// </summary>
        public static string GetFileDirPath()
        {
            return DependencyService.Get<IFileControl>().GetAppFileDirPath();
        }


        /// <summary>
        /// ファイルパスの取得(Caches)
        /// </summary>
        public static string GetChachesDirPath()
        {
            // Caches is a subfolder of the app file folder, so every temporary folder in this
            // class lives under GetAppFileDirPath.
            return Path.Combine(DependencyService.Get<IFileControl>().GetAppFileDirPath(), AppChachesDir);
        }

        /// <summary>
        /// デバッグログの保存
        /// </summary>
        public static bool SaveLog(string fileName, string data)
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // GetDebugLogPath creates the folder before the append.
            string path = Path.Combine(GetDebugLogPath(), fileName);
            return dependency.AppendTextFile(path, data);
        }

        /// <summary>
        /// ファイルのストリーム情報を取得
        /// </summary>
        public static Stream GetFileStream(string path)
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // The stream comes straight from the platform and is not closed here.
            return dependency.GetFileStream(path);
        }

        /// <summary>
        /// アプリのディレクトリを削除
        /// </summary>
        public static void DeleteAppDir()
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            string fileDirPath = dependency.GetAppFileDirPath();

            // バックアップ一時フォルダを削除
            DeleteBackupTmpDir();

            // トラブル診断画像を削除する
            string fullPath = Path.Combine(fileDirPath, ImgDir);
            dependency.DeleteDirectory(fullPath);

            // バックアップ添付ファイル用フォルダを削除する
            fullPath = Path.Combine(fileDirPath, AttachedDir);
            dependency.DeleteDirectory(fullPath);
        }

        /// <summary>
        /// CSVファイルの作成
        /// rowsListをCSV形式に変換して保存
        /// </summary>
        public static bool CreateCSV(string csvPath, List<List<string>> rowsList)
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // The rows are passed to the platform, which formats and writes the CSV.
            return dependency.CreateCSV(csvPath, rowsList);
        }

        /// <summary>
        /// トレースデータのフォルダパス
        /// </summary>
        public static string GetTraceDataPath()
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();

            // The trace export folder is created on demand.
            string dir = Path.Combine(dependency.GetAppFileDirPath(), TraceExportDir);
            if (!dependency.Exists(dir))
            {
                dependency.CreateDirectory(dir);
            }

            return dir;
        }

        /// <summary>
        /// 端末依存処理のキャンセル
        /// </summary>
        public static void CancelDependentyProcess()
        {
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // Pass-through; what is cancelled depends on the platform implementation.
            dependency.ProcessCancel();
        }

        /// <summary>
        /// 指定しているディレクトリにあるファイル取得
        /// </summary>
        public static string[] GetFiles(string path)
        {
            return DependencyService.Get<IFileControl>().GetFiles(path);
        }

        #endregion

        #region トラブル診断
        /// <summary>
        /// Troubleshoot用画像パスの取得
        /// </summary>
        public static string GetTroubleshootImgPath()
        {
            // Root of all per-inverter image folders; CopyLocalTroubleshootImage appends the
            // inverter id.
            return Path.Combine(DependencyService.Get<IFileControl>().GetAppFileDirPath(), ImgDir);
        }

        /// <summary>
        /// 添付ファイルの保存
        /// </summary>
        public static bool SaveAttachedImage(string path, string fileName, Stream stream)
        {
            // path is relative to the app file folder, and SaveImage creates it if missing.
            return SaveImage(Path.Combine(DependencyService.Get<IFileControl>().GetAppFileDirPath(), path), fileName, stream);
        }
        #endregion トラブル診断

        #region DocImport
        /// <summary>
        /// tmp/dwdoc/ローカル版modelList.xmlを読み込み
        /// </summary>
        public static string LoadLocalModelList()
        {
            string listXml = string.Empty;

            // modelList.xmlを一時保存フォルダから探して読み込み
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // Searches the folder that UnzipTroubleshoot fills, so that must run first.
            string filePath = Path.Combine(
                FileControlUtil.GetChachesDirPath(),
                FileControlUtil.CommonTmpDir,
                FileControlUtil.ImportTroubleshootExtractDir);

            string[] paths = dependency.GetFiles(filePath);
            bool isExistsFile = false;
            string listFilePath = string.Empty;
            // The listing is not null-checked here.
            foreach (var path in paths)
            {
                if (path != null)
                {
                    // ファイル名が「modelList.xml」かどうか
                    if (path.EndsWith(FileNameModelList))
                    {
                        // Exactly one match is required. The first match is kept, a second one
                        // clears isExistsFile and stops the scan, so one modelList.xml gives its
                        // content and two give an empty string.
                        if (string.IsNullOrWhiteSpace(listFilePath))
                        {
                            isExistsFile = true;
                            listFilePath = path;
                            LogUtil.d(LogTag, "LoadLocalModelList() Match ModelList");
                        }
                        else
                        {
                            isExistsFile = false;
                            break;
                        }
                    }
                }
            }

            // ファイルの取得
            if (isExistsFile)
            {
                listXml = dependency.LoadXML(listFilePath);
            }

            return listXml;
        }

        /// <summary>
        /// tmp/dwdoc/ローカル版list.xmlを読み込み
        /// </summary>
        public static string LoadLocalTroubleshoot(
            string userRegion, string model, string typeStr, string lang)
        {
            string listXml = string.Empty;

            // list.xmlを一時保存フォルダから探して読み込み
            IFileControl dependency = DependencyService.Get<IFileControl>();
            string filePath1 = Path.Combine(
                FileControlUtil.GetChachesDirPath(),
                FileControlUtil.CommonTmpDir,
                FileControlUtil.ImportTroubleshootExtractDir);
            // The first folder under the extract folder is used as the root. If GetDires returns
            // full paths, Path.Combine drops filePath1 because a rooted later argument replaces
            // earlier ones, so both bare names and full paths resolve.
            string[] paths1 = dependency.GetDires(filePath1);
            // Builds <root>/<userRegion>/troubleshootings/<model>/<typeStr>/<lang>. An empty
            // directory listing throws on paths1[0], and nothing here catches it.
            string filePath2 = Path.Combine(
                filePath1, paths1[0], userRegion, TroubleshootDir, model, typeStr, lang);
            string[] paths2 = dependency.GetFiles(filePath2);
            bool isExistsFile = false;
            string listFilePath = string.Empty;
            foreach (var path in paths2)
            {
                if (path != null)
                {
                    // ファイル名が「list.xml」かどうか
                    if (path.EndsWith(FileNameTroubleshoot))
                    {
                        // Same one-match rule as LoadLocalModelList, here for list.xml.
                        if (string.IsNullOrWhiteSpace(listFilePath))
                        {
                            isExistsFile = true;
                            listFilePath = path;
                            LogUtil.d(LogTag, "LoadLocalTroubleshoot() Match ModelList");
                        }
                        else
                        {
                            isExistsFile = false;
                            break;
                        }
                    }
                }
            }

            // ファイルの取得
            if (isExistsFile)
            {
                listXml = dependency.LoadXML(listFilePath);
            }

            return listXml;
        }

        /// <summary>
        /// ローカル版setup.xmlを読み込み
        /// </summary>
        public static string LoadLocalSetup(string dirPath)
        {
            string listXml = string.Empty;

            // setup.xmlを指定フォルダから探して読み込み
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // Searches the caller's folder directly; the listing is not null-checked.
            string[] paths = dependency.GetFiles(dirPath);
            bool isExistsFile = false;
            string listFilePath = string.Empty;
            foreach (var path in paths)
            {
                if (path != null)
                {
                    // ファイル名が「setup.xml」かどうか
                    if (path.EndsWith(FileNameSetup))
                    {
                        // Same one-match rule, for setup.xml; no match or two matches give an
                        // empty string.
                        if (string.IsNullOrWhiteSpace(listFilePath))
                        {
                            isExistsFile = true;
                            listFilePath = path;
                            LogUtil.d(LogTag, "LoadLocalSetup() Match ModelList");
                        }
                        else
                        {
                            isExistsFile = false;
                            break;
                        }
                    }
                }
            }

            // ファイルの取得
            if (isExistsFile)
            {
                listXml = dependency.LoadXML(listFilePath);
            }

            return listXml;
        }

        /// <summary>
        /// srecファイルパスの取得
        /// </summary>
        public static string LoadLocalSrec(string dirPath)
        {
            string[] paths = DependencyService.Get<IFileControl>().GetFiles(dirPath);
            bool existsFile = false;
            string srecFilePath = string.Empty;
            foreach (var path in paths)
            {
                if (path != null)
                {
                    // .srec and .mot files are treated alike, and the suffix check is
                    // case-sensitive.
                    if (path.EndsWith(".srec") || path.EndsWith(".mot"))
                    {
                        // The first match is kept, and a second match clears existsFile and stops
                        // the scan. Path.Combine returns path itself when it is rooted.
                        if (!existsFile)
                        {
                            existsFile = true;
                            srecFilePath = Path.Combine(dirPath, path);
                            LogUtil.d(LogTag, "LoadLocalSetup() Match .srec or .mot");
                        }
                        else
                        {
                            existsFile = false;
                            break;
                        }
                    }
                }
            }

            // ファイルの取得
            if (!existsFile)
            {
                // Zero or several matching files both end with an empty string.
                srecFilePath = string.Empty;
            }

            return srecFilePath;
        }

        /// <summary>
        /// ローカルtroubleshoot画像コピー(リストを使って個数分、正常にコピーできたか)
        /// </summary>
        public static bool CopyLocalTroubleshootImage(string userRegion, string model, string inverterId,
            string type, string lang, List<string> imgList)
        {
            bool isSuccess = true;
            // srcパス作成
            IFileControl dependency = DependencyService.Get<IFileControl>();
            string filePath1 = Path.Combine(
                FileControlUtil.GetChachesDirPath(),
                FileControlUtil.CommonTmpDir,
                FileControlUtil.ImportTroubleshootExtractDir);
            // Uses the same first-folder root and region/model/type/lang layout as
            // LoadLocalTroubleshoot, plus the img subfolder. An empty root listing throws.
            string[] paths1 = dependency.GetDires(filePath1);
            string[] imgFiles = GetFiles(Path.Combine(filePath1, paths1[0], userRegion, TroubleshootDir,
                model, type, lang, TroubleshootImgDir));

            // dstパス作成
            string tsImgPath = Path.Combine(GetTroubleshootImgPath(), inverterId);

            if (imgFiles != null)
            {
                foreach (var srcImg in imgFiles)
                {
                    // 画像ファイル名の取得
                    const char SEPARATOR = '/';
                    // The image name is the text after the last '/', and it is compared against
                    // the names in imgList.
                    string[] imgSpirit = srcImg.Split(SEPARATOR);
                    int size = imgSpirit.Length;
                    string imgName = imgSpirit[size - 1];

                    // imgNameがリストに含まれている場合のみコピーする
                    if (imgList.Contains(imgName))
                    {
                        // 該当リストを削除
                        imgList.Remove(imgName);

                        // コピー
                        string copyPath = Copy(srcImg, tsImgPath, imgName);
                        // A blank copy result stops the loop and reports failure; images copied
                        // before it stay in place.
                        if (string.IsNullOrWhiteSpace(copyPath))
                        {
                            isSuccess = false;
                            break;
                        }
                    }
                }
            }

            // 個数分コピーできているか
            if (imgList.Count > 0)
            {
                isSuccess = false;
            }
            return isSuccess;
        }

        #endregion

        #region Setup
        /// <summary>
        /// setupファイルのパスを取得
        /// </summary>
        public static string GetSetupFilePath()
        {
            // The setupwizard folder under the app file folder. It is not created here.
            return Path.Combine(DependencyService.Get<IFileControl>().GetAppFileDirPath(), SetupDir);
        }

        /// <summary>
        /// setupファイルがあるかチェック
        /// </summary>
        public static bool IsSetupFile()
        {
            bool isExists = false;
            IFileControl dependency = DependencyService.Get<IFileControl>();
            string filePath = GetSetupFilePath();
            // Only tests whether the setupwizard path exists, not whether it holds any setup.xml.
            if (dependency.Exists(filePath))
            {
                isExists = true;
            }
            return isExists;
        }

        /// <summary>
        /// Setupファイルのデリート
        /// </summary>
        public static bool DeleteSetupDir()
        {
            // ディレクトリの削除
            return DeleteDirectory(GetSetupFilePath());
        }

        /// <summary>
        /// 指定した名称で始まるSetupフォルダのパスを取得する
        /// </summary>
        public static List<string> GetTargetInverterSetupDirPathList(string target)
        {
            List<string> retList = new List<string>();
            // setupファイルパスの取得
            string filePath = GetSetupFilePath();
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // A null listing gives an empty list.
            string[] dirs = dependency.GetDires(filePath);
            if (dirs != null)
            {
                foreach (var dir in dirs)
                {
                    // ディレクトリ名が対象の名称で始まるもの
                    if (Path.GetFileName(dir).StartsWith(target))
                    {
                        foreach (var sub in dependency.GetFiles(dir))
                        {
                            string fileName = Path.GetFileName(sub);
                            // Only an exact "setup.xml" name counts. The folder holding it is
                            // added once, because the inner loop stops at the first hit.
                            if (FileNameSetup.Equals(fileName))
                            {
                                // 対象のリストに詰める
                                retList.Add(Path.GetDirectoryName(sub));
                                break;
                            }
                        }
                    }
                }
            }

            return retList;
        }

        /// <summary>
        /// ベースパス以下から言語のパスを取得
        /// </summary>
        public static string GetTargetLangSetupPath(string basePath, string target)
        {
            string langPath = string.Empty;
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // The listing is not null-checked.
            string[] dirs = dependency.GetDires(basePath, true);
            foreach (var dir in dirs)
            {
                // Matching uses the full path, so target "en" matches both ".../en" and ".../ten".
                // The loop does not stop, so the last match in listing order wins, and no match
                // gives an empty string.
                if (dir.EndsWith(target))
                {
                    langPath = dir;
                }
            }

            return langPath;
        }

        /// <summary>
        /// ファイルの有無を確認
        /// </summary>
        public static bool FileExists(string filePath)
        {
            // Pass-through to the platform existence check for files.
            return DependencyService.Get<IFileControl>().FileExists(filePath);
        }

        /// <summary>
        /// 各行ごとに読み込む
        /// </summary>
        public static List<string> ReadLine(string filePath)
        {
            // Pass-through; the platform reads the file and splits it into lines.
            return DependencyService.Get<IFileControl>().ReadLine(filePath);
        }

        /// <summary>
        /// Intent起動フォルダに「.dwbkpファイル」があるかを確認
        /// </summary>
        public static bool IsWatingDwbkpIntent()
        {
            bool result = false;
            // The pending-intent string from the platform is matched by suffix without a dot. The
            // three checks that follow use the same call with other extensions.
            if (DependencyService.Get<IFileControl>().IsWatingIntent().EndsWith(ExtensionDwbkp))
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Intent起動フォルダに「.dwdocファイル」があるかを確認
        /// </summary>
        public static bool IsWatingDwdocIntent()
        {
            bool result = false;
            if (DependencyService.Get<IFileControl>().IsWatingIntent().EndsWith(ExtensionDwdoc))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Intent起動フォルダに「.dwswファイル」があるかを確認
        /// </summary>
        public static bool IsWatingDwswIntent()
        {
            bool result = false;
            if (DependencyService.Get<IFileControl>().IsWatingIntent().EndsWith(ExtensionDwsw))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Intent起動フォルダに「.dwfwファイル」があるかを確認
        /// </summary>
        public static bool IsWatingDwfwIntent()
        {
            bool result = false;
            if (DependencyService.Get<IFileControl>().IsWatingIntent().EndsWith(ExtensionDwfw))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// setupwizard intentのステータスを使用した処理を実行します
        /// </summary>
        public static bool WatingIntentProcess()
        {
            // setupwizard intentのステータスを保存したファイルが存在している場合
            // は各端末のステータスを出力して次の処理に進む
            var dependency = DependencyService.Get<IFileControl>();
            // The stored intent status is processed first and then deleted whatever the result, so
            // each status is used by one call only.
            var result = dependency.WatingIntentProcess();

            // 読み込んだファイルを削除する
            dependency.DeleteWatingIntent();

            return result;
        }

        /// <summary>
        /// setupwizard intentのステータスを使用したファイルを削除します
        /// </summary>
        public static void DeleteWatingIntent()
        {
            // setupwizard intentのステータスを保存したファイルを削除する
            IFileControl dependency = DependencyService.Get<IFileControl>();
            // Removes the stored intent status without processing it.
            dependency.DeleteWatingIntent();
        }

        /// <summary>
        /// データベース名の取得
        /// </summary>
        /// <returns>データベース名</returns>
        public static string GetDatabaseName()
        {
            // DB名を定義するが、配置は別の場所になります
            string result = string.Empty;

            // Every platform other than iOS gets the Android file name. The folder it goes in
            // comes from GetDatabasePath.
            if (Device.RuntimePlatform == Device.iOS)
            {
                result = DbNameiOS;
            }
            else
            {
                result = DbNameAndroid;
            }
            return result;
        }
        #endregion
    }
}
