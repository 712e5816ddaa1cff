// Stands for android.content.Intent and ActivityFlags (Mono.Android) as 003 builds them.
using System;
using System.Collections.Generic;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x00000001,
        GrantPersistableUriPermission = 0x00000040,
        NewTask = 0x10000000,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraCc = "android.intent.extra.CC";
        public const string ExtraBcc = "android.intent.extra.BCC";

        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        private readonly List<string> categories = new List<string>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; set; }

        public Net.Uri Data { get; set; }

        public string Type { get; private set; }

        public ActivityFlags Flags { get; private set; }

        public IList<string> Categories => categories;

        public Intent SetType(string type)
        {
            // Data is kept here, while Android's setType clears the data, just as its setData
            // clears the type.
            Type = type;
            return this;
        }

        public Intent SetDataAndType(Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        /// <summary>Sets the data with its scheme in lower case, as Uri.normalizeScheme does.</summary>
        public Intent SetDataAndNormalize(Net.Uri data)
        {
            // Type is kept here, while Android's setDataAndNormalize goes through setData and so
            // clears the type.
            Data = data.Scheme == null ? data : Net.Uri.Parse(data.Scheme.ToLowerInvariant() + data.ToString().Substring(data.Scheme.Length));
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, string[] value)
        {
            extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, Net.Uri value)
        {
            extras[name] = value;
            return this;
        }

        public object GetExtra(string name) => extras.TryGetValue(name, out var value) ? value : null;

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent AddCategory(string category)
        {
            // A repeated category is added a second time here, while Android keeps the categories
            // in a set.
            categories.Add(category);
            return this;
        }

        public override string ToString() => "Intent { act=" + Action + (Type == null ? "" : " typ=" + Type)
            + (Data == null ? "" : " dat=" + Data) + (extras.Count == 0 ? "" : " extras=" + string.Join(",", extras.Keys)) + " }";
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }
}
