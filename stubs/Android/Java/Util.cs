// Stands for java.util (Mono.Android binding): UUID, Locale (from this machine's culture), AbstractMap and
// LinkedHashMap (insertion-ordered map) as 003 calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Java.Util
{
    public sealed class UUID : Java.Lang.Object
    {
        private readonly Guid guid;

        private UUID(Guid guid)
        {
            this.guid = guid;
        }

        /// <summary>
        /// A malformed string throws FormatException here, where Java's UUID.fromString throws
        /// IllegalArgumentException.
        /// </summary>
        public static UUID FromString(string name) => new UUID(Guid.Parse(name));

        public override string ToString() => guid.ToString("D");

        public override bool Equals(object obj) => obj is UUID other && other.guid == guid;

        public override int GetHashCode() => guid.GetHashCode();
    }

    public sealed class Locale : Java.Lang.Object
    {
        private readonly CultureInfo culture;

        private Locale(CultureInfo culture)
        {
            this.culture = culture;
        }

        /// <summary>
        /// The machine's user-interface culture; a machine without one (the C/POSIX locale) is English, as Java
        /// takes it.
        /// </summary>
        public static Locale Default
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                return new Locale(culture.Equals(CultureInfo.InvariantCulture) ? new CultureInfo("en") : culture);
            }
        }

        /// <summary>ISO 639-1 code, e.g. "en".</summary>
        public string Language => culture.TwoLetterISOLanguageName;

        /// <summary>ISO 639-2 code, e.g. "eng".</summary>
        public string ISO3Language => culture.ThreeLetterISOLanguageName;

        public string ToLanguageTag() => culture.Name;
    }

    public abstract class AbstractMap : Java.Lang.Object
    {
        protected readonly List<KeyValuePair<object, object>> entries = new List<KeyValuePair<object, object>>();

        public object Get(object key)
        {
            int index = entries.FindIndex(e => Equals(e.Key, key));
            return index < 0 ? null : entries[index].Value;
        }

        public object Put(object key, object value)
        {
            int index = entries.FindIndex(e => Equals(e.Key, key));
            if (index < 0)
            {
                entries.Add(new KeyValuePair<object, object>(key, value));
                return null;
            }
            object old = entries[index].Value;
            entries[index] = new KeyValuePair<object, object>(key, value);
            return old;
        }

        /// <summary>
        /// Returns a copy of the keys in insertion order, whereas Java's keySet is a live view
        /// backed by the map.
        /// </summary>
        public ICollection KeySet() => entries.Select(e => e.Key).ToList();
    }

    public class LinkedHashMap : AbstractMap
    {
    }
}
