// Stands for java.lang (Mono.Android binding): Object, Class, StringBuilder as 003 calls them. An Object is
// disposable as in the binding; it holds no Java peer here, so disposing releases nothing.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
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
