// Stand-in for the native measure of Android views (what a renderer reports as the size a control wants):
// nothing is drawn, so text controls are measured by an estimate of their text, others by a fixed control size.
using System;
using System.Linq;

namespace Xamarin.Forms.Platform.Headless
{
    /// <summary>
    /// Estimates the size a control asks for, where Android measures its native view with real
    /// fonts: text controls get a character-width guess (0.55 em, or a whole em from U+2E80 up, 1.3
    /// em per line), a few controls get fixed sizes, and the minimum size is that request capped at
    /// 40 each way.
    /// </summary>
    internal static class NativeSize
    {
        /// <summary>Width of one character in em: CJK and full-width characters take a whole em.</summary>
        internal static double CharWidth(char c) => c >= '\u2E80' ? 1.0 : 0.55;

        internal static Size MeasureText(string text, double fontSize, double widthConstraint)
        {
            if (string.IsNullOrEmpty(text)) return new Size(0, Math.Ceiling(fontSize * 1.3));
            double width = 0;
            int lines = 0;
            foreach (var line in text.Replace("\r\n", "\n").Split('\n'))
            {
                var w = line.Sum(CharWidth) * fontSize;
                var wraps = (double.IsInfinity(widthConstraint) || widthConstraint <= 0) ? 1 : Math.Max(1, (int)Math.Ceiling(w / widthConstraint));
                lines += wraps;
                width = Math.Max(width, wraps > 1 ? widthConstraint : w);
            }
            return new Size(Math.Ceiling(width), Math.Ceiling(lines * fontSize * 1.3));
        }

        public static SizeRequest Measure(VisualElement view, double widthConstraint, double heightConstraint)
        {
            Size size;
            switch (view)
            {
                case Label label:
                    size = MeasureText(label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text, label.FontSize, widthConstraint);
                    break;
                case Button button:
                    size = MeasureText(button.Text, button.FontSize, double.PositiveInfinity);
                    size = new Size(Math.Max(48, size.Width + 32), Math.Max(48, size.Height + 16));
                    break;
                case Entry entry:
                    size = MeasureText(string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text, entry.FontSize, double.PositiveInfinity);
                    size = new Size(size.Width + 16, size.Height + 24);
                    break;
                case Editor editor:
                    size = MeasureText(editor.Text, editor.FontSize, widthConstraint);
                    size = new Size(size.Width + 16, size.Height + 24);
                    break;
                case SearchBar search:
                    size = MeasureText(search.Text ?? search.Placeholder, search.FontSize, double.PositiveInfinity);
                    size = new Size(size.Width + 64, 48);
                    break;
                case Picker picker:
                    size = MeasureText(picker.SelectedItem?.ToString() ?? picker.Title, picker.FontSize, double.PositiveInfinity);
                    size = new Size(size.Width + 16, size.Height + 24);
                    break;
                case Switch _: size = new Size(52, 32); break;
                case CheckBox _: size = new Size(32, 32); break;
                case ActivityIndicator _: size = new Size(48, 48); break;
                case ProgressBar _: size = new Size(Fill(widthConstraint, 100), 4); break;
                case Slider _: size = new Size(Fill(widthConstraint, 100), 32); break;
                // Any other view asks for no size here, where Android would report its native
                // view's measure.
                default: size = new Size(0, 0); break;
            }
            return new SizeRequest(size, new Size(Math.Min(size.Width, 40), Math.Min(size.Height, 40)));
        }

        private static double Fill(double constraint, double fallback) => double.IsInfinity(constraint) ? fallback : constraint;
    }
}
