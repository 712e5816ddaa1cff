// Stands for android.content.ContentResolver (Mono.Android). The only content provider of this machine is the
// app's own FileProvider (Support/FileProvider.cs): its content:// uris name files of the app folder. file://
// uris are answered from the file itself.
using System.IO;
using Android.Database;
using Android.OS;
using Android.Webkit;

namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        /// <summary>One row with the columns _display_name and _size of the file behind the uri; null if there is none.</summary>
        public ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            string path = ToFilePath(uri);
            if (path == null || !File.Exists(path))
            {
                return null;
            }
            return new MatrixCursor(new[] { "_display_name", "_size" },
                new[] { Path.GetFileName(path), new FileInfo(path).Length.ToString() });
        }

        /// <summary>
        /// The mode is ignored here, while Android opens the file with the access that mode names.
        /// </summary>
        public ParcelFileDescriptor OpenFileDescriptor(Net.Uri uri, string mode)
        {
            string path = ToFilePath(uri);
            if (path == null || !File.Exists(path))
            {
                throw new FileNotFoundException("No content provider: " + uri);
            }
            return new ParcelFileDescriptor(new Java.IO.FileDescriptor(path));
        }

        public string GetType(Net.Uri uri)
        {
            string path = ToFilePath(uri);
            string extension = path == null ? null : Path.GetExtension(path).TrimStart('.').ToLowerInvariant();
            return string.IsNullOrEmpty(extension) ? null : MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);
        }

        private static string ToFilePath(Net.Uri uri)
        {
            switch (uri.Scheme)
            {
                case "file": return uri.Path;
                case "content": return Support.V4.Content.FileProvider.GetFilePath(uri);
                default: return null;
            }
        }
    }
}

namespace Android.Database
{
    public interface ICursor
    {
        bool MoveToFirst();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        void Close();
    }

    internal sealed class MatrixCursor : ICursor
    {
        private readonly string[] columns;
        private readonly string[] row;
        private int position = -1;

        internal MatrixCursor(string[] columns, string[] row)
        {
            this.columns = columns;
            this.row = row;
        }

        public bool MoveToFirst()
        {
            position = 0;
            return true;
        }

        public int GetColumnIndex(string columnName) => System.Array.IndexOf(columns, columnName);

        public string GetString(int columnIndex)
        {
            if (position != 0)
            {
                throw new System.InvalidOperationException("Index " + position + " requested, with a size of 1");
            }
            return row[columnIndex];
        }

        public void Close()
        {
        }
    }
}
