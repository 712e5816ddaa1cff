// Stands for java.lang (Mono.Android binding): Object, Class, StringBuilder as 003 calls them.
using System;

namespace Java.Lang
{
    public class Object
    {
    }

    public sealed class Class : Object
    {
        public Type Type { get; }

        private Class(Type type)
        {
            Type = type;
        }

        public static Class FromType(Type type) => new Class(type);
    }

    public sealed class StringBuilder : Object
    {
        private readonly System.Text.StringBuilder builder;

        public StringBuilder(string str)
        {
            builder = new System.Text.StringBuilder(str);
        }

        public StringBuilder Append(string str)
        {
            builder.Append(str);
            return this;
        }

        public override string ToString() => builder.ToString();
    }
}
