// Stand-in for the camera preview frames of ZXing.Net.Mobile: reads the picture the camera sees from a
// Netpbm file, which needs no image library: PGM (P2 text or P5 binary, grey) or PPM (P3 text or P6 binary,
// RGB), 8 bits a sample (maxval 1..255), '#' comments allowed in the header.
using System;
using System.IO;
using System.Text;

namespace ZXing.Net.Mobile.Forms
{
    internal static class CameraFrame
    {
        public static LuminanceSource Read(string path)
        {
            var data = File.ReadAllBytes(path);
            int pos = 0;
            var magic = Token(data, ref pos);
            if (magic != "P2" && magic != "P3" && magic != "P5" && magic != "P6")
                throw new InvalidDataException($"{path}: not a PGM/PPM file (magic \"{magic}\").");
            int width = int.Parse(Token(data, ref pos));
            int height = int.Parse(Token(data, ref pos));
            int maxval = int.Parse(Token(data, ref pos));
            if (width <= 0 || height <= 0 || maxval <= 0 || maxval > 255)
                throw new InvalidDataException($"{path}: unsupported size {width}x{height} or maxval {maxval}.");
            bool color = magic == "P3" || magic == "P6";
            int count = width * height * (color ? 3 : 1);
            var samples = new byte[count];
            if (magic == "P5" || magic == "P6")
            {
                pos++; // the single whitespace after maxval
                if (data.Length - pos < count) throw new InvalidDataException($"{path}: pixel data is short.");
                Array.Copy(data, pos, samples, 0, count);
            }
            else
            {
                for (int i = 0; i < count; i++) samples[i] = (byte)int.Parse(Token(data, ref pos));
            }
            if (maxval != 255)
                for (int i = 0; i < count; i++) samples[i] = (byte)(samples[i] * 255 / maxval);
            return new RGBLuminanceSource(samples, width, height,
                color ? RGBLuminanceSource.BitmapFormat.RGB24 : RGBLuminanceSource.BitmapFormat.Gray8);
        }

        /// <summary>Next whitespace-separated header token; a '#' starts a comment up to the end of the line.</summary>
        private static string Token(byte[] data, ref int pos)
        {
            while (pos < data.Length)
            {
                if (data[pos] == '#')
                    while (pos < data.Length && data[pos] != '\n') pos++;
                else if (char.IsWhiteSpace((char)data[pos])) pos++;
                else break;
            }
            var sb = new StringBuilder();
            while (pos < data.Length && !char.IsWhiteSpace((char)data[pos]) && data[pos] != '#') sb.Append((char)data[pos++]);
            if (sb.Length == 0) throw new InvalidDataException("The PGM/PPM file ends early.");
            return sb.ToString();
        }
    }
}
