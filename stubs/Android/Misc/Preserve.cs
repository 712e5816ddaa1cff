// Stands for Android.Runtime.PreserveAttribute (Mono.Android): it tells the Android linker to keep a type or
// its members; no linker runs here, so the attribute only marks them.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
    }
}
