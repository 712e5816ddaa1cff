// Stand-in for ZXing.Mobile.MobileBarcodeScanningOptions of ZXing.Net.Mobile: what the scanner looks for.
using System.Collections.Generic;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        /// <summary>The barcode formats decoded; empty means all that ZXing.Net knows.</summary>
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();

        /// <summary>Pause after a result before the next frame is analysed, in milliseconds.</summary>
        public int DelayBetweenContinuousScans { get; set; } = 1000;

        /// <summary>Pause between two analysed frames, in milliseconds.</summary>
        public int DelayBetweenAnalyzingFrames { get; set; } = 150;
    }
}
