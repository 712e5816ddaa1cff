// Stands for android.webkit.MimeTypeMap (Mono.Android): the machine's /etc/mime.types.
using System.Collections.Generic;
using System.IO;

namespace Android.Webkit
{
    public class MimeTypeMap : Java.Lang.Object
    {
        private readonly Dictionary<string, string> types = new Dictionary<string, string>();

        private MimeTypeMap()
        {
            // Without /etc/mime.types every lookup gives null here, whereas Android's table is
            // built into the platform.
            if (File.Exists("/etc/mime.types"))
            {
                foreach (var line in File.ReadAllLines("/etc/mime.types"))
                {
                    var parts = line.Split(new[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length < 2 || parts[0].StartsWith("#"))
                    {
                        continue;
                    }
                    for (int i = 1; i < parts.Length; i++)
                    {
                        if (!types.ContainsKey(parts[i]))
                        {
                            types.Add(parts[i], parts[0]);
                        }
                    }
                }
            }
        }

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        public string GetMimeTypeFromExtension(string extension) => types.TryGetValue(extension, out var type) ? type : null;
    }
}
