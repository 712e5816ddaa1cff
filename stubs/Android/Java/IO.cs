// Stands for java.io and java.nio.channels (Mono.Android binding) over System.IO: File, FileDescriptor,
// FileInputStream/FileOutputStream with their FileChannel, DataOutputStream, and the Stream.IsDataAvailable
// extension that 003 brings in with `using static Java.IO.DataInputStream`.
using System.IO;
using System.Net.Sockets;
using Java.Nio.Channels;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            Path = pathname;
        }

        public File(string parent, string child)
        {
            Path = System.IO.Path.Combine(parent, child);
        }

        public string Path { get; }

        /// <summary>
        /// GetFullPath also resolves "." and ".." segments, which Java's getAbsolutePath leaves in
        /// place.
        /// </summary>
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public string Name => System.IO.Path.GetFileName(Path);

        /// <summary>Read rights for others: every file of this machine's app folder is readable by its user.</summary>
        public bool SetReadable(bool readable, bool ownerOnly) => System.IO.File.Exists(Path) || Directory.Exists(Path);
    }

    public sealed class FileDescriptor : Java.Lang.Object
    {
        internal FileDescriptor(string path)
        {
            FilePath = path;
        }

        internal string FilePath { get; }
    }

    public class FileInputStream : Java.Lang.Object
    {
        public FileInputStream(File file)
        {
            Channel = new FileChannel(new FileStream(file.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        }

        public FileInputStream(FileDescriptor fd)
        {
            Channel = new FileChannel(new FileStream(fd.FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        }

        public FileChannel Channel { get; }
    }

    public class FileOutputStream : Java.Lang.Object
    {
        public FileOutputStream(File file)
        {
            Channel = new FileChannel(new FileStream(file.Path, FileMode.Create, FileAccess.Write));
        }

        public FileChannel Channel { get; }
    }

    public class DataOutputStream : Java.Lang.Object
    {
        private readonly Stream output;

        public DataOutputStream(Stream output)
        {
            this.output = output;
        }

        public void Write(byte[] b, int off, int len)
        {
            output.Write(b, off, len);
            // Flushes after every write, unlike Java's DataOutputStream.write, which leaves
            // flushing to the caller.
            output.Flush();
        }
    }

    public static class DataInputStream
    {
        /// <summary>Whether a read would return data without waiting.</summary>
        public static bool IsDataAvailable(this Stream stream)
        {
            if (stream is NetworkStream network)
            {
                return network.DataAvailable;
            }
            return stream.CanSeek && stream.Position < stream.Length;
        }
    }
}

namespace Java.Nio.Channels
{
    public sealed class FileChannel : Java.Lang.Object
    {
        private readonly FileStream stream;

        internal FileChannel(FileStream stream)
        {
            this.stream = stream;
        }

        public long Size() => stream.Length;

        /// <summary>Copies up to count bytes from position of this file to the target's current position.</summary>
        public long TransferTo(long position, long count, FileChannel target)
        {
            long saved = stream.Position;
            stream.Position = position;
            long done = Copy(stream, target.stream, count);
            stream.Position = saved;
            return done;
        }

        /// <summary>Copies up to count bytes from the source's current position to position of this file.</summary>
        public long TransferFrom(FileChannel src, long position, long count)
        {
            long saved = stream.Position;
            // Unlike Java's transferFrom, which transfers nothing when position is past the file's
            // size, a position past the end is written to here, growing the file.
            stream.Position = position;
            long done = Copy(src.stream, stream, count);
            stream.Position = saved;
            return done;
        }

        public void Close() => stream.Dispose();

        private static long Copy(Stream from, Stream to, long count)
        {
            var buffer = new byte[81920];
            long done = 0;
            while (done < count)
            {
                int read = from.Read(buffer, 0, (int)System.Math.Min(buffer.Length, count - done));
                if (read <= 0)
                {
                    break;
                }
                to.Write(buffer, 0, read);
                done += read;
            }
            to.Flush();
            return done;
        }
    }
}
