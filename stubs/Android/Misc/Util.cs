// Stands for android.util (Mono.Android): Log printing "D/tag: msg" lines to the console (errors to stderr),
// and Base64.
using System;
using System.Text;

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg)
        {
            Console.Out.WriteLine("D/" + tag + ": " + msg);
            return 0;
        }

        public static int Error(string tag, string msg)
        {
            Console.Error.WriteLine("E/" + tag + ": " + msg);
            return 0;
        }
    }

    public static class Base64
    {
        public static byte[] Decode(byte[] input, int flags) => Convert.FromBase64String(Encoding.ASCII.GetString(input));
    }
}
