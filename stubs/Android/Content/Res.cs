// Stands for android.content.res (Mono.Android): AssetManager reading AndroidHost.AssetsFolder, and Resources
// whose ids are the const fields of the app's generated Resource class (found by reflection). The app packs
// no string values (there is no res/values in the tree), so GetString finds none, as Android would not.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Host;

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName)
        {
            string path = Path.Combine(AndroidHost.AssetsFolder, fileName);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(fileName);
            }
            return File.OpenRead(path);
        }

        /// <summary>Names in an asset folder; empty for a folder that does not exist.</summary>
        public string[] List(string path)
        {
            string dir = Path.Combine(AndroidHost.AssetsFolder, path);
            if (!Directory.Exists(dir))
            {
                return new string[0];
            }
            return Directory.GetFileSystemEntries(dir).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }
    }

    public class Resources : Java.Lang.Object
    {
        public AssetManager Assets { get; } = new AssetManager();

        /// <summary>The id of Resource.&lt;DefType&gt;.&lt;name&gt; in the app's assemblies; 0 if there is none.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            string nested = char.ToUpperInvariant(defType[0]) + defType.Substring(1);
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (var type in types.Where(t => t.Name == nested && t.DeclaringType?.Name == "Resource"))
                {
                    var field = type.GetField(name, BindingFlags.Public | BindingFlags.Static);
                    if (field != null && field.FieldType == typeof(int))
                    {
                        return (int)field.GetValue(null);
                    }
                }
            }
            return 0;
        }

        public string GetString(int id)
        {
            throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}
