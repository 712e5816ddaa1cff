// Stands for android.content.ISharedPreferences / ISharedPreferencesEditor (Mono.Android): a key-value file
// shared_prefs/<name>.xml in the app folder, written on Commit; a null string removes the key, as on Android.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
    public interface ISharedPreferences
    {
        bool Contains(string key);
        string GetString(string key, string defValue);
        int GetInt(string key, int defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Clear();
        bool Commit();
    }

    internal sealed class SharedPreferences : ISharedPreferences
    {
        private readonly string path;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal SharedPreferences(string path)
        {
            this.path = path;
            if (File.Exists(path))
            {
                foreach (var element in XDocument.Load(path).Root.Elements())
                {
                    string key = (string)element.Attribute("name");
                    switch (element.Name.LocalName)
                    {
                        case "string": values[key] = element.Value; break;
                        case "int": values[key] = (int)element.Attribute("value"); break;
                        case "boolean": values[key] = (bool)element.Attribute("value"); break;
                    }
                }
            }
        }

        public bool Contains(string key)
        {
            lock (values) return values.ContainsKey(key);
        }

        public string GetString(string key, string defValue) => Get(key, defValue);

        public int GetInt(string key, int defValue) => Get(key, defValue);

        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);

        public ISharedPreferencesEditor Edit() => new Editor(this);

        private T Get<T>(string key, T defValue)
        {
            lock (values)
            {
                // A value stored under another type throws, as on Android (ClassCastException).
                return values.TryGetValue(key, out var value) ? (T)value : defValue;
            }
        }

        private void Write(Dictionary<string, object> changes, bool clear)
        {
            lock (values)
            {
                if (clear)
                {
                    values.Clear();
                }
                foreach (var change in changes)
                {
                    if (change.Value == null)
                    {
                        values.Remove(change.Key);
                    }
                    else
                    {
                        values[change.Key] = change.Value;
                    }
                }
                var root = new XElement("map", values.Select(v =>
                    v.Value is string s ? new XElement("string", new XAttribute("name", v.Key), s)
                    : new XElement(v.Value is bool ? "boolean" : "int", new XAttribute("name", v.Key),
                        new XAttribute("value", v.Value is bool b ? (b ? "true" : "false") : v.Value.ToString()))));
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                string tmp = path + ".tmp";
                new XDocument(root).Save(tmp);
                File.Copy(tmp, path, true);
                File.Delete(tmp);
            }
        }

        private sealed class Editor : ISharedPreferencesEditor
        {
            private readonly SharedPreferences owner;
            private readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            private bool clear;

            internal Editor(SharedPreferences owner)
            {
                this.owner = owner;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutInt(string key, int value)
            {
                changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value)
            {
                changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor Clear()
            {
                clear = true;
                return this;
            }

            public bool Commit()
            {
                // The changes and the clear flag stay set after Commit here, so committing the
                // same editor again applies them again, clear included; Android empties the editor
                // on commit.
                owner.Write(changes, clear);
                // Always true here, and a failed write throws instead, while Android's commit
                // gives false when the write fails.
                return true;
            }
        }
    }
}
