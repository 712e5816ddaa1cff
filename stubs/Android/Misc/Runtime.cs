// Stands for Android.Runtime (Mono.Android): GeneratedEnumAttribute, JniHandleOwnership and ResourceIdManager.
// UpdateIdValues rewrites the ids of library projects' resources at start-up; the app here links no Android
// library, so there is no id to rewrite.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    /// <summary>Who owns the Java reference handed to a bound object's constructor.</summary>
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
