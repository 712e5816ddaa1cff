/*
 * Implements the app's file-control service on Android and registers it with Xamarin.Forms
 * DependencyService, so shared code reaches it through IFileControl. Most methods wrap System.IO
 * calls, log failures through LogUtil and return false, null or an empty string instead of
 * throwing, so callers must check the result. Paths and content access come from
 * MainActivity.Instance and its application context, which must exist before those methods run.
 * Zip extraction goes through ExtractFile, which checks every target path with IsInsideDirectory
 * before writing. StorageCopy chains DeleteDirectory and three CopyDirectory calls to gather the
 * database, preferences and attached files under one folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.Content;
using Android.Database;
using Android.Net;
using Android.OS;
using ICSharpCode.SharpZipLib.Zip;
using Java.IO;
using Java.Nio.Channels;
using DriveWizard.Application;
using DriveWizard.DependencyServices;
using DriveWizard.Utils;
using static DriveWizard.Application.ApplicationEnum;
using Environment = Android.OS.Environment;
using Exception = System.Exception;
using IOException = System.IO.IOException;
using FileNotFoundException = System.IO.FileNotFoundException;
using ZipFile = System.IO.Compression.ZipFile;
using Uri = Android.Net.Uri;

using File = System.IO.File;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Utils.FileUtil))]
namespace DriveWizard.Droid.Utils
{
	public class FileUtil : IFileControl
	{
		/// <summary>
		/// Tag passed to every LogUtil call in this class.
		/// </summary>
		private const string LogTag = "FileUtil(Android)";
		/// <summary>
		/// Subfolder of the app files directory that DeleteFilePickTempDir removes.
		/// </summary>
		public const string FilePickTmpDir = "FilePickTmp";
		public const string ShareDir = "Share";

		public string GetAppFileDirPath()
		{
			return MainActivity.Instance.ApplicationContext.FilesDir.Path;
		}

		/// <summary>
		/// Asks Android for the database file's full path and cuts it at the first occurrence of
		/// the database name. For example, "/x/databases/app.db" with name "app.db" gives
		/// "/x/databases/", keeping the trailing slash. If the name were absent, IndexOf returns -1
		/// and Remove throws ArgumentOutOfRangeException.
		/// </summary>
		public string GetAppDbDirPath()
		{
			string dbName = FileControlUtil.GetDatabaseName();

			string dbPathAsset = MainActivity.Instance.ApplicationContext.GetDatabasePath(dbName).AbsolutePath;
			int index = dbPathAsset.IndexOf(dbName);

			return dbPathAsset.Remove(index);
		}

		public bool Exists(string dirPath)
		{
			return Directory.Exists(dirPath);
		}

		public bool FileExists(string filePath)
		{
			return File.Exists(filePath);
		}

		/// <summary>
		/// Returns true also when the directory already exists, since Directory.CreateDirectory
		/// then does nothing.
		/// </summary>
		public bool CreateDirectory(string dirPath)
		{
			bool ret = false;

			// Each catch only logs and leaves ret false. Derived exceptions are listed before
			// IOException and ArgumentException, as the compiler requires. Exception types not
			// listed here propagate to the caller.
			try
			{
				Directory.CreateDirectory(dirPath);
				ret = true;
			}
			catch (PathTooLongException e)
			{
				LogUtil.e(LogTag, "CreateDirectory() Exception:" + e.Message);
			}
			catch (DirectoryNotFoundException e)
			{
				LogUtil.e(LogTag, "CreateDirectory() Exception:" + e.Message);
			}
			catch (IOException e)
			{
				LogUtil.e(LogTag, "CreateDirectory() Exception:" + e.Message);
			}
			catch (UnauthorizedAccessException e)
			{
				LogUtil.e(LogTag, "CreateDirectory() Exception:" + e.Message);
			}
			catch (ArgumentNullException e)
			{
				LogUtil.e(LogTag, "CreateDirectory() Exception:" + e.Message);
			}
			catch (ArgumentException e)
			{
				LogUtil.e(LogTag, "CreateDirectory() Exception:" + e.Message);
			}
			catch (NotSupportedException e)
			{
				LogUtil.e(LogTag, "CreateDirectory() Exception:" + e.Message);
			}

			return ret;
		}

		/// <summary>
		/// Creates or overwrites the file. A missing parent directory raises
		/// DirectoryNotFoundException, which turns into false.
		/// </summary>
		public bool WriteAllBytes(string path, byte[] bytes)
		{
			bool ret = false;
			try
			{
				File.WriteAllBytes(path, bytes);
				ret = true;
			}
			catch (ArgumentNullException e)
			{
				LogUtil.e(LogTag, "WriteAllBytes() Exception:" + e.Message);
			}
			catch (ArgumentException e)
			{
				LogUtil.e(LogTag, "WriteAllBytes() Exception:" + e.Message);
			}
			catch (PathTooLongException e)
			{
				LogUtil.e(LogTag, "WriteAllBytes() Exception:" + e.Message);
			}
			catch (DirectoryNotFoundException e)
			{
				LogUtil.e(LogTag, "WriteAllBytes() Exception:" + e.Message);
			}
			catch (IOException e)
			{
				LogUtil.e(LogTag, "WriteAllBytes() Exception:" + e.Message);
			}
			catch (UnauthorizedAccessException e)
			{
				LogUtil.e(LogTag, "WriteAllBytes() Exception:" + e.Message);
			}
			catch (NotSupportedException e)
			{
				LogUtil.e(LogTag, "WriteAllBytes() Exception:" + e.Message);
			}
			catch (System.Security.SecurityException e)
			{
				LogUtil.e(LogTag, "WriteAllBytes() Exception:" + e.Message);
			}

			return ret;
		}

		/// <summary>
		/// Errors from OpenRead are not caught here. The using block closes the stream once the
		/// bytes have been read.
		/// </summary>
		public byte[] ReadBinaryData(string path)
		{
			using (System.IO.Stream st = File.OpenRead(path))
			{
				return ReadBinaryData(st);
			}
		}

		/// <summary>
		/// Copies the stream into memory in buffer-sized chunks until Read returns 0. For example,
		/// a 70000-byte stream is read as 32768, 32768 and 4464 bytes, then 0 ends the loop.
		/// </summary>
		private static byte[] ReadBinaryData(System.IO.Stream st)
		{
			byte[] buffer = new byte[32768];
			using (MemoryStream ms = new MemoryStream())
			{
				while (true)
				{
					int read = st.Read(buffer, 0, buffer.Length);
					if (read <= 0) break;

					ms.Write(buffer, 0, read);
				}

				return ms.ToArray();
			}
		}

		/// <summary>
		/// Treats a missing directory or missing file as success and returns true, because nothing
		/// needed deleting.
		/// </summary>
		public bool DeleteFile(string filePath, string fileName)
		{
			bool ret = false;

			try
			{
				if (Directory.Exists(filePath))
				{
					string src = System.IO.Path.Combine(filePath, fileName);
					if (File.Exists(src))
					{
						File.Delete(src);
					}
				}

				ret = true;
			}
			catch (ArgumentNullException e)
			{
				LogUtil.e(LogTag, "DeleteFile() Exception:" + e.Message);
			}
			catch (ArgumentException e)
			{
				LogUtil.e(LogTag, "DeleteFile() Exception:" + e.Message);
			}
			catch (DirectoryNotFoundException e)
			{
				LogUtil.e(LogTag, "DeleteFile() Exception:" + e.Message);
			}
			catch (PathTooLongException e)
			{
				LogUtil.e(LogTag, "DeleteFile() Exception:" + e.Message);
			}
			catch (IOException e)
			{
				LogUtil.e(LogTag, "DeleteFile() Exception:" + e.Message);
			}
			catch (NotSupportedException e)
			{
				LogUtil.e(LogTag, "DeleteFile() Exception:" + e.Message);
			}
			catch (UnauthorizedAccessException e)
			{
				LogUtil.e(LogTag, "DeleteFile() Exception:" + e.Message);
			}

			return ret;
		}

		/// <summary>
		/// File.Delete does not throw for a missing file, so that case returns true. A missing
		/// directory in the path throws DirectoryNotFoundException, which gives false.
		/// </summary>
		public bool DeleteFile(string file)
		{
			bool ret = false;

			try
			{
				File.Delete(file);
				ret = true;
			}
			catch (FileNotFoundException ex)
			{
				LogUtil.e(LogTag, "DeleteFile() Exception:", ex);
			}
			catch (PathTooLongException ex)
			{
				LogUtil.e(LogTag, "DeleteFile() Exception:", ex);
			}
			catch (DirectoryNotFoundException ex)
			{
				LogUtil.e(LogTag, "DeleteFile() Exception:", ex);
			}
			catch (IOException ex)
			{
				LogUtil.e(LogTag, "DeleteFile() Exception:", ex);
			}
			catch (UnauthorizedAccessException ex)
			{
				LogUtil.e(LogTag, "DeleteFile() Exception:", ex);
			}
			catch (ArgumentNullException ex)
			{
				LogUtil.e(LogTag, "DeleteFile() Exception:", ex);
			}
			catch (ArgumentException ex)
			{
				LogUtil.e(LogTag, "DeleteFile() Exception:", ex);
			}
			catch (NotSupportedException ex)
			{
				LogUtil.e(LogTag, "DeleteFile() Exception:", ex);
			}

			return ret;
		}

		/// <summary>
		/// Deletes recursively, including all contents. An absent directory counts as success.
		/// </summary>
		public bool DeleteDirectory(string dirPath)
		{
			bool ret = false;

			try
			{
				if (Directory.Exists(dirPath))
				{
					Directory.Delete(dirPath, true);
				}

				ret = true;
			}
			catch (ArgumentNullException e)
			{
				LogUtil.e(LogTag, "DeleteDirectory() Exception:" + e.Message);
			}
			catch (ArgumentException e)
			{
				LogUtil.e(LogTag, "DeleteDirectory() Exception:" + e.Message);
			}
			catch (DirectoryNotFoundException e)
			{
				LogUtil.e(LogTag, "DeleteDirectory() Exception:" + e.Message);
			}
			catch (PathTooLongException e)
			{
				LogUtil.e(LogTag, "DeleteDirectory() Exception:" + e.Message);
			}
			catch (IOException e)
			{
				LogUtil.e(LogTag, "DeleteDirectory() Exception:" + e.Message);
			}
			catch (UnauthorizedAccessException e)
			{
				LogUtil.e(LogTag, "DeleteDirectory() Exception:" + e.Message);
			}

			return ret;
		}

		/// <summary>
		/// Copies every file below src, at any depth, into dst. File.Copy is called without
		/// overwrite, so an existing target file throws IOException and the method returns false.
		/// Files copied before the failure stay in dst. A missing src throws
		/// DirectoryNotFoundException and also gives false.
		/// </summary>
		public bool CopyDirectory(string src, string dst)
		{
			bool ret = false;

			try
			{
				if (!Exists(dst))
				{
					CreateDirectory(dst);
				}

				string[] files = Directory.GetFiles(src, "*", System.IO.SearchOption.AllDirectories);
				for(var i = 0; i < files.Length; i++)
				{
					string s = files[i];
					// The path below src is kept, so files in subfolders land in the same subfolders of dst.
					int n = src.TrimEnd('/').Length;
					// Example: src "/a/b/" trims to "/a/b", so n is 4. For s "/a/b/sub/x.txt",
					// Substring(5) gives "sub/x.txt".
					String fileName = s.Substring(n + 1, s.Length - (n + 1));

					string copyPath = System.IO.Path.Combine(dst, fileName);
					// Creates the parent folder of each nested copy. Creating dst alone covers
					// only files at the top level.
					Directory.CreateDirectory(System.IO.Path.GetDirectoryName(copyPath));
					File.Copy(s, copyPath);
				}
				ret = true;
			}
			catch (FileNotFoundException e)
			{
				LogUtil.e(LogTag, "CopyDirectory() Exception:" + e.Message);
			}
			catch (PathTooLongException e)
			{
				LogUtil.e(LogTag, "CopyDirectory() Exception:" + e.Message);
			}
			catch (DirectoryNotFoundException e)
			{
				LogUtil.e(LogTag, "CopyDirectory() Exception:" + e.Message);
			}
			catch (IOException e)
			{
				LogUtil.e(LogTag, "CopyDirectory() Exception:" + e.Message);
			}
			catch (UnauthorizedAccessException e)
			{
				LogUtil.e(LogTag, "CopyDirectory() Exception:" + e.Message);
			}
			catch (ArgumentNullException e)
			{
				LogUtil.e(LogTag, "CopyDirectory() Exception:" + e.Message);
			}
			catch (ArgumentException e)
			{
				LogUtil.e(LogTag, "CopyDirectory() Exception:" + e.Message);
			}
			catch (NotSupportedException e)
			{
				LogUtil.e(LogTag, "CopyDirectory() Exception:" + e.Message);
			}

			return ret;
		}

		/// <summary>
		/// Returns null, not an empty list, for an empty file, and also returns null on any error.
		/// Otherwise it returns one entry per line, without line terminators.
		/// </summary>
		public List<string> ReadLine(string filePath)
		{
			List<string> returnValue = null;
			try
			{
				StreamReader sr = new StreamReader(filePath, false);
				while (sr.Peek() >= 0)
				{
					string strLine = sr.ReadLine();
					if (returnValue == null)
					{
						returnValue = new List<string>();
					}
					returnValue.Add(strLine);
				}
				sr.Close();
			}
			catch (Exception e)
			{
				returnValue = null;
				LogUtil.e(LogTag, "ReadLine() Exception:", e);
			}

			return returnValue;
		}

		/// <summary>
		/// Both branches write UTF-8 text. The file is created when it does not exist, and data is
		/// added at the end when it does.
		/// </summary>
		public bool AppendTextFile(string path, string data)
		{
			bool ret = true;
			try
			{
				Encoding enc = Encoding.GetEncoding("utf-8");
				if (!File.Exists(path))
				{
					File.WriteAllText(path, data, enc);
				}
				else
				{
					File.AppendAllText(path, data, enc);
				}
			}
			catch (Exception e)
			{
				LogUtil.e(LogTag, "AppendTextFile()", e);
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// Lists files recursively. Returns null, not an empty array, when the directory is
		/// missing.
		/// </summary>
		public string[] GetFiles(string path)
		{
			string[] fileList = null;
			if (Directory.Exists(path))
			{
				fileList = Directory.GetFiles(path, "*", System.IO.SearchOption.AllDirectories);
			}

			return fileList;
		}

		/// <summary>
		/// Lists only immediate subdirectories unless isAllDir is true. Returns null when path is
		/// missing.
		/// </summary>
		public string[] GetDires(string path, bool isAllDir = false)
		{
			string[] dirList = null;
			if (Directory.Exists(path))
			{
				if (isAllDir)
				{
					dirList = Directory.GetDirectories(path, "*", System.IO.SearchOption.AllDirectories);
				}
				else
				{
					dirList = Directory.GetDirectories(path);
				} 
			}

			return dirList;
		}

		/// <summary>
		/// Takes the text after the last '/' as the file name. For example, "/x/inbox/data.zip" is
		/// copied to "&lt;files&gt;/backup_tmp/data.zip", overwriting any earlier copy. A path
		/// ending in '/' yields an empty name.
		/// </summary>
		internal static bool CopyInboxToBackupTmp(string inboxPath)
		{
			bool ret = false;

			IFileControl fileControl = Xamarin.Forms.DependencyService.Get<IFileControl>();

			string copyPath = System.IO.Path.Combine(fileControl.GetAppFileDirPath(), "backup_tmp");
			char[] splitMark = { '/' };
			string[] items = inboxPath.Split(splitMark);
			int index = items.Length;
			string fileName = items[index - 1];

			ret = !string.IsNullOrEmpty(fileControl.CopyFile(inboxPath, copyPath, fileName));

			return ret;
		}

        /// <summary>
        /// Overwrites an existing target. Returns the destination path on success or string.Empty
        /// on failure. The result of CreateDirectory is not checked, so a failed creation shows up
        /// as a failed Copy.
        /// </summary>
        public string CopyFile(string src, string dstParh, string dstFileName)
		{
			try
			{
				if (!Exists(dstParh))
				{
					CreateDirectory(dstParh);
				}

				string dstPath = System.IO.Path.Combine(dstParh, dstFileName);
				File.Copy(src, dstPath, true);

				return dstPath;
			}
			catch (Exception e)
			{
				LogUtil.e(LogTag, "CopyFile() Exception:", e);
				return string.Empty;
			}
		}

		/// <summary>
		/// Reads from content or file URIs only. Any other scheme returns null and creates nothing.
		/// Returns the destination path on success, or null on an exception or when no bytes move.
		/// </summary>
		public string CopyFile(Uri uri, string dstParh, string dstFileName)
		{
			string retPath = null;

			try
			{
				string scheme = uri.Scheme;
				FileChannel src = null;
				Context context = MainActivity.Instance.ApplicationContext;

				if ("content".Equals(scheme))
				{
					src = new FileInputStream(context.ContentResolver.OpenFileDescriptor(uri, "r").FileDescriptor).Channel;
				}
				else if ("file".Equals(scheme))
				{
					src = new FileInputStream(new Java.IO.File(uri.Path)).Channel;
				}

				if (src != null)
				{
					CreateDirectory(dstParh);
					FileChannel dst = new FileOutputStream(new Java.IO.File(dstParh, dstFileName)).Channel;
					// 現在位置
					long pos = 0;
					// ファイルサイズ
					long len = src.Size();
					// TransferTo may move fewer bytes than asked, so pos advances by each returned
					// count until it reaches len. A count of 0 ends the method with null.
					while (pos < len)
					{
						long offset = src.TransferTo(pos, len, dst);
						if (offset == 0)
						{
							return null;
						}
						pos += offset;
					}

					dst.TransferFrom(src, 0, src.Size());

					src.Close();
					dst.Close();

					// The returned path names the same directory and file name the output channel
					// was opened on.
					retPath = System.IO.Path.Combine(dstParh, dstFileName);
				}
			}
			catch (Exception e)
			{
				LogUtil.e(LogTag, "CopyFile(uri) Exception:", e);
			}

			return retPath;
		}

		/// <summary>
		/// Passing false leaves the source folder name out of the archive, so entries are relative
		/// to srcDir. An existing zipFilePath throws IOException, which returns string.Empty.
		/// </summary>
		public string Zip(string srcDir, string zipFilePath)
		{
			string retPath = string.Empty;

			try
			{
				ZipFile.CreateFromDirectory(srcDir, zipFilePath, CompressionLevel.Optimal, false);
				retPath = zipFilePath;
			}
			catch (Exception e)
			{
				LogUtil.e(LogTag, "Zip()", e);
			}

			return retPath;
		}

		/// <summary>
		/// Extracts every file entry under a timestamp-based name, keeping its extension. Returns
		/// the new path of the first entry whose original name ends in "xml". Returns string.Empty
		/// when there is none or when any step fails.
		/// </summary>
		public async Task<string> UnzipBackup(string file, string extract)
		{
			string xmlFile = string.Empty;

			try
			{
				if (!Exists(extract))
				{
					CreateDirectory(extract);
				}

				using (ZipArchive archive = ZipFile.OpenRead(file))
				{
					foreach (ZipArchiveEntry entry in archive.Entries)
					{
						string name = entry.Name;
						string fullName = entry.FullName;
						// ZipArchiveEntry.Name is empty for folder entries, so only file entries
						// are extracted.
						if (!string.IsNullOrWhiteSpace(name) && !name.EndsWith("/"))
						{
							string fileName = ExtractFile(entry, extract, name, fullName, true);
							if (string.IsNullOrWhiteSpace(xmlFile))
							{
								if(name.EndsWith("xml"))
								{
									xmlFile = fileName;
								}
							}

							// The 50 ms pause is longer than the hundredth-of-a-second resolution
							// of the names ExtractFile builds. As a result, consecutive entries
							// get distinct file names.
							await Task.Delay(50);
						}
					}
				}
			}
			catch (Exception e)
			{
				LogUtil.e(LogTag, "Unzip()", e);
				xmlFile = string.Empty;
			}

			return xmlFile;
		}

		/// <summary>
		/// Keeps the original entry names and folder structure. ExtractToFile does not overwrite,
		/// so an existing file throws and the method returns false. Entries extracted before the
		/// failure remain on disk.
		/// </summary>
		public bool Unzip(string file, string extract)
		{
			bool ret = false;

			try
			{
				if (!Exists(extract))
				{
					CreateDirectory(extract);
				}

				using (ZipArchive archive = ZipFile.OpenRead(file))
				{
					foreach (ZipArchiveEntry entry in archive.Entries)
					{
						string name = entry.Name;
						string fullName = entry.FullName;
						if (!string.IsNullOrWhiteSpace(name) && !name.EndsWith("/"))
						{
							ExtractFile(entry, extract, name, fullName);
							LogUtil.d(LogTag, "Unzip() FileName:" + name);
						}
					}
				}

				ret = true;
			}
			catch (Exception e)
			{
				LogUtil.e(LogTag, "Unzip()", e);
			}

			return ret;
		}

		/// <summary>
		/// FastZip extracts the whole archive into extract. Any ZipException is reported as
		/// Incorrect, whatever its cause, while other exceptions are logged and reported as Error.
		/// </summary>
		public UnzipWithPasswordResponse UnzipWithPassword(string file, string extract, string password)
		{
			UnzipWithPasswordResponse ret = UnzipWithPasswordResponse.Error;

			try
			{
				if (!Exists(extract))
				{
					CreateDirectory(extract);
				}

				var fs = new FastZip();
				if (!string.IsNullOrEmpty(password))
				{
					fs.Password = password;
				}

				fs.ExtractZip(file, extract, "");
				ret = UnzipWithPasswordResponse.Correct;
			}
			catch (ICSharpCode.SharpZipLib.Zip.ZipException)
			{
				ret = UnzipWithPasswordResponse.Incorrect;
			}
			catch (Exception e)
			{
				LogUtil.e(LogTag, "UnzipWithPassword()", e);
				ret = UnzipWithPasswordResponse.Error;
			}

			return ret;
		}

		/// <summary>
		/// Walks the folder segments of fullName up to the segment equal to name and creates each
		/// folder under baseDir. Every intermediate path and the final file path must pass
		/// IsInsideDirectory, otherwise an IOException stops extraction. Example: "docs/sub/a.txt"
		/// creates baseDir/docs and baseDir/docs/sub, then writes a.txt there.
		/// </summary>
		private string ExtractFile(ZipArchiveEntry entry, string baseDir, string name, string fullName, bool isRename = false)
		{
			char[] splitMark = { '/' };
			var separated = fullName.Split(splitMark);
			string path = baseDir;
			foreach (var item in separated)
			{
				if (item.Equals(name))
				{
					break;
				}

				path = System.IO.Path.Combine(path, item);
				if (!IsInsideDirectory(baseDir, path))
				{
					throw new IOException("Entry is outside the target directory: " + fullName);
				}
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}
			}
			 
			// Replaces the name with the current time and keeps the text from the last dot. A time
			// of 14:03:07.25 turns "report.xml" into a name ending "_14_03_07_25.xml". "a.tar.gz"
			// keeps only ".gz", and a name with no dot gets no extension.
			if(isRename)
			{
				DateTime dataTime = DateTime.Now;
				string date = string.Format(dataTime.ToString("yyyyMMdd_HH_mm_ss_ff") ?? "");
				string extension = string.Empty;
				int n = name.LastIndexOf(".");
				if (n != -1)
				{
					extension = name.Substring(n);
				}
				name = date + extension;
			}

			string filePath = System.IO.Path.Combine(path, name);
			if (!IsInsideDirectory(baseDir, filePath))
			{
				throw new IOException("Entry is outside the target directory: " + fullName);
			}
			// ExtractToFile does not overwrite, so an existing file throws IOException.
			entry.ExtractToFile(filePath);

			return filePath;
		}

		/// <summary>
		/// GetFullPath resolves ".." segments before the comparison. The appended separator stops
		/// "/base2/x" from matching "/base", and it means only paths strictly below baseDir return
		/// true.
		/// </summary>
		private static bool IsInsideDirectory(string baseDir, string path)
		{
			string basePath = System.IO.Path.GetFullPath(baseDir).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
			string fullPath = System.IO.Path.GetFullPath(path);
			return fullPath.StartsWith(basePath, StringComparison.Ordinal);
		}

		/// <summary>
		/// Overwrites csvPath. Writes each field exactly as given, joins fields with commas and
		/// ends each row with CRLF. Example: ["a","b","c"] gives rowIndex 2, so commas follow i=0
		/// and i=1, producing "a,b,c\r\n". An empty row becomes just CRLF. The finally block closes
		/// the writer even after an error.
		/// </summary>
		public bool CreateCSV(string csvPath, List<List<string>> rowsList)
		{
			bool ret = true;
			StreamWriter sw = null;

			try
			{
				Encoding enc = Encoding.GetEncoding("utf-8");
				sw = new StreamWriter(csvPath, false, enc);//true:追加, false:新規

				foreach (List<string> rows in rowsList)
				{
					int rowIndex = rows.Count - 1;
					int i = 0;
					foreach (string w in rows)
					{
						sw.Write(w);
						if (rowIndex > i)
						{
							sw.Write(',');
						}
						i++;
					}
					sw.Write("\r\n");
				}
			}
			catch (Exception e)
			{
				LogUtil.e(LogTag, "CreateCSV()", e);
				ret = false;
			}
			finally
			{
				sw?.Close();
			}

			return ret;
		}

		/// <summary>
		/// Errors from XDocument.Load are not caught. XDocument.ToString returns the markup
		/// re-serialized, without the XML declaration.
		/// </summary>
		public string LoadXML(string filePath)
		{
			string data = string.Empty;

			XDocument xdoc = XDocument.Load(filePath);

			data = xdoc.ToString();

			return data;
		}

		/// <summary>
		/// Does nothing on Android.
		/// </summary>
		public void ProcessCancel()
		{
			return;
		}

		/// <summary>
		/// This FileStream constructor opens with read and write access, so a read-only file fails
		/// and yields null. The caller owns the returned stream and must dispose it.
		/// </summary>
		public System.IO.Stream GetFileStream(string path)
		{
			System.IO.FileStream stream = null;
			try
			{
				stream = new System.IO.FileStream(path, System.IO.FileMode.Open);
			}
			catch (Exception e)
			{
				LogUtil.e(LogTag, "GetFileStream() Exception:", e);
			}

			return stream;
		}

		/// <summary>
		/// Clears the package-named folder on external storage, then copies the database folder to
		/// DB, shared_prefs to Prefs and the attached folder to BkupAttached. It stops at the first
		/// failed copy. A missing source folder makes CopyDirectory return false, so StorageCopy
		/// returns false too.
		/// </summary>
		public bool StorageCopy()
		{
			Context context = MainActivity.Instance.ApplicationContext;

			string packageName = context.PackageName;
			string backupTempDir = System.IO.Path.Combine(Environment.ExternalStorageDirectory.Path, packageName);
			DeleteDirectory(backupTempDir);

			// DBのパス
			string dbName = FileControlUtil.GetDatabaseName();
			string dbPathAsset = context.GetDatabasePath(dbName).Path;
			// Replace removes every occurrence of the database name, leaving the folder path with
			// its trailing separator.
			string dbFolderPath = dbPathAsset.Replace(dbName, string.Empty);
			bool ret = CopyDirectory(dbFolderPath, System.IO.Path.Combine(backupTempDir, System.IO.Path.Combine("DB")));

			if (ret)
			{
				// Prefsのパス
				string prefsSrcPath = System.IO.Path.Combine("data", "data", packageName, "shared_prefs");
				ret = CopyDirectory(prefsSrcPath, System.IO.Path.Combine(backupTempDir, System.IO.Path.Combine("Prefs")));
			}

			// 添付ファイル
			if(ret)
			{
				string attachedSrcPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "attached");
				ret = CopyDirectory(attachedSrcPath, System.IO.Path.Combine(backupTempDir, System.IO.Path.Combine("BkupAttached")));
			}

			return ret;
		}

		/// <summary>
		/// The DeleteDirectory result is ignored, so callers cannot tell whether removal succeeded.
		/// </summary>
		public void DeleteFilePickTempDir()
		{
			FileUtil util = new FileUtil();
			string path = System.IO.Path.Combine(util.GetAppFileDirPath(), FilePickTmpDir);

			util.DeleteDirectory(path);
		}

		/// <summary>
		/// For file URIs, this delegates to the string-path CopyFile, which creates dstPath and
		/// overwrites. For content URIs, it takes the file name from the provider's display-name
		/// column and copies through channels into dstPath, which must already exist. Any other
		/// scheme returns false.
		/// </summary>
		public bool CopyFile(Uri uri, string dstPath)
		{
			bool ret = false;

			string scheme = uri.Scheme;
			string fileName = string.Empty;
			ParcelFileDescriptor parcelFileDescriptor = null;
			FileChannel src = null;
			FileChannel dst = null;

			try
			{
				if ("file".Equals(scheme))
				{
					string path = uri.Path;
					fileName = new Java.IO.File(path).Name;
					ret = !string.IsNullOrEmpty(CopyFile(path, dstPath, fileName));
				}
				else if ("content".Equals(scheme))
				{
					ContentResolver resolver = MainActivity.Instance.ContentResolver;
					// A null cursor leaves fileName empty, so the output file is created at
					// dstPath itself.
					ICursor cursor = resolver.Query(uri, null, null, null, null);
					if (cursor != null)
					{
						cursor.MoveToFirst();
						int index = cursor.GetColumnIndex("_display_name");
						fileName = cursor.GetString(index);
						cursor.Close();
					}

					parcelFileDescriptor = resolver.OpenFileDescriptor(uri, "r");
					src = new FileInputStream(parcelFileDescriptor.FileDescriptor).Channel;
				}

				if (src != null)
				{
					dst = new FileOutputStream(new Java.IO.File(dstPath, fileName)).Channel;
					// 現在位置
					long pos = 0;
					// ファイルサイズ
					long len = src.Size();
					while (pos < len)
					{
						long offset = src.TransferTo(pos, len, dst);
						if (offset == 0)
						{
							// A zero-byte transfer throws, and the catch turns that into a false
							// result.
							throw new Exception();
						}
						pos += offset;
					}

					if (dst != null)
					{
						dst.TransferFrom(src, 0, src.Size());
					}
					src?.Close();
					dst?.Close();
					ret = true;
				}

				parcelFileDescriptor?.Close();

			}
			catch (Exception e)
			{
				LogUtil.e(LogTag, "OnCreate() Exception:", e);
			}

			return ret;
		}

		/// <summary>
		/// Returns the extension string MainActivity reports for a waiting intent.
		/// </summary>
		public string IsWatingIntent()
		{
			string extension = string.Empty;

			extension = MainActivity.Instance.GetWatiingIntentFileExtension();

			return extension;
		}

		/// <summary>
		/// Delegates to MainActivity, which holds the waiting-intent state.
		/// </summary>
		public void DeleteWatingIntent()
		{
			MainActivity.Instance.DeleteWatingIntent();
		}

		/// <summary>
		/// Returns MainActivity's result unchanged.
		/// </summary>
		public bool WatingIntentProcess()
		{
			return MainActivity.Instance.WatingIntentProcess();
		}
	}
}
