// Stand-in for the drawing surface of OxyPlot.Xamarin.Forms: a render context that draws nothing and measures
// text by an estimate (about half an em a character, a whole em for CJK), which is what the plot's layout needs.
using System;
using System.Collections.Generic;
using System.Linq;
using OxyPlot;

namespace OxyPlot.Xamarin.Forms
{
    internal sealed class LayoutRenderContext : RenderContextBase
    {
        public override OxySize MeasureText(string text, string fontFamily, double fontSize, double fontWeight)
        {
            if (string.IsNullOrEmpty(text)) return OxySize.Empty;
            var lines = text.Split('\n');
            var width = lines.Max(l => l.Sum(c => c >= '\u2E80' ? 1.0 : 0.55)) * fontSize;
            return new OxySize(width, lines.Length * fontSize * 1.2);
        }

        public override void DrawLine(IList<ScreenPoint> points, OxyColor stroke, double thickness, EdgeRenderingMode edgeRenderingMode, double[] dashArray, LineJoin lineJoin) { }

        public override void DrawPolygon(IList<ScreenPoint> points, OxyColor fill, OxyColor stroke, double thickness, EdgeRenderingMode edgeRenderingMode, double[] dashArray, LineJoin lineJoin) { }

        public override void DrawText(ScreenPoint p, string text, OxyColor fill, string fontFamily, double fontSize, double fontWeight, double rotate, HorizontalAlignment halign, VerticalAlignment valign, OxySize? maxSize) { }

        public override int ClipCount => mClips.Count;

        private readonly Stack<OxyRect> mClips = new Stack<OxyRect>();

        public override void PushClip(OxyRect clippingRectangle) => mClips.Push(clippingRectangle);

        public override void PopClip() => mClips.Pop();
    }
}
