// Stand-in for Xam.Plugin.Media (Plugin.Media, Plugin.Media.Abstractions): the camera and the photo picker are
// devices. Taking or picking a photo copies a picture into MediaImplementation.StorageDirectory (by default
// <temp>/Plugin.Media; the host may point it at the app's cache folder) and returns it as a MediaFile. The
// picture is the file named by MediaImplementation.SourceImagePath, or else a white 640x480 JPEG built into
// this assembly. It is stored as it is: PhotoSize and RotateImage change nothing in a blank picture.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full,
    }

    public class StoreCameraMediaOptions
    {
        /// <summary>File name of the photo in the storage folder.</summary>
        public string Name { get; set; }

        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
    }

    public class PickMediaOptions
    {
        public bool RotateImage { get; set; } = true;
    }

    /// <summary>A photo taken or picked: its file, readable any number of times.</summary>
    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>Opens the photo for reading; each call gives a new stream.</summary>
        public Stream GetStream() =>
            new FileStream(Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);

        public void Dispose()
        {
        }
    }

    public interface IMedia
    {
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);

        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        private static readonly Lazy<IMedia> sCurrent = new Lazy<IMedia>(() => new MediaImplementation());

        public static IMedia Current => sCurrent.Value;
    }

    public class MediaImplementation : IMedia
    {
        /// <summary>Folder the photos are stored in.</summary>
        public static string StorageDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "Plugin.Media");

        /// <summary>The picture the camera sees and the photo library holds; null for the built-in white JPEG.</summary>
        public static string SourceImagePath { get; set; }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            var name = string.IsNullOrEmpty(options?.Name) ? NewName() : options.Name;
            return Task.Run(() => Store(name));
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Task.Run(() => Store(NewName()));

        private static string NewName() => "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".jpg";

        private static MediaFile Store(string name)
        {
            Directory.CreateDirectory(StorageDirectory);
            var path = UniquePath(Path.Combine(StorageDirectory, Path.GetFileName(name)));
            using (var source = OpenSource())
            using (var target = File.Create(path))
            {
                source.CopyTo(target);
            }
            return new MediaFile(path);
        }

        /// <summary>An existing name gets _1, _2 … before its extension.</summary>
        private static string UniquePath(string path)
        {
            var dir = Path.GetDirectoryName(path);
            var stem = Path.GetFileNameWithoutExtension(path);
            var ext = Path.GetExtension(path);
            for (int i = 1; File.Exists(path); i++) path = Path.Combine(dir, $"{stem}_{i}{ext}");
            return path;
        }

        private static Stream OpenSource() =>
            SourceImagePath != null
                ? File.OpenRead(SourceImagePath)
                : typeof(MediaImplementation).Assembly.GetManifestResourceStream("Plugin.Media.blank.jpg");
    }
}
