// Stands for Android.Runtime (Mono.Android): GeneratedEnumAttribute and ResourceIdManager. UpdateIdValues
// rewrites the ids of library projects' resources at start-up; the app here links no Android library, so
// there is no id to rewrite.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
